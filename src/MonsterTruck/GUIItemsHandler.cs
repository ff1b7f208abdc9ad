/*
 * Plays the entry and exit animations of a screen's child objects and counts completions to know
 * when all of them have finished. Init captures the direct children, initialises any Resize_GUI on
 * them, then sets State to Enter. Each active child with a MenuItemEntryAnimation is started and
 * counted, and its completion calls CheckForEntryAnimationStatus. When the count reaches the
 * number started, the handler becomes Settled and runs OnEntryAnimationComplete. Setting State to
 * Exiting starts the exit animations, and each completion counts down. At zero the handler becomes
 * Exit, notifies the ScreenHandler and runs OnExitAnimationComplete.
 */
using UnityEngine;
namespace MonsterTruck{
	public class GUIItemsHandler : MonoBehaviour {
		public ScreenHandler _ScreenHandler;
		/// <summary>
		/// Raised once for every child that is counted each time the Enter branch runs, and
		/// compared against SettledObjectCount.
		/// </summary>
		public int _NoOfActiveObject;	
		/// <summary>
		/// Shared counter that entry completions raise and exit completions lower. The exit path
		/// finishes when it returns to zero.
		/// </summary>
		private int SettledObjectCount 		= 0;
		/// <summary>
		/// Records which child indices were counted on entry, so the exit pass can count down
		/// inactive children that will never report.
		/// </summary>
		private bool[] countedOnEntry;
	
        private actionComplete onEnterCompleteCallBack;
        private actionComplete onExitCompleteCallBack;
		
		protected ObjectAnimationState meState;
	
        public GameObject[] _ScreenItems;
		void Start () {
		
		}
		
		public void Init(){
            // Only the direct children present at this call are captured.
            _ScreenItems = new GameObject[transform.childCount];
            onEnterCompleteCallBack = OnEntryAnimationComplete;
            onExitCompleteCallBack = OnExitAnimationComplete;
            for (int i = 0; i < transform.childCount; i++)
            {
                _ScreenItems[i] = transform.GetChild(i).gameObject;
                if(_ScreenItems[i].GetComponent<Resize_GUI>()!=null) {
					_ScreenItems[i].GetComponent<Resize_GUI>().Init();
				}
            }	
            // This must follow the loop because the setter's Enter branch walks _ScreenItems to
            // start their animations.
            State = ObjectAnimationState.Enter;
        }
		
		public void CheckForEntryAnimationStatus()
		{
			SettledObjectCount++;
			
			// Example: with three active items, the third completion makes the count 3 and settles
			// the screen.
			if(SettledObjectCount == _NoOfActiveObject)
			{
				State = ObjectAnimationState.Settled;
                onEnterCompleteCallBack();
			}
		}
		
		
		public void CheckForExitAnimationStatus()
		{
			SettledObjectCount--;
			
			if(SettledObjectCount == 0)
			{
				State = ObjectAnimationState.Exit;
				// The screen handler is notified before this handler's own exit hook runs.
				_ScreenHandler.onExitCompleteCallBack();
                onExitCompleteCallBack();
			}
		}
		
		 /// <summary>
		 /// Overridable selection hook, empty here. RepeatGUIButton calls it while held.
		 /// </summary>
		 public virtual void OnSelectedEvent( GameObject item){
			 
		 }
		public virtual void OnEntryAnimationComplete(){
		}
		
		public virtual void OnExitAnimationComplete(){
			
		}
		
		
		/// <summary>
		/// Writing State rather than meState is what runs UpdateState and starts animations.
		/// </summary>
		public ObjectAnimationState State
		{
			get { return meState; }
			set
			{
				meState = value;
				UpdateState();
				
			}
		}
		
		protected void UpdateState()
		{
			switch (meState)
			{
			case ObjectAnimationState.Enter:
			if(_ScreenItems != null)
			{
				countedOnEntry = new bool[_ScreenItems.Length];
				for(int i = 0; i < _ScreenItems.Length; i++)
				{
					GameObject item = _ScreenItems[i];
					MenuItemEntryAnimation itemGUIAnimation = item.GetComponent<MenuItemEntryAnimation>();
					
					// Items that are inactive or have no entry component are neither counted nor
					// hooked, so completion never waits on them.
					if(itemGUIAnimation != null && item.activeSelf)
					{
                        _NoOfActiveObject++;
                        countedOnEntry[i] = true;
						itemGUIAnimation.OnCompleteObjectAnimation = CheckForEntryAnimationStatus;					
					

						// Without animation, the spawn combination becomes None, so the item
						// reports on the next frame. The item snaps to its end pose only when this
						// handler's world rotation is zero.
						if(_ScreenHandler != null && _ScreenHandler._LoadScreenWithoutAnimation)
						{
							itemGUIAnimation._SpawnCombination = SpawnCombination.None;
							
							if(transform.eulerAngles == Vector3.zero)
							{
								item.transform.position = itemGUIAnimation._EndPosition;
								item.transform.eulerAngles = itemGUIAnimation._EndRotation;
								item.transform.localScale = itemGUIAnimation._EndScale;
							}
							
						}
						
						itemGUIAnimation.StartAnimation();
					
					}
				}
			}
				break;
				
			case ObjectAnimationState.Exiting:
			if(_ScreenItems != null)
			{
				for(int i = 0; i < _ScreenItems.Length; i++)
				{
					GameObject item = _ScreenItems[i];
					
					MenuItemExitAnimation itemGUIAnimation = item.GetComponent<MenuItemExitAnimation>();
					
					if(itemGUIAnimation != null)
					{
						// An inactive item cannot run its animation, so it is counted down
						// immediately if it was counted on entry.
						if(item.activeSelf == false)
						{
							if(countedOnEntry != null && i < countedOnEntry.Length && countedOnEntry[i])
								CheckForExitAnimationStatus();
						}else{
							itemGUIAnimation.OnCompleteObjectAnimation = CheckForExitAnimationStatus;				
						
							// The same shortcut as on entry, except the item snaps to its start
							// pose.
							if(_ScreenHandler._LoadScreenWithoutAnimation)
							{
								itemGUIAnimation._SpawnCombination = SpawnCombination.None;
								
								if(transform.eulerAngles == Vector3.zero)
								{
									item.transform.eulerAngles = itemGUIAnimation._StartRotation;
									item.transform.position = itemGUIAnimation._StartPosition;
									item.transform.localScale = itemGUIAnimation._StartScale;
								}
								
							}
							itemGUIAnimation.StartAnimation();
						}
					
					}
				}
			}	
				
				break;
				
			default:
				
				break;
			}
		}
		
		/// <summary>
		/// These write the field directly, bypassing the setter, so no animation starts.
		/// </summary>
		public void DisableAllBtn(){
            meState = ObjectAnimationState.None;
		}
		
		public void EnableAllBtn(){
            meState = ObjectAnimationState.Settled; 
		}
		
		
		
		
        private delegate void actionComplete();
    }
	
	
}
