using System.Collections;
using UnityEngine;

/// <summary>
/// The bubbles on the board: the level's mission and its count, the colours still on the board,
/// and the end of a power-up. A level with animals to free has the Animals mission.
/// </summary>
public class PlayingObjectManager : MonoBehaviour
{
    public enum MissionType { Clear, Animals }

    public static int missionCount;
    public static int missionCountTotal;

    public static MissionType GetLevelMission()
    {
        return missionCountTotal > 0 ? MissionType.Animals : MissionType.Clear;
    }

    public int GetMissionCountTotal()
    {
        return missionCountTotal;
    }

    /// <summary>
    /// The power-up ball leaves the next slot and the plain next ball comes back.
    /// </summary>
    public void DeactivatePowerUp()
    {
        StrikerManager manager = InGameScriptRefrences.strikerManager;
        manager.CancelInvoke("PowerUpTimedOut");
        if (manager.nextPowerUpStriker == null) return;
        Destroy(manager.nextPowerUpStriker);
        manager.nextPowerUpStriker = null;
        manager.nextStrikerObject.SetActive(true);
    }

    // The board is the generator's children; a busted bubble is inactive.
    Transform Board { get { return InGameScriptRefrences_Tutorial.playingObjectGeneration.transform; } }

    public void ResetAllObjects()
    {
        foreach (Transform bubble in Board) bubble.gameObject.SetActive(true);
    }

    public ArrayList GetRemainingObjectsNames()
    {
        ArrayList names = new ArrayList();
        foreach (Transform bubble in Board)
            if (bubble.gameObject.activeSelf && !names.Contains(bubble.name)) names.Add(bubble.name);
        return names;
    }

    /// <summary>
    /// The prefabs of the colours still on the board.
    /// </summary>
    public ArrayList GetRemainingObjects()
    {
        ArrayList names = GetRemainingObjectsNames();
        ArrayList prefabs = new ArrayList();
        foreach (GameObject prefab in InGameScriptRefrences_Tutorial.playingObjectGeneration.playingObjectsPrefabs)
            if (names.Contains(prefab.name + "(Clone)")) prefabs.Add(prefab);
        return prefabs.Count > 0 ? prefabs : null;
    }
}

/// <summary>
/// A button in the world (a collider): pressing it raises OnWorldButtonPressed.
/// </summary>
public class WorldButton : MonoBehaviour
{
    public static event System.Action OnWorldButtonPressed;

    void OnMouseUpAsButton()
    {
        if (OnWorldButtonPressed != null) OnWorldButtonPressed();
    }
}
