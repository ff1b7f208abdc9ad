/*
 * Level-select helpers: checks and unlocks levels by id range across the child Icon objects,
 * stores unlock flags in PlayerPrefs, charges currency for bundle unlocks and loads the GamePlay
 * scene.
 */
using UnityEngine;

public class ButtonHandler : MonoBehaviour {

	public GameObject   _ButtonInstance;
	public ScreenManager 	_screenMag;
	private GameObject[] mgIcons  = new GameObject[0] { };
	private GameObject  mgSelectedIcon;
    private GameObject  mdMouseDownObject ;
	public GameObject _TableView ;
	
	private int         miTotalButton;
	private Vector3     mvPos;
	private Vector3     mvButtonInitPos;
	private int         miCurrent ;
	private Camera      mcMainCamera ;
	private Ray rayDown = new Ray(Vector3.zero,Vector3.zero)  ;
    private RaycastHit     hit;
    private GameObject  mTableview;
    GameObject IconSelected;
    
	void Start () 
	{
		// Caps the app at 60 frames per second and caches the main camera.
		Application.targetFrameRate = 60;
		mcMainCamera = Camera.main;
		miTotalButton =0;
		mvButtonInitPos = new Vector3(-2,2,0);
		mvPos = mvButtonInitPos;
		
		int lMaxX = 0;
		for(int i=0;i< miTotalButton ; i++)
		{
			if(i!=0)
			{
			    if( ( i % 20)  == 0)
				{
					lMaxX++;
					mvPos = mvButtonInitPos;
					mvPos.x = mvPos.x +  ( 7*lMaxX) ;
				}else if( ( i % 5)  == 0)
				{
					mvPos.x =mvPos.x + -4;
					if(( i % 10)  == 0)
				    { mvPos.y =mvPos.y + -1.5f;}else
				    { mvPos.y =mvPos.y + -1f;}
				}else
				{
					mvPos.x =mvPos.x + 1;
				}
			}
			
			
			GameObject GameIcon = Instantiate(_ButtonInstance  , mvPos , transform.rotation);
			GameIcon.GetComponent<Icon>().SetId(i+1);
			GameIcon.name = "Icon" + (i+1);
			GameIcon.transform.parent = transform; 
			mgIcons[i] = GameIcon ;
			
		}
		
	}
	
	public bool CheckLevelUnlocked(int min , int max)
	{
		// Returns true as soon as a child Icon with an id in min..max inclusive reports
		// isIconActive() false; every child is expected to carry an Icon.
		foreach (Transform child in transform)
		{
			Icon lIcon = child.GetComponent<Icon>();
			if(lIcon.GetId() >= min && lIcon.GetId() <= max && !lIcon.isIconActive())
			{
				return true;
			}
		}
		return false;
	}
	
	public void UnlockLevels(int tFrom  , int tTo)
	{
		// Inclusive of tTo: 21..40 writes 20 "levelStatus" keys set to 1.
		for(int i=tFrom ; i<tTo+1; i++)
		{
			PlayerPrefs.SetInt("levelStatus"+i, 1);
		}
		
		// Icons are refreshed after the flags are saved, so they see the new values.
		foreach (Transform child in transform) {
	         if( child.GetComponent<Icon>().GetId() >=  tFrom && child.GetComponent<Icon>().GetId() <= tTo)
	         {
	            child.GetComponent<Icon>().refreshIcon(); 
			 }
	    }
	}
 
	public void LevelLoad()
	{
		// The selected level is taken from the level handler's start level before the rank screen
		// and menu page are set.
		CommonClass._LevelSelectedButton = DALVORIXLevelHandler.mInstance._StartLevel;	
		_screenMag.LoadScreen("GuiCurrentRank");
		MenuHandler._instance.SetPage(0,0);
		// LoadDelay loads the scene straight away.
		LoadDelay();

	}
	
	void LoadDelay()
	{
		Application.LoadLevel("GamePlay");
	}
	
	public void UnlockSelectedLevel()
	{
		// Does nothing until an icon has been picked.
		if(IconSelected!=null){
		   IconSelected.GetComponent<Icon>().UnlockThisLevel();
		}
	}
	
	public void twentyLevelsUnlock()
	{
		// Sets the bundle flag, unlocks levels 1..20, deducts 4500 and refreshes the candy
		// display.
		PlayerPrefs.SetInt("unlock20Levels" , 1);
		UnlockLevels(1,20);
		CurrencyHandler.Instance.DeductCurrency(4500);
		MenuHandler._instance.SetCurrencyCandies();
	}
	
	public void fortyLevelsUnlock()
	{
		// This bundle unlocks 21..40 for 9000.
		PlayerPrefs.SetInt("unlock40Levels" , 1);
		UnlockLevels(21,40);
		CurrencyHandler.Instance.DeductCurrency(9000);
		MenuHandler._instance.SetCurrencyCandies();
	}
	
	public void afterClickedLevelIcon()
	{
		Application.LoadLevel("GamePlay");
	}
	
	void CameraMovement() 
	{
	
	}
	
	
	
	
	
	bool rayCasting( string tagName)
	{
		     rayDown = mcMainCamera.ScreenPointToRay( Input.mousePosition);
		     if (( Physics.Raycast(rayDown, out hit, 100)) && hit.collider.tag == tagName) 
             {
                        mgSelectedIcon = hit.collider.gameObject;
              		
				if(hit.collider.tag == "Icon"){
							IconSelected = hit.collider.gameObject;
				}
				
				 return true;
             }else
			 {
					mgSelectedIcon = null ;
			 }
			   
		 return false;
	}

	public void DestroyTableView()
	{
		if(mTableview !=null)
		{
		 Destroy(mTableview);
		 mTableview = null;
		}
	}	
}
