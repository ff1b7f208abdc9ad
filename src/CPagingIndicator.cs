using UnityEngine;

/// <summary>Shows which page of a paged view is current.</summary>
public class CPagingIndicator : MonoBehaviour
{
	public int miCurrentPage;

	public int GetCurrentPage()
	{
		return miCurrentPage;
	}
}
