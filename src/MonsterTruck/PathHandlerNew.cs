/*
 * Builds and streams an endless track along the x axis from pooled 40.96-unit pieces: 15 easy, 15
 * medium and 20 hard path pieces plus a start and a revive piece, each paired with a background
 * piece cloned once for each of three environments. Start instantiates everything, waits a frame,
 * parks every piece in its own slot far to the left, then lays out five easy, five medium and five
 * hard pieces from x 0. Update then keeps recycling hard pieces ahead of the car, avoiding the
 * five most recently placed indices. When the travelled distance comes within 100 of the next
 * multiple of 1000, recycling pauses and a destination message starts until ChangeEnvironment or
 * ResetPath clears the flag. RevivePath puts the revive piece where the truck is, and
 * RandomNumberGenerator supplies distinct indices for the first layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MonsterTruck
{
    public class PathHandlerNew : MonoBehaviour
    {
        public ParticleSystem _forestParticle;
        public ParticleSystem _desertParticle;
        public ParticleSystem _leafParticle;
        public LayerMask _layer;
        /// <summary>
        /// One container per environment, each holding its own background clones, so switching
        /// environment swaps references rather than instantiating anything.
        /// </summary>
        EnvironmentContainer mCityEnvContainer = new EnvironmentContainer();
        EnvironmentContainer mForestEnvContainer = new EnvironmentContainer();
        EnvironmentContainer mDesertEnvContainer = new EnvironmentContainer();

        public EnvironmentBG _cityEnvironmentBG;
        public EnvironmentBG _forestEnvironmentBG;
        public EnvironmentBG _desertEnvironmentBG;
        public EnvironmentPath _environmentPath;

        public Material _starPath;
        public Material _path;
        public Material _startTerrain;
        public Material _terrain;

        public Texture2D[] _pathTexture;
        public Texture2D[] _terrainTexture;

        public Transform _Car;

        private Transform mstartPath;
        private Transform mRevivePath;
        /// <summary>
        /// Pools of path pieces, allocated in Start at 15, 15 and 20; their indices line up with
        /// the obstacle handler arrays below.
        /// </summary>
        private Transform[] mEasyPath;
        private Transform[] mMediumPath;
        private Transform[] mHardPath;

        private Transform mstartPathBG;
        private Transform mRevivePathBG;
        /// <summary>
        /// These point at the background pieces of whichever container SetEnvironment last
        /// selected.
        /// </summary>
        private Transform[] mEasyPathBG;
        private Transform[] mMediumPathBG;
        private Transform[] mHardPathBG;



        /// <summary>
        /// miCount is the next free slot along x (slot n sits at n * mfPathLength);
        /// CreateRandomPath leaves it at 15.
        /// </summary>
        private int miCount;
        private int miIndex;
        /// <summary>
        /// Sliding window of hard indices: miFirstUsedIndex to miFifthUsedIndex are the five most
        /// recently placed, oldest first, and miLastUsedIndex is the one just pushed out.
        /// </summary>
        private int miLastUsedIndex = 0;
        private int miFirstUsedIndex = 0;
        private int miSecondUsedIndex = 1;
        private int miThirdUsedIndex = 2;
        private int miForthUsedIndex = 3;
        private int miFifthUsedIndex = 4;
        /// <summary>
        /// Integer value of the active environment, 1 to 3, handed to RandomNo so the next switch
        /// picks a different one.
        /// </summary>
        private int miUsedEnvironment;

        /// <summary>
        /// Parking slot counter for ResetPathPosition; it is 10 when that runs, so parking begins
        /// at -40.96 * 11.
        /// </summary>
        private int count = 10;
        /// <summary>
        /// A destination message is due every 1000 units of distance; miPathChangeCount is the
        /// number of thresholds passed plus one.
        /// </summary>
        private int miChangePathAfterDistance = 1000;
        private int miPathChangeCount = 1;

        private float mfPathLength = 40.96f;

        /// <summary>
        /// False while CreateRandomPath lays out pieces, so Update does not recycle a half-built
        /// track.
        /// </summary>
        private bool mbChangePathposition;

        /// <summary>
        /// While true, recycling in ChangePathPartPosition is paused and the destination message is
        /// not started again.
        /// </summary>
        public bool displayMsg;

        RandomNumberGenerator mRandomNumberGenerator = new RandomNumberGenerator();

        /// <summary>
        /// Obstacle handlers taken from each piece's Collider child, indexed like the path arrays.
        /// </summary>
        private Obstacles_Handler[] mobstacleHandlerInstanceEasy = new Obstacles_Handler[15];
        private Obstacles_Handler[] mobstacleHandlerInstanceMedium = new Obstacles_Handler[15];
        private Obstacles_Handler[] mobstacleHandlerInstanceHard = new Obstacles_Handler[20];


        private void Awake()
        {
            _layer.value = 1 << 10; //Setting ground layer for ray to hit
            DontDestroyOnLoad(gameObject);
            // Integer Random.Range excludes the upper bound, so this yields environment value 1, 2
            // or 3.
            mSelectedEnvironment = (Environment)Random.Range(1, 4);
            DataHadler.selectedEnvironment = mSelectedEnvironment;
            miUsedEnvironment = (int)DataHadler.selectedEnvironment;
        }


        IEnumerator Start()
        {
            //Low end mobile
            if (DataHadler.MachineProcessorCount >= 4)
            {
                // Particle objects are activated only with at least four processors;
                // SelectRandomEnvironment toggles their emission under the same test.
                _forestParticle.gameObject.SetActive(true);
                _desertParticle.gameObject.SetActive(true);
                _leafParticle.gameObject.SetActive(true);
            }

            mScrPathHandler = this;
            // Allocated before CreatePath fills them; every loop in this class assumes these 15,
            // 15 and 20 sizes.
            mEasyPath = new Transform[15];
            mMediumPath = new Transform[15];
            mHardPath = new Transform[20];
            mEasyPathBG = new Transform[15];
            mMediumPathBG = new Transform[15];
            mHardPathBG = new Transform[20];
            CreatePath();
            // Waits one frame after instantiating before positioning the pieces.
            yield return null;
            ResetPathPosition(mEasyPath,mMediumPath,mHardPath,mstartPath,mRevivePath);
        }

        private void Update()
        {
            ChangePathPartPosition();
        }

        private void ChangePathPartPosition()
        {
            // Both are Unity references, so unassigned or destroyed ones test false and nothing
            // happens this frame.
            if (!_Car || !_sHInctance)
                return;

            if (!displayMsg && mbChangePathposition)
            {
                // Keeps about four pieces ahead: with miCount 15 the car must pass x 40.96 * 11 =
                // 450.56 before a piece is placed at 40.96 * 15 = 614.4.
                if (_Car.position.x > mfPathLength * (miCount - 4))
                {

                    // Only hard pieces are recycled; the new index enters the window and the
                    // oldest drops into miLastUsedIndex.
                    miIndex = GiveMeARandomNumber();
                    miLastUsedIndex = miFirstUsedIndex;
                    miFirstUsedIndex = miSecondUsedIndex;
                    miSecondUsedIndex = miThirdUsedIndex;
                    miThirdUsedIndex = miForthUsedIndex;
                    miForthUsedIndex = miFifthUsedIndex;
                    miFifthUsedIndex = miIndex;

                    mHardPath[miIndex].position = new Vector3(mfPathLength * miCount, 0f, 0);
                    mHardPathBG[miIndex].position= new Vector3(mfPathLength * miCount, 0f, 0);
                    // The reused piece's obstacles are restored through its handler before it
                    // comes into play again.
                    mobstacleHandlerInstanceHard[miIndex].Reset_Obstacles();
                    miCount++;
                }
            }

            // With miPathChangeCount 1 this fires once DistanceTravel reaches 900; displayMsg is
            // set first so later frames skip it, and the coroutine receives 1000.
            if (!displayMsg && _sHInctance.DistanceTravel >= miChangePathAfterDistance * miPathChangeCount - 100)
            {
                displayMsg = true;
                StartCoroutine(GameSceneGUIHandler._ScrGameSceneGUIHanderInstance.DisplayNextDestinationText(miChangePathAfterDistance * miPathChangeCount));
            }
        }

        private int GiveMeARandomNumber()
        {
            // Collects the hard indices 0 to 19 outside the five-index window; with five distinct
            // entries 15 remain, and upper-exclusive Random.Range(0, 15) covers exactly them.
            // miLastUsedIndex is not excluded, so the piece just pushed out can be picked.
            List<int> lstNumbers = new List<int>();
            for (int i = 0; i < 20; i++)
            {
                if (i != miFirstUsedIndex && i != miSecondUsedIndex && i != miThirdUsedIndex && i != miForthUsedIndex && i != miFifthUsedIndex) //Checking that this number is not already in use
                {
                    lstNumbers.Add(i); //Populating list with random numbers that will not repeat themselves
                }
            }

            return lstNumbers[Random.Range(0, 15)];
        }

        private void CreatePath()
        {
            // Path pieces are cloned once, then the switch visits the three environments in turn
            // so each gets its own background clones.
            PathInstantiator(_environmentPath);
            for (int i = 1; i <= 3; i++)
            {
                switch (i)
                {
                    case 1:
                        EnvironmentInstantiator(mCityEnvContainer, _cityEnvironmentBG);
                        break;
                    case 2:
                        EnvironmentInstantiator(mForestEnvContainer, _forestEnvironmentBG);
                        break;
                    case 3:
                        EnvironmentInstantiator(mDesertEnvContainer, _desertEnvironmentBG);
                        break;
                    default:
                        break;
                }
            }
        }

        private void EnvironmentInstantiator(EnvironmentContainer container, EnvironmentBG bg)
        {
            // bg must supply at least 15 easy, 15 medium and 20 hard prefabs; one loop to 20
            // covers all three, skipping easy and medium from 15 on.
            container._startPathBG = Instantiate(bg._startBG).transform;
            container._revivePathBG = Instantiate(bg._reviveBG).transform;
            for (int i = 0; i < 20; i++)
            {
                if (i < 15)
                {
                    GameObject easy = Instantiate(bg._easyLevelBG[i]);
                    container._easyLevelPathBG[i] = easy.transform;
                    GameObject medium = Instantiate(bg._mediumLevelBG[i]);
                    container._mediumLevelPathBG[i] = medium.transform;
                }

                GameObject hard = Instantiate(bg._hardLevelBG[i]);
                container._hardLevelPathBG[i] = hard.transform;
            }
        }

        private void PathInstantiator(EnvironmentPath o)
        {
            mstartPath = Instantiate(o._startPath).transform;
            mRevivePath = Instantiate(o._revivePath).transform;

            for (int i = 0; i < 20; i++)
            {
                if (i < 15)
                {
                    GameObject easy = Instantiate(o._easyLevelPath[i]);
                    mEasyPath[i] = easy.transform;
                    // Each path prefab is expected to have a child named Collider carrying the
                    // Obstacles_Handler for that piece.
                    Transform easyCollider = mEasyPath[i].Find("Collider");
                    mobstacleHandlerInstanceEasy[i] = easyCollider.GetComponent<Obstacles_Handler>();

                    GameObject medium = Instantiate(o._mediumLevelPath[i]);
                    mMediumPath[i] = medium.transform;
                    Transform mediumCollider = mMediumPath[i].Find("Collider");
                    mobstacleHandlerInstanceMedium[i] = mediumCollider.GetComponent<Obstacles_Handler>();
                }

                GameObject hard = Instantiate(o._hardLevelPath[i]);
                mHardPath[i] = hard.transform;
                Transform hardCollider = mHardPath[i].Find("Collider");
                mobstacleHandlerInstanceHard[i] = hardCollider.GetComponent<Obstacles_Handler>();
            }
        }

        private void ResetPathPosition(Transform[] easylevelpath, Transform[] mediumlevelpath, Transform[] hardlevelpath, Transform startPath,Transform revivePath)
        {
            // Parks every piece in its own slot left of the track by pre-incrementing count: from
            // 10 the start piece lands at -40.96 * 11 = -450.56 and the revive piece at -491.52,
            // then easy, medium and hard pieces interleave further left until count reaches 62.
            // All three environments' backgrounds share each slot.
            count++;
            startPath.position = new Vector3(-40.96f * count, 0f, 0);
            mCityEnvContainer._startPathBG.position = new Vector3(-40.96f * count, 0f, 0);
            mForestEnvContainer._startPathBG.position = new Vector3(-40.96f * count, 0f, 0);
            mDesertEnvContainer._startPathBG.position = new Vector3(-40.96f * count, 0f, 0);

            count++;
            revivePath.position = new Vector3(-40.96f * count, 0f, 0);
            mCityEnvContainer._revivePathBG.position = new Vector3(-40.96f * count, 0f, 0);
            mForestEnvContainer._revivePathBG.position = new Vector3(-40.96f * count, 0f, 0);
            mDesertEnvContainer._revivePathBG.position = new Vector3(-40.96f * count, 0f, 0);

            for (int i = 0; i < 20; i++)
            {
                if (i < 15)
                {
                    count++;
                    easylevelpath[i].position = new Vector3(-40.96f * count, 0f, 0);
                    mCityEnvContainer._easyLevelPathBG[i].position = new Vector3(-40.96f * count, 0f, 0);
                    mForestEnvContainer._easyLevelPathBG[i].position = new Vector3(-40.96f * count, 0f, 0);
                    mDesertEnvContainer._easyLevelPathBG[i].position = new Vector3(-40.96f * count, 0f, 0);

                    count++;
                    mediumlevelpath[i].position = new Vector3(-40.96f * count, 0f, 0);
                    mCityEnvContainer._mediumLevelPathBG[i].position = new Vector3(-40.96f * count, 0f, 0);
                    mForestEnvContainer._mediumLevelPathBG[i].position = new Vector3(-40.96f * count, 0f, 0);
                    mDesertEnvContainer._mediumLevelPathBG[i].position = new Vector3(-40.96f * count, 0f, 0);

                }
                count++;
                hardlevelpath[i].position = new Vector3(-40.96f * count, 0f, 0);
                mCityEnvContainer._hardLevelPathBG[i].position = new Vector3(-40.96f * count, 0f, 0);
                mForestEnvContainer._hardLevelPathBG[i].position = new Vector3(-40.96f * count, 0f, 0);
                mDesertEnvContainer._hardLevelPathBG[i].position = new Vector3(-40.96f * count, 0f, 0);
            }

            // Only after everything is parked is the environment applied and the starting layout
            // built.
            SelectRandomEnvironment(mSelectedEnvironment);
            CreateRandomPath();
        }

        void SelectRandomEnvironment(Environment envi)
        {
            // Records the environment, repoints the background arrays and sets the textures at
            // index 0, 1 or 2; a value outside the three cases is only recorded.
            DataHadler.selectedEnvironment = envi;
            switch (envi)
            {
                case Environment.City:
                    SetEnvironment(mCityEnvContainer);
                    SetPathMaterial(_pathTexture[0], _terrainTexture[0]);
                    //Low end mobile
                    if (DataHadler.MachineProcessorCount >= 4)
                    {
                        // Emission is toggled only where Start activated the particle objects.
                        _forestParticle.enableEmission = false;
                        _desertParticle.enableEmission = false;
                        _leafParticle.enableEmission = false;
                    }
                    break;
                case Environment.Forest:
                    SetEnvironment(mForestEnvContainer);
                    SetPathMaterial(_pathTexture[1], _terrainTexture[1]);
                    //Low end mobile
                    if (DataHadler.MachineProcessorCount >= 4)
                    {
                        _forestParticle.enableEmission = true;
                        _leafParticle.enableEmission = true;
                        _desertParticle.enableEmission = false;
                    }
                    break;
                case Environment.Desert:
                    SetEnvironment(mDesertEnvContainer);
                    SetPathMaterial(_pathTexture[2], _terrainTexture[2]);
                    //Low end mobile
                    if (DataHadler.MachineProcessorCount >= 4)
                    {
                        _forestParticle.enableEmission = false;
                        _leafParticle.enableEmission = false;
                        _desertParticle.enableEmission = true;
                    }
                    break;
            }
        }

        private void SetPathMaterial(Texture2D path, Texture2D terrain)
        {
            // These are shared materials, so changing mainTexture retextures every piece that uses
            // them without touching the pieces.
            _starPath.mainTexture = path;
            _path.mainTexture = path;
            _startTerrain.mainTexture = terrain;
            _terrain.mainTexture = terrain;
        }

        private void SetEnvironment(EnvironmentContainer env)
        {
            for (int i = 0; i < 20; i++)
            {
                if (i < 15)
                {
                    // Only references are copied; the pieces keep their positions, so callers
                    // position them afterwards.
                    mEasyPathBG[i] = env._easyLevelPathBG[i];
                    mMediumPathBG[i] = env._mediumLevelPathBG[i];
                }
                mHardPathBG[i] = env._hardLevelPathBG[i];
            }
            mstartPathBG = env._startPathBG.transform;
            mRevivePathBG = env._revivePathBG.transform;
        }

        private void CreateRandomPath()
        {
            // Recycling is disabled while the layout is rebuilt and re-enabled at the end.
            miCount = 0;
            mbChangePathposition = false;
            // -204.8 is five piece lengths behind x 0.
            mstartPath.position = new Vector3(-204.8f,0f,0);
            mstartPathBG.position = new Vector3(-204.8f,0f,0);
            // Five distinct indices from 0 to 14, reused for all three difficulties: easy at slots
            // 0-4 (x 0 to 163.84), medium at 5-9, hard at 10-14 (x 409.6 to 573.44).
            int[] arr = mRandomNumberGenerator.NumberGenerator(0, 15, 5);
            for (int i = 0; i < 5; i++)
            {
                mEasyPath[arr[i]].position = new Vector3(mfPathLength * miCount, 0, 0);
                mEasyPathBG[arr[i]].position = new Vector3(mfPathLength * miCount, 0, 0);
                miCount++;
            }

            for (int i = 0; i < 5; i++)
            {
                mMediumPath[arr[i]].position = new Vector3(mfPathLength * miCount, 0, 0);
                mMediumPathBG[arr[i]].position = new Vector3(mfPathLength * miCount, 0, 0);
                miCount++;
            }

            for (int i = 0; i < 5; i++)
            {
                mHardPath[arr[i]].position = new Vector3(mfPathLength * miCount, 0, 0);
                mHardPathBG[arr[i]].position = new Vector3(mfPathLength * miCount, 0, 0);
                miCount++;
            }
            // The window starts as the five hard indices just placed, so GiveMeARandomNumber
            // avoids them.
            miFirstUsedIndex = arr[0];
            miSecondUsedIndex = arr[1];
            miThirdUsedIndex = arr[2];
            miForthUsedIndex = arr[3];
            miFifthUsedIndex = arr[4];
            mbChangePathposition = true;
        }

        static PathHandlerNew mScrPathHandler;
        public static PathHandlerNew Instance
        {
            get
            {
                return mScrPathHandler;
            }
        }

        int RandomNo(int usedNo)
        {
            List<int> lstNumbers = new List<int>();
            for (int i = 1; i < 4; i++)
            {
                if (i != usedNo) //Checking that this number is not already in use
                {
                    lstNumbers.Add(i); //Populating list with random numbers that will not repeat themselves
                }
            }

            // With usedNo in 1 to 3 the list holds the other two values, e.g. 2 gives [1, 3], and
            // Random.Range(0, 2) picks index 0 or 1.
            return lstNumbers[Random.Range(0, 2)];
        }


        Environment mSelectedEnvironment;
        public ScoreHandler _sHInctance;
        public void ChangeEnvironment()
        {
            // Advances even when the game is over or paused, so the next message threshold moves
            // 1000 further either way.
            miPathChangeCount++;

            if (!DataHadler.GameOver && !DataHadler.GamePause)
            {
                // The old environment's six hard backgrounds in use are moved out of view before
                // SelectRandomEnvironment repoints mHardPathBG, after which they can no longer be
                // reached through it.
                mHardPathBG[miLastUsedIndex].position = new Vector3(-400.96f, 0f, 0);
                mHardPathBG[miFirstUsedIndex].position = new Vector3(-400.96f, 0f, 0);
                mHardPathBG[miSecondUsedIndex].position = new Vector3(-400.96f, 0f, 0);
                mHardPathBG[miThirdUsedIndex].position = new Vector3(-400.96f, 0f, 0);
                mHardPathBG[miForthUsedIndex].position = new Vector3(-400.96f, 0f, 0);
                mHardPathBG[miFifthUsedIndex].position = new Vector3(-400.96f, 0f, 0);

                // Switches to one of the two environments other than miUsedEnvironment.
                int no = RandomNo(miUsedEnvironment);
                SelectRandomEnvironment((Environment)no);
                miUsedEnvironment = no;

                // The new environment's matching backgrounds take the path pieces' positions, so
                // the track keeps its layout under the new scenery.
                mHardPathBG[miLastUsedIndex].position = mHardPath[miLastUsedIndex].position;
                mHardPathBG[miFirstUsedIndex].position = mHardPath[miFirstUsedIndex].position;
                mHardPathBG[miSecondUsedIndex].position = mHardPath[miSecondUsedIndex].position;
                mHardPathBG[miThirdUsedIndex].position = mHardPath[miThirdUsedIndex].position;
                mHardPathBG[miForthUsedIndex].position = mHardPath[miForthUsedIndex].position;
                mHardPathBG[miFifthUsedIndex].position = mHardPath[miFifthUsedIndex].position;

                mRevivePathBG.transform.position = mRevivePath.transform.position;

                // BackgroundScroller receives the same environment value.
                BackgroundScroller.Instance.SetBackground((Environment)no);

                // Clearing displayMsg resumes recycling and allows the next destination message.
                displayMsg = false;
                DataHadler.FuelOverPopUp = false;
            }
        }

        public void ResetPath()
        {
            displayMsg = false;

            // Every counter returns to its starting value; count must be 10 again so
            // ResetPathPosition reuses the same parking slots, and CreateRandomPath replaces the
            // window 0-4.
            miCount = 0;
            miIndex = 0;
            miLastUsedIndex = 0;
            miFirstUsedIndex = 0;
            miSecondUsedIndex = 1;
            miThirdUsedIndex = 2;
            miForthUsedIndex = 3;
            miFifthUsedIndex = 4;
            count = 10;
            miPathChangeCount = 1;

            mSelectedEnvironment = (Environment)Random.Range(1, 4);
            DataHadler.selectedEnvironment = mSelectedEnvironment;
            miUsedEnvironment = (int)DataHadler.selectedEnvironment;
            ResetPathPosition(mEasyPath, mMediumPath, mHardPath, mstartPath, mRevivePath);

            // Every obstacle handler is reset, not only those on the fresh layout.
            for (int i = 0; i < 20; i++)
            {
                if (i < 15)
                {
                    mobstacleHandlerInstanceEasy[i].Reset_Obstacles();
                    mobstacleHandlerInstanceMedium[i].Reset_Obstacles();
                }
                mobstacleHandlerInstanceHard[i].Reset_Obstacles();
            }

            BackgroundScroller.Instance.SetBackground(mSelectedEnvironment);
        }

        public void RevivePath()
        {
            RaycastHit hit;
            GameObject truck = GameManager.Instance.Truck;
            // Casts straight down from the truck against layer 10 only, with no distance limit; if
            // nothing is hit the method does nothing.
            if (Physics.Raycast(truck.transform.position, Vector3.down, out hit, Mathf.Infinity, _layer.value))
            {
                Transform crashPath = hit.collider.transform.parent;
                // Unity names instances after the prefab plus (Clone), so this name identifies the
                // start piece.
                if (crashPath.name == "Start(Clone)")
                {
                    // The start piece goes to -245.76 (six lengths back) and the revive piece to
                    // -40.96, directly before x 0.
                    mstartPath.transform.position = new Vector3(0 - 40.96f*6,0f,0);
                    mstartPathBG.transform.position = new Vector3(0 - 40.96f*6,0f,0);

                    mRevivePath.transform.position = new Vector3(0 - 40.96f, 0f,0);
                    mRevivePathBG.transform.position = new Vector3(0 - 40.96f, 0f, 0);
                }
                else
                {
                    // Numbers 1-15 are easy, 16-30 medium and 31-50 hard, mapped to indices no-1,
                    // no-16 and no-31; e.g. 23 hides mMediumPathBG[7].
                    int no = ExtractNumber(crashPath.name);
                    mRevivePath.transform.position = crashPath.position;
                    mRevivePathBG.transform.position = crashPath.position;

                    // The revive piece has taken over this position, so the crashed piece and its
                    // background are moved out to x -500.
                    crashPath.position = new Vector3(-500f,0f,0);

                    if (no <= 15)
                        mEasyPathBG[no - 1].position = new Vector3(-500f, 0, 0);
                    else if (no > 15 && no <= 30)
                        mMediumPathBG[no - 1 - 15].position = new Vector3(-500f, 0, 0);
                    else if (no > 30 && no <= 50)
                        mHardPathBG[no - 1 - 30].position = new Vector3(-500f, 0, 0);
                }

                // The truck keeps its height and depth and is set 3 units past the revive piece's
                // x.
                truck.transform.position = new Vector3(mRevivePath.transform.position.x, truck.transform.position.y, truck.transform.position.z) + new Vector3(3f, 0f, 0f);
            }
        }

        private int ExtractNumber(string str)
        {
            // Drops the last 7 characters, the length of (Clone), then the first 8, and parses the
            // rest; int.Parse throws if that is not a number.
            string temp = str.Substring(0,str.Length - 7);
            temp = temp.Substring(8);
            int no = int.Parse(temp);
            return no;
        }

    }

    public class RandomNumberGenerator
    {
        /// <summary>
        /// Returns miLength distinct values in [piMinLimit, piMaxLimit) in draw order, e.g. (0, 15,
        /// 5) gives five different indices 0-14. miLength must not exceed the range size, otherwise
        /// the retry loop never finds an unused number.
        /// </summary>
        public int[] NumberGenerator(int piMinLimit,int piMaxLimit,int miLength)
        {
            List<int> lstNumbers = new List<int>();
            for (int i = 0; i < miLength; i++)
            {
                int a = UnityEngine.Random.Range(piMinLimit, piMaxLimit); //Creating Random number
                if (i == 0) //Simply adding first number because we don't need to check for repetition
                {
                    lstNumbers.Add(a);
                }
                else
                {
                    while (true) //Looping Until we get a number that is not already added in the list
                    {
                        a = UnityEngine.Random.Range(piMinLimit, piMaxLimit);
                        if (!Search(lstNumbers, a)) //Checking that this number is not already in use
                        {
                            lstNumbers.Add(a);
                            break;
                        }
                    }
                }
            }
            return lstNumbers.ToArray();
        }

        bool Search(List<int> Container, int number)
        {
            // Linear membership test over the numbers drawn so far.
            foreach (int i in Container)
            {
                if (i == number) //If number is already in use then loop again for finding a unique number
                {
                    return true;
                }
            }
            return false;
        }

        public int[] NumbersReshuffle(int[] numbers)
        {
            // Shuffles in place by swapping a random adjacent pair Length times; for length 5,
            // random is 0-3 and numbers[random] trades with numbers[random + 1]. Needs at least
            // two elements, since the modulus is Length - 1.
            for (int i = 0; i < numbers.Length; i++)
            {
                int random = UnityEngine.Random.Range(0, 1000) % (numbers.Length - 1);
                int swap = numbers[random + 1];
                numbers[random + 1] = numbers[random];
                numbers[random] = swap;
            }
            return numbers;
        }
    }
}
