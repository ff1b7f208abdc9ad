/*
 * Builds two static lookup tables from inspector lists, one for sound effects and one for music,
 * each mapping an ID string to an AudioClip. Awake fills the tables, and the static getAudioClip
 * and getMusic read them from anywhere. Because the component also runs in edit mode, clips
 * dropped into the staging lists are turned into ID/clip pairs named after each clip. A context
 * menu can rename every pair to its clip's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SFXSet
{
    public string ID;
    public AudioClip audioClip;
}

[ExecuteInEditMode]
public class AudioContainer : MonoBehaviour
{
    /// <summary>
    /// Static, so every AudioContainer adds to and reads from the same tables; for a repeated ID
    /// the first clip registered is kept and later ones only log a warning.
    /// </summary>
    private static Dictionary<string, AudioClip> sfxMaps = new Dictionary<string, AudioClip>();
    private static Dictionary<string, AudioClip> musicMaps = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Staging list: Update empties it into list_sfxList on the next frame, and d_musicList is
    /// handled the same way for list_musicList.
    /// </summary>
    public List<AudioClip> d_audioList = new List<AudioClip>();

    public List<SFXSet> list_sfxList = new List<SFXSet>();

    public List<AudioClip> d_musicList = new List<AudioClip>();

    public List<SFXSet> list_musicList = new List<SFXSet>();

    private void Awake()
    {
        init();
    }

    private void init()
    {
        for(int i = 0; i < list_sfxList.Count; i++)
        {
            if (!sfxMaps.ContainsKey(list_sfxList[i].ID))
            {
                sfxMaps.Add(list_sfxList[i].ID, list_sfxList[i].audioClip);
            }
            else
            {
                Debug.LogWarning("Doubled SFX : " + list_sfxList[i].ID);
            }
        }


        for (int i = 0; i < list_musicList.Count; i++)
        {
            if (!musicMaps.ContainsKey(list_musicList[i].ID))
            {
                musicMaps.Add(list_musicList[i].ID, list_musicList[i].audioClip);
            }
            else
            {
                Debug.LogWarning("Doubled BGM : " + list_musicList[i].ID);
            }
        }
    }

    /// <summary>
    /// Returns null with a warning for an unknown ID rather than throwing, so callers must handle a
    /// null clip.
    /// </summary>
    public static AudioClip getAudioClip(string ID)
    {
        if (!sfxMaps.ContainsKey(ID))
        {
            Debug.LogWarning("No Target SFX:" + ID);
            return null;
        }
        return sfxMaps[ID];
    }

    public static AudioClip getMusic(string ID)
    {
        if (!musicMaps.ContainsKey(ID))
        {
            Debug.LogWarning("No Target BGM:" + ID);
            return null;
        }
        return musicMaps[ID];
    }


    [ContextMenu("Reset All Names")]
    private void ResetAllNames()
    {
        foreach (SFXSet set in list_sfxList)
        {
            set.ID = set.audioClip.name;
        }
        foreach (SFXSet set in list_musicList)
        {
            set.ID = set.audioClip.name;
        }
    }

    [ContextMenu("Input All Audios")]
    private void InputAllAudios()
    {
        // Pairs added here reach the lookup tables only the next time init runs from Awake.
        foreach (AudioClip audio in d_audioList)
        {
            SFXSet set = new SFXSet();
            set.audioClip = audio;
            set.ID = audio.name;
            list_sfxList.Add(set);
        }
        d_audioList.Clear();
        foreach (AudioClip audio in d_musicList)
        {
            SFXSet set = new SFXSet();
            set.audioClip = audio;
            set.ID = audio.name;
            list_musicList.Add(set);
        }
        d_musicList.Clear();
    }

    private void Update()
    {
        // Runs every frame, in edit mode too, so anything placed in a staging list is moved on the
        // following frame.
        if (d_audioList.Count > 0 || d_musicList.Count > 0)
        {
            InputAllAudios();
        }
    }
}
