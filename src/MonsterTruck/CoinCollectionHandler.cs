/*
 * Coin pickup that spins, sleeps while offscreen and, on trigger contact, is pulled into the
 * shared truck transform while it adds to coin totals and truck health. Awake caches components,
 * Start switches off the trail, collider and Update, and OnBecameVisible turns them back on.
 * OnBecameInvisible resets the pull state. The static _Truck must be assigned before any trigger
 * fires.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace MonsterTruck
{
	public class CoinCollectionHandler : MonoBehaviour {

		public static Transform _Truck;
		Transform mCollider;
		float mfSpeed = 40f;
		float mfTime;
		float mfdelay = 0.05f,mfRotationSpeed;
		Vector3 mRotationVector = new Vector3(0,0,0);
		bool moveCollider,mbEnable;
		Collider msphereCollider;
		TrailRenderer mtrail;
		ParticleManager _ParticleManager;
		SoundHandler shInstance;
		// Use this for initialization

		void Awake () {
			shInstance = SoundHandler.Instance;
			mtrail = GetComponent<TrailRenderer>();
			msphereCollider = GetComponent<SphereCollider>();
			mfRotationSpeed = UnityEngine.Random.Range(50,80);
			mCollider = transform;
		}

		void Start () {
			mtrail.enabled = false;
			msphereCollider.enabled = false;
			// Computed once from Start's frame time, so each frame rotates by the same fixed angle
			// whatever the later frame rate.
			mRotationVector = Vector3.forward * mfRotationSpeed * Time.deltaTime;
			enabled = false;
		
		}
		
		// Update is called once per frame
		void Update () {
			mCollider.Rotate(mRotationVector); 
			if(moveCollider){
				// Pulling begins only after mfdelay seconds (0.05) have passed since contact.
				if(mfTime < mfdelay){
					mfTime += Time.deltaTime;
				}else{
					// Within 1 unit of the truck the pull stops and the layer is set back to 14.
					if(Vector3.Distance(mCollider.position,_Truck.position) > 1f){
						// mfPullFraction rises to 1 over one second, so the lerp fraction grows and the coin
						// closes faster each frame.
						mfPullFraction = Mathf.MoveTowards(mfPullFraction,1,Time.deltaTime);
						mCollider.position = Vector3.Lerp(mCollider.position,_Truck.position ,mfPullFraction);
					}else{
						mCollider.gameObject.layer =  14;
						moveCollider = false;
					}
				}
			}
		}

		void OnTriggerEnter(Collider Other){
			moveCollider = true;
			mCollider.gameObject.layer = 15;
			if(DataHadler.MachineProcessorCount >= 4){
				ParticleManager._Instance.CollectCoinFX(_Truck.position);
				shInstance.PlayAudio(shInstance.gpCoinCollected, true);
			}
			CountCoin();
		}
		float mfPullFraction;
		void OnBecameVisible() {
			if(DataHadler.MachineProcessorCount >= 4){
				mtrail.enabled = true;
			}
			msphereCollider.enabled = true;
			enabled = true;
		}

		void OnBecameInvisible() {
			mfPullFraction = 0;
			mfTime = 0;
			mtrail.enabled = false;
			mCollider.gameObject.layer = 14;
			moveCollider = false;
			msphereCollider.enabled = false;
			enabled = false;
		}


		void CountCoin()
		{
			// Each coin adds CoinDoublerMul to the game count, and to the stored total only
			// outside cash play.
			DataHadler.OneGameCoinCollected+=DataHadler.CoinDoublerMul;
			if(!DataHadler.isCashplay)
				DataHadler.TotalCoinCollected+=DataHadler.CoinDoublerMul;
			CarDamageHandler mCarDamageHandler=CarDamageHandler.Instance;
			mCarDamageHandler.CoinCollectedForHealth += DataHadler.CoinDoublerMul;
			// For example, a counter of 98 plus a multiplier of 2 gives 100, which resets to 0 and
			// adds 0.01 health.
			if(mCarDamageHandler.CoinCollectedForHealth / 100 == 1)
			{
				mCarDamageHandler.CoinCollectedForHealth = mCarDamageHandler.CoinCollectedForHealth % 100;
				DataHadler.TruckHealth +=.01f;
			}
			// Health is kept within 0 to 1.
			DataHadler.TruckHealth = Mathf.Clamp01(DataHadler.TruckHealth);
		}
	}
}
