/*
 * Shows on screen the current frame's rate and a running average over about the last 3600 frames.
 * Both are measured in Update and drawn in OnGUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class FPS : MonoBehaviour
{
    float _fpsR;
    float _fpsA;
    List<float> _fpsList = new List<float>();
    public Color textColour = new Color();
    // Update is called once per frame

    void Update()
    {
        // The instantaneous rate is the inverse of the frame time, so a 16.7 ms frame gives about
        // 60.
        _fpsR = 1.0f / Time.deltaTime;
        _fpsList.Add(_fpsR);

        // The average is recomputed from scratch every frame. The oldest sample is dropped only
        // after averaging, so up to 3601 samples can count.
        _fpsA = 0;
        foreach (float f in _fpsList)
        {
            _fpsA += f;
        }
        _fpsA = _fpsA / _fpsList.Count;
        if (_fpsList.Count > 3600)
            _fpsList.RemoveAt(0);
    }

    void OnGUI()
    {
        // GetStyle returns the skin's own label style, so this alignment change affects every
        // label drawn with that skin.
        GUIStyle myStyle = GUI.skin.GetStyle("label");
        myStyle.alignment = TextAnchor.MiddleLeft;

        GUI.color = textColour;

        GUI.Label(
            new Rect(10, 10, 400, 20),
            "REAL FPS: " + ((int)_fpsR).ToString()
            );

        GUI.Label(
            new Rect(10, 30, 400, 20),
            "AVRG FPS: " + ((int)_fpsA).ToString()
        );
    }
}
