/*
 * Each time the object is enabled, shows the next of several instruction objects in turn and hides
 * the rest, keeping the position in PlayerPrefs across sessions.
 */
using UnityEngine;

public class loading : MonoBehaviour
{
		public GameObject[] _Instructions;
	
		void OnEnable ()
		{
				int index = PlayerPrefs.GetInt ("instructionCount");
				// With no saved value GetInt gives 0, so the first showing is index 1; with three
				// instructions, a saved 2 wraps to 0.
				index ++;
				if(index >= _Instructions.Length)
				{
						index = 0;
				}
				PlayerPrefs.SetInt ("instructionCount", index);
		
				for(int i = 0; i < _Instructions.Length; i++)
				{
					if(i == index)
					{
							if(_Instructions[i] != null)
								_Instructions[i].SetActive(true);
					}
					else
					{
							if(_Instructions[i] != null)
									_Instructions[i].SetActive(false);
					}
				}
		}
}
