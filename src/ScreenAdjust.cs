/*
 * Fits cameras and scene objects to the device's aspect ratio, once in Start, against a 0.75
 * width/height reference. mfMultiplier is the screen ratio divided by 0.75. At or below 0.9 the
 * cameras are enlarged by dividing by it; otherwise, in the gameplay scene, the first camera gets
 * a fixed size chosen by start level. Objects are then kept at their distance from the top or
 * bottom edge, or scaled toward the center, or stretched in Y with their texture tiling matched.
 */
using UnityEngine;

public class ScreenAdjust : MonoBehaviour {
	public Camera[] _CameraArray;
	public GameObject[] _GameObjectArrayUp;
	public GameObject[] _GameObjectArrayCenter;
	public GameObject[] _GameObjectArrayDown;
	public GameObject[] _GameObjectScaleCenter;
	public GameObject[] _GameObjectScaleYAndSetTile;
	
	public Transform _MainCamera;
	
	private float RefYUpperBoundary = 7.0f;
	private float RefYLowerBoundary = 7.0f;
	private float mStartCameraorthographicSize;
	private float mUpdateCameraorthographicSize;
	/// <summary>
	/// Reference portrait ratio of 3:4.
	/// </summary>
	private float mfOriginalScreenRatio = 0.75f;
	private float mfMultiplier = 1f;
	public float CameraSize;
	public float CameraSize1;
	// Use this for initialization
	private void Start () {
		// Taken from the main camera before any camera in _CameraArray is resized, so the edges
		// below are measured against the unadjusted view.
		RefYUpperBoundary = Camera.main.orthographicSize;
		RefYLowerBoundary = RefYUpperBoundary * -1f;
		// mfMultiplier is still its initial 1 here, so these come out as 8.2 and 8.5.
		CameraSize = mfMultiplier *8.2f;
		CameraSize1 = mfMultiplier * 8.5f;
		
		float mfScreenRatio = (float) Screen.width / Screen.height;
	 	// A 480x800 screen gives 0.6 / 0.75 = 0.8, below 0.9; a 768x1024 screen gives exactly 1.
	 	mfMultiplier = mfScreenRatio / mfOriginalScreenRatio;
	
		mStartCameraorthographicSize = Camera.main.orthographicSize;
		for (int i=0; i < _CameraArray.Length; i++) {
			if(mfMultiplier <= 0.9f){
				// Dividing by a multiplier under 1 enlarges the view height: 8 / 0.8 = 10.
				_CameraArray[i].orthographicSize = _CameraArray[i].orthographicSize / mfMultiplier;
			}else if(JSceneHandler.Instance._GameSceneObj == JSceneHandler.GameScene.GamePlayScene ){
			
				if(DALVORIXLevelHandler.mInstance._StartLevel >=21){
					// The first camera is set to CameraSize1 from level 21 on, and to CameraSize
					// below that.
					_CameraArray[0].orthographicSize = CameraSize1;
				}else{
					_CameraArray[0].orthographicSize = CameraSize;
				}
			}
		}
		mUpdateCameraorthographicSize = Camera.main.orthographicSize;
		
		for (int i=0; i < _GameObjectArrayUp.Length; i++) {
			if(mfMultiplier <= 0.9f){
				Vector3 localPos = _GameObjectArrayUp[i].transform.localPosition;

				// Keeps the distance below the top edge while the edge moves to RefYUpperBoundary
				// / mfMultiplier. With an edge of 8, y of 6 and multiplier 0.8, the result is 10 -
				// 2 = 8.
				float distanceOfscreenFromRefScreenBottomUp = RefYUpperBoundary - localPos.y;
				float newYRefYUpperBoundary = RefYUpperBoundary / mfMultiplier;
				localPos.y = newYRefYUpperBoundary - distanceOfscreenFromRefScreenBottomUp;

				_GameObjectArrayUp[i].transform.localPosition = localPos;
			}else if(DALVORIXLevelHandler.mInstance._StartLevel >=21){
						Vector3 localPos = _GameObjectArrayUp[i].transform.localPosition;
						
						// Subtracting 1.4 here, or 1.1 in the branch below, raises the object by
						// that amount compared with the plain case.
						float distanceOfscreenFromRefScreenBottomUp = RefYUpperBoundary - localPos.y - 1.4f;
						float newYRefYUpperBoundary = RefYUpperBoundary / mfMultiplier;
						localPos.y = newYRefYUpperBoundary - distanceOfscreenFromRefScreenBottomUp;
						
						_GameObjectArrayUp[i].transform.localPosition = localPos;
			}else{
						Vector3 localPos = _GameObjectArrayUp[i].transform.localPosition;
						
						float distanceOfscreenFromRefScreenBottomUp = RefYUpperBoundary - localPos.y - 1.1f;
						float newYRefYUpperBoundary = RefYUpperBoundary / mfMultiplier;
						localPos.y = newYRefYUpperBoundary - distanceOfscreenFromRefScreenBottomUp;
						
						_GameObjectArrayUp[i].transform.localPosition = localPos;
			
			}
			 
		}
		
		for (int i=0; i < _GameObjectArrayDown.Length; i++) {

			Vector3 localPos = _GameObjectArrayDown[i].transform.localPosition;
			// This mirrors the top case for every multiplier. With an edge of -8, y of -6 and
			// multiplier 0.8, the result is -10 + 2 = -8.
			float distanceOfscreenFromRefScreenBottom = localPos.y - RefYLowerBoundary;
			float newYRefYUpperBoundary = RefYLowerBoundary/mfMultiplier;
			localPos.y = newYRefYUpperBoundary + distanceOfscreenFromRefScreenBottom;
			
			_GameObjectArrayDown[i].transform.localPosition = localPos;

		}
		
		for (int i=0; i < _GameObjectArrayCenter.Length; i++) {
			// Multipliers under 1 push positions outward from the parent origin, and values above
			// 1 pull them inward.
			_GameObjectArrayCenter[i].transform.localPosition = _GameObjectArrayCenter[i].transform.localPosition / mfMultiplier;
		}
		
		for (int i=0; i < _GameObjectScaleCenter.Length; i++) {
			_GameObjectScaleCenter[i].transform.localScale = 
				_GameObjectScaleCenter[i].transform.localScale/mfMultiplier;   
		}
		for (int i=0; i < _GameObjectScaleYAndSetTile.Length; i++) {
			Vector3 newScale = _GameObjectScaleYAndSetTile[i].transform.localScale;
			// Height and vertical texture tiling are divided by the same factor, so texture
			// repeats per unit of height stay unchanged.
			newScale.y = newScale.y/mfMultiplier;
			_GameObjectScaleYAndSetTile[i].transform.localScale = 
				newScale;
			Vector2 newTextureScale = _GameObjectScaleYAndSetTile[i].GetComponent<Renderer>().material.mainTextureScale;
			newTextureScale.y = newTextureScale.y/mfMultiplier;
			
			_GameObjectScaleYAndSetTile[i].GetComponent<Renderer>().material.mainTextureScale = newTextureScale;   
		}
		
	}
	
	// Update is called once per frame
	private void Update () {
		
	}
}
