using UnityEngine;

/// <summary>Leaderboard table: keeps the rows it is given (JSON array of Name, Image, Rank, Score).</summary>
public class FBTableViewDelegate : MonoBehaviour
{
	public string msData = string.Empty;
	public int miSection;

	public void FillTableViewWithData(string pJson, int pSection)
	{
		msData = pJson;
		miSection = pSection;
	}
}
