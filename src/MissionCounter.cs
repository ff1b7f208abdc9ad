/*
 * Shows the counter for the Animals mission. Awake hides the image and text and reads the current
 * level's mission, Start shows them again only when that mission is Animals, and SetCounter writes
 * missionCount/missionTotal from PlayingObjectManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionCounter : MonoBehaviour
{
	PlayingObjectManager.MissionType currentMission;
	public static MissionCounter instance;

	public Image imgMission;
	public Text textMission;

	private void Awake()
	{
		instance = this;
		imgMission.enabled = false;
		textMission.enabled = false;
		// Read in Awake so that both Start and SetCounter can use it.
		currentMission = PlayingObjectManager.GetLevelMission ();
	}

	private void Start()
	{
		if (currentMission == PlayingObjectManager.MissionType.Animals) {
			imgMission.enabled = true;
			textMission.enabled = true;
		}
	}

	public void SetCounter()
	{
		if (currentMission == PlayingObjectManager.MissionType.Animals) {
			// For example, 2 of 5 animals gives "2/5".
			textMission.text = PlayingObjectManager.missionCount + "/" + PlayingObjectManager.missionCountTotal;
		}
	}

	void Update()
	{
	}
}
