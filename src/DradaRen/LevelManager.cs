/*
 * Builds an endless run of platform layers from left to right and fills each one with obstacles,
 * power-ups and coins. Start puts the first layer's centre at x -15 and creates four layers. After
 * that, Update destroys any layer that has fallen 30 units behind the camera and appends a new
 * one, so the number of live layers stays fixed. Every new layer raises currentlevelNumber. That
 * number sets the difficulty (which only changes the spacing between obstacle slots), the fixed
 * layouts for levels 3 to 9, the fireball stretches, and how often shields and coins appear.
 * currentPlottingPoint (the layer centre) and currunt_X_PlottingPointer (the x of the last slot)
 * carry placement from one layer to the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

namespace DradaRen
{
    public class LevelManager : MonoBehaviour
    {
        public Transform planePlatform,
            obstacle_Spike,
            obstacle_LongSpikes,
            obstacle_LongSpikesWithRotationEdge,
            obstacle_ChainedSpikeBall,
            obstacle_FireBall,
            obstacle_Laser;
        /// <summary>
        /// Platforms that have been spawned and not yet culled, in spawn order; Update walks this
        /// list to find layers that are behind the camera.
        /// </summary>
        private List<Transform> arr_currentLayersOnScreen;

        private Transform cameraTransform;
        private float screenWidth_half_meter,
            currentPlottingPoint;

        /// <summary>
        /// layerWidth is the world width of one platform and must match the planePlatform prefab so
        /// layers butt together; layerWidth_half is derived from it in Start.
        /// </summary>
        public float layerWidth, layerWidth_half, staircaseWidth;
        /// <summary>
        /// Level-number thresholds for difficulty. addNewLevelAsPerParameters checks them hardest
        /// first with strict greater-than, so they are expected to rise from easy to hard.
        /// </summary>
        public int changeModeToEasyAt, changeModeToMediumAt, changeModeToHardAt;
        /// <summary>
        /// Count of layers plotted so far. It is incremented once per layer before anything is
        /// placed, so the first layer built is level 1.
        /// </summary>
        public int currentlevelNumber = 0;

        private bool isFillersTurn;

        #region Start method related stuffs

        /// <summary>
        /// X of the most recent obstacle slot. It is not reset per layer, so the leftover distance
        /// at the end of one layer carries into the next and slot spacing stays even across the
        /// seam.
        /// </summary>
        private float currunt_X_PlottingPointer;

        /// <summary>
        /// Set once per layer in plotLevelProcedurally and read by getProceduralPlots for every
        /// slot of that layer.
        /// </summary>
        private bool shouldPlotFireballs;
        private float widthBetweenObstacles;

        private void Start()
        {
            // Centre x of the first layer; each plotted layer moves it right by layerWidth.
            currentPlottingPoint = -15f;
            arr_currentLayersOnScreen = new List<Transform>();
            cameraTransform = Camera.main.transform;
            screenWidth_half_meter = GlobalClass.Instance.screenWidth_half_meter;
            layerWidth_half = layerWidth * 0.5f;

            isFillersTurn = false;

            // The slot pointer starts at the left edge of the first layer, so the first slot lands
            // one gap in from that edge.
            currunt_X_PlottingPointer = currentPlottingPoint - (layerWidth * 0.5f);
            plotInitialLevels();
        }

        #region add Level at runtime

        /// <summary>
        /// Creates the opening layers. The four addNewLevelAsPerParameters calls become levels 1 to
        /// 4: levels 1 and 2 get no obstacles, and levels 3 and 4 get one upper obstacle per slot.
        /// </summary>
        private void plotInitialLevels()
        {
            plotLevel(PatternType.PLAIN_PLATFORM);
            addNewLevelAsPerParameters();

            addNewLevelAsPerParameters();
            addNewLevelAsPerParameters();

            addNewLevelAsPerParameters();
        }

        private void addPlanePlatform()
        { }

        /// <summary>
        /// Picks a pattern from the level number before it is incremented. Example with easy 0,
        /// medium 10 and hard 20: level 5 gives EASY, 15 gives MEDIUM, 25 gives HARD, and 0 gives
        /// VERY_EASY.
        /// </summary>
        private void addNewLevelAsPerParameters()
        {
            PatternType patternType = PatternType.MEDIUM;
            if (currentlevelNumber > changeModeToHardAt)
            {
                patternType = PatternType.HARD;
            }
            else if (currentlevelNumber > changeModeToMediumAt)
            {
                patternType = PatternType.MEDIUM;
            }
            else if (currentlevelNumber > changeModeToEasyAt)
            {
                patternType = PatternType.EASY;
            }
            else
            {
                patternType = PatternType.VERY_EASY;
            }

            plotLevelProcedurally(patternType);
        }

        #endregion add Level at runtime

        #region plotLevelProcedurally기

        private void plotLevel(PatternType patternType)
        {}

        /// <summary>
        /// Rolls 1 to 6, since the upper bound is exclusive. Rolls 3 and 6 fall to the default, so
        /// a plain spike comes up half the time, and long spikes, chained spike ball and laser come
        /// up one time in six each.
        /// </summary>
        private Transform getRandomObstacle(float plotYPos)
        {
            int random = UnityEngine.Random.Range(1, 7);
            switch (random)
            {
                case 1:
                    return obstacle_Spike;

                case 2:
                    return obstacle_LongSpikes;

                case 4:
                    return obstacle_ChainedSpikeBall;

                case 5:
                    return obstacle_Laser;

                default:
                    return obstacle_Spike;
            }
        }

        /// <summary>
        /// Builds one layer. It sets slot spacing from the pattern (12 for VERY_EASY, EASY and
        /// FILLER, 10 otherwise), instantiates a platform centred on currentPlottingPoint and walks
        /// slots across it. It then records the layer and moves the centre on by layerWidth.
        /// </summary>
        private void plotLevelProcedurally(PatternType patternType)
        {
            //level related vars
            widthBetweenObstacles = 10f;

            Transform plane = planePlatform;
            switch (patternType)
            {
                case PatternType.VERY_EASY:
                    widthBetweenObstacles = 12f;
                    break;

                case PatternType.EASY:
                    widthBetweenObstacles = 12f;
                    break;

                case PatternType.MEDIUM:
                    widthBetweenObstacles = 10f;
                    break;

                case PatternType.HARD:
                    widthBetweenObstacles = 10f;
                    break;

                case PatternType.FILLER:
                    widthBetweenObstacles = 12f;
                    break;
                default:
                    widthBetweenObstacles = 10f;
                    break;
            }

            // Incremented before the checks below, so they see this layer's own number.
            currentlevelNumber++;

            //---instantiate plane
            Transform planeReference = Instantiate(
                plane,
                new Vector3(currentPlottingPoint, plane.position.y, plane.position.z),
                Quaternion.identity
            );

            //---Plot key obstacles
            float currentLayerEndXPos = (currentPlottingPoint - (layerWidth * 0.5f)) + layerWidth;

            //reset vars
            if ((currentlevelNumber % 40) <= 7)
                shouldPlotFireballs = true;
            else
                shouldPlotFireballs = false;

            // Fireball stretches are layers where currentlevelNumber % 40 is 0 to 7; random
            // content starts at level 10, so they affect levels 40-47, 80-87 and so on. Outside
            // them, these pending flags ask for a shield every 15th layer and a coin every 3rd
            // layer. Both flags are cleared at the first slot that uses them.
            bool isPowerupPlotted = false;
            bool isCoinPlotted = false;
            if (!shouldPlotFireballs)
            {
                if (!isPowerupPlotted && ((currentlevelNumber % 15) == 0))
                    isPowerupPlotted = true;

                if (!isCoinPlotted && ((currentlevelNumber % 3) == 0))
                    isCoinPlotted = true;
            }

            // Adds slots while the next one is still left of this layer's right edge (centre plus
            // half width). Example: width 50, centre -15, gap 12 and pointer -40 give slots at
            // -28, -16, -4 and 8; the next slot, 20, would pass the edge at 10, so the next layer
            // resumes from 8.
            while (currunt_X_PlottingPointer + widthBetweenObstacles < currentLayerEndXPos)
            {
                currunt_X_PlottingPointer += widthBetweenObstacles;

                // The upper and lower surfaces are mirror images about y 0, matching the player's
                // gravity flip.
                float upperPointYPos = GameManager.instance.get_Y_toTheSurfaceOfThePlatform();
                float lowerPointYPos = -GameManager.instance.get_Y_toTheSurfaceOfThePlatform();

                #region plot procedurally

                // Levels 3 to 9 have fixed layouts. Levels 1 and 2 match no branch, so their
                // platforms stay empty.
                if (currentlevelNumber == 3)
                {
                    GameManager.instance.plotObstacle(
                        planeReference,
                        obstacle_Spike,
                        new Vector3(currunt_X_PlottingPointer, upperPointYPos, 0)
                    );
                }
                else if (currentlevelNumber == 4)
                {
                    GameManager.instance.plotObstacle(
                        planeReference,
                        obstacle_LongSpikes,
                        new Vector3(currunt_X_PlottingPointer, upperPointYPos, 0)
                    );
                }
                else if (currentlevelNumber == 5)
                {
                    GameManager.instance.plotObstacle(
                        planeReference,
                        obstacle_Spike,
                        new Vector3(currunt_X_PlottingPointer, upperPointYPos, 0)
                    );

                    GameManager.instance.plotObstacle(
                        planeReference,
                        obstacle_LongSpikes,
                        new Vector3(currunt_X_PlottingPointer, lowerPointYPos, 0)
                    );
                }
                else if (currentlevelNumber == 6 || currentlevelNumber == 7)
                {
                    // Levels 6 and 7 always place the lower long spikes and add an upper spike on
                    // a coin flip.
                    if (GameManager.instance.getRandomBoolValue())
                    {
                        GameManager.instance.plotObstacle(
                            planeReference,
                            obstacle_Spike,
                            new Vector3(currunt_X_PlottingPointer, upperPointYPos, 0)
                        );
                    }

                    GameManager.instance.plotObstacle(
                        planeReference,
                        obstacle_LongSpikes,
                        new Vector3(currunt_X_PlottingPointer, lowerPointYPos, 0)
                    );
                }
                else if (currentlevelNumber == 8 || currentlevelNumber == 9)
                {
                    GameManager.instance.plotObstacle(
                        planeReference,
                        obstacle_Spike,
                        new Vector3(currunt_X_PlottingPointer, upperPointYPos, 0)
                    );

                    GameManager.instance.plotObstacle(
                        planeReference,
                        obstacle_LongSpikes,
                        new Vector3(currunt_X_PlottingPointer, lowerPointYPos, 0)
                    );
                }
                else if (currentlevelNumber > 5)
                {
                    // A factor of -1 swaps which surface the shield and coin go on for this slot;
                    // the two always land on opposite surfaces.
                    int factor = 1;
                    if (GameManager.instance.getRandomBoolValue())
                    {
                        factor *= -1;
                    }
                    // Placed half a gap past the slot, so it sits between this obstacle and the
                    // next.
                    if (isPowerupPlotted)
                    {
                        isPowerupPlotted = false;
                        GameManager.instance.plotPowerUp(
                            planeReference,
                            new Vector3(
                                currunt_X_PlottingPointer + (widthBetweenObstacles * 0.5f),
                                factor * upperPointYPos,
                                0
                            ),
                            PowerUpType.SHIELD
                        );
                    }

                    // While the player's speed boost is on, a coin goes at every slot regardless
                    // of the every-3rd-layer cadence.
                    if (isCoinPlotted || GameManager.instance.player.isSpeedBoostOn)
                    {
                        isCoinPlotted = false;
                        GameManager.instance.plotCoin(
                            planeReference,
                            new Vector3(
                                currunt_X_PlottingPointer + (widthBetweenObstacles * 0.5f),
                                factor * lowerPointYPos,
                                0
                            )
                        );
                    }

                    getProceduralPlots(planeReference, upperPointYPos, lowerPointYPos);
                }

                #endregion plot procedurally
            }

            // Tracked so Update can cull it; the centre then advances to where the next layer must
            // sit.
            arr_currentLayersOnScreen.Add(planeReference);
            currentPlottingPoint += layerWidth;
        }

        private void swapPositionByRef(ref float upperPointYPos, ref float lowerPointYPos)
        {
            float tempHolder = upperPointYPos;
            upperPointYPos = lowerPointYPos;
            lowerPointYPos = tempHolder;
        }

        /// <summary>
        /// Fills one slot for levels above 9. In a fireball stretch it drops a fireball on a random
        /// surface. Otherwise it rolls 1 to 10 to choose either a single obstacle or a pair
        /// covering both surfaces.
        /// </summary>
        private void getProceduralPlots(Transform platformRef, float upperPointYPos, float lowerPointYPos)
        {
            if (shouldPlotFireballs)
            {
                GameManager.instance.plotObstacle(
                    platformRef,
                    obstacle_FireBall,
                    new Vector3(
                        currunt_X_PlottingPointer,
                        GameManager.instance.getRandomBoolValue() ? upperPointYPos : lowerPointYPos,
                        0
                    )
                );

                // Rolls of 1 or 2 out of 10 give a 20% chance of a second fireball half a gap
                // behind the first.
                if (UnityEngine.Random.Range(1, 11) < 3)
                {
                    GameManager.instance.plotObstacle(
                        platformRef,
                        obstacle_FireBall,
                        new Vector3(
                            currunt_X_PlottingPointer - (widthBetweenObstacles * 0.5f),
                            GameManager.instance.getRandomBoolValue() ? upperPointYPos : lowerPointYPos,
                            0
                        )
                    );
                }
            }
            else
            {
                // Rolls 1-3 (30%) give rotating-edge spikes, rolls 4-7 (40%) give one random
                // obstacle, and rolls 8-10 (30%) put an obstacle on both surfaces.
                int plottingProbability = UnityEngine.Random.Range(1, 11);

                Vector3 pos = new Vector3(currunt_X_PlottingPointer, upperPointYPos, 0);
                if (plottingProbability < 8) //plot spike or spike-wheels or obstacle at lower point
                {
                    float plotYPos = (UnityEngine.Random.Range(0, 2) % 2 == 0) ? lowerPointYPos : upperPointYPos;
                    pos = new Vector3(currunt_X_PlottingPointer, plotYPos, 0);
                    // This variant is placed at y 0 rather than on the chosen surface.
                    if (plottingProbability < 4)
                    {
                        //Spikes having rotation on edges
                        GameManager.instance.plotObstacle(
                            platformRef,
                            obstacle_LongSpikesWithRotationEdge,
                            new Vector3(pos.x, 0, pos.z)
                        );
                    }
                    else
                    {
                        GameManager.instance.plotObstacle(platformRef, getRandomObstacle(plotYPos), pos);
                    }
                }
                else
                {
                    // Until 1000 units of travel the pair is fixed: spike above, long spikes
                    // below. After that, the spike's surface is random and the other surface gets
                    // a random obstacle.
                    if (GameManager.instance.player.totalDistanceTravelled < 1000)
                    {
                        GameManager.instance.plotObstacle(
                            platformRef,
                            obstacle_Spike,
                            new Vector3(currunt_X_PlottingPointer, upperPointYPos, 0)
                        );

                        GameManager.instance.plotObstacle(
                            platformRef,
                            obstacle_LongSpikes,
                            new Vector3(currunt_X_PlottingPointer, lowerPointYPos, 0)
                        );
                    }
                    else
                    {
                        int factor = 1;
                        if (GameManager.instance.getRandomBoolValue())
                        {
                            factor *= -1;
                        }

                        GameManager.instance.plotObstacle(
                            platformRef,
                            obstacle_Spike,
                            new Vector3(currunt_X_PlottingPointer, factor * upperPointYPos, 0)
                        );

                        GameManager.instance.plotObstacle(
                            platformRef,
                            getRandomObstacle(lowerPointYPos),
                            new Vector3(currunt_X_PlottingPointer, factor * lowerPointYPos, 0)
                        );
                    }
                }
            }
        } //getProceduralPlots

        #endregion plotLevelProcedurally기

        #endregion Start method related stuffs

        #region Update method

        /// <summary>
        /// A layer is culled once its right edge is more than 30 units left of the camera. Each
        /// removal immediately plots a replacement at the far end, so the number of live layers
        /// does not change.
        /// </summary>
        private void Update()
        {
            for (int i = 0; i < arr_currentLayersOnScreen.Count; i++)
            {
                Transform layer = arr_currentLayersOnScreen[i];
                if (
                    (layer.transform.position.x + layerWidth_half)
                    < (cameraTransform.position.x - 30f)
                )
                {
                    arr_currentLayersOnScreen.RemoveAt(i);
                    Destroy(layer.gameObject);
                    addNewLevelAsPerParameters();
                }
            }
        }

        #endregion Update method
    }
}
