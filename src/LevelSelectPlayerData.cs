/*
 * Fills and animates one leaderboard row. Rank and name share one text, as a prefix such as "3. "
 * followed by the name, and the score goes in a second text. Up to three stars animate in, and
 * HideAll plays the exit animation on every element of the row.
 */
using UnityEngine;

public class LevelSelectPlayerData : MonoBehaviour
{
		public GUIItemText _TextName;
		public GUIItemText _TextScore;
		public GUIItem _Star1;
		public GUIItem _Star2;
		public GUIItem _Star3;
		public GUIItem _Alpha;
	
		/// <summary>
		/// Prefix shown until SetRank replaces it with the form "N. ", which ends in a space.
		/// </summary>
		string mRank = "1.";
		string mName = string.Empty;

		public void SetPlayerScoreData(UserData pData)
		{
				_Alpha.GetComponent<MenuItemEntryAnim>().beginAnimationWithCallBack(null);
				// Rank is set before the name, so the name text that SetName animates already
				// carries the new rank prefix.
				SetRank(pData._UserRank);
				SetName(pData._UserName);
				SetScore(pData._UserScore);
		}
		//----------------------------------------------------------------------------
		void SetScore(double pScore)
		{
				// Concatenating with an empty string formats the double with its default ToString.
				_TextScore.GetComponent<GUIText>().text = string.Empty + pScore;
				_TextScore.GetComponent<MenuItemEntryAnim>().beginAnimationWithCallBack(null);
		}
		//----------------------------------------------------------------------------
	
		public void SetStarRating(int pRating)
		{
				// Plays the entry animation on the first pRating stars; zero or less shows none,
				// and anything above three shows all three.
				if(pRating >= 1)
				{
						_Star1.GetComponent<MenuItemEntryAnim>().beginAnimationWithCallBack(null);
				}
				if(pRating >= 2)
				{
						_Star2.GetComponent<MenuItemEntryAnim>().beginAnimationWithCallBack(null);
				}
				if(pRating >= 3)
				{
						_Star3.GetComponent<MenuItemEntryAnim>().beginAnimationWithCallBack(null);
				}
		}
		//----------------------------------------------------------------------------
		void SetName(string pString)
		{
				mName = pString;
				_TextName.GetComponent<GUIText>().text = mRank + mName;
				_TextName.GetComponent<MenuItemEntryAnim>().beginAnimationWithCallBack(null);
		}
		//----------------------------------------------------------------------------
		void SetRank(int pValue)
		{
				mRank = string.Empty + pValue + ". ";
				_TextName.GetComponent<GUIText>().text = mRank + mName;
		}
		//----------------------------------------------------------------------------
		public void HideAll()
		{
				_TextName.GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
				_TextScore.GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
				_Star1.GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
				_Star2.GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
				_Star3.GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
				_Alpha.GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
		}
		//----------------------------------------------------------------------------
	
		// Update is called once per frame
		void Update ()
		{
		
		}
}
