/*
 * Shows an on-screen frame rate. Update counts frames and recomputes fps at most once per
 * updateInterval seconds of real time, keeps a per-frame history of those readings for an average,
 * and OnGUI draws both values in red.
 */
using UnityEngine;
using System.Collections.Generic;

public class SBFPS : MonoBehaviour
{
	public float updateInterval = 0.5F;
	
	private float lastInterval;
	
	private int frames;
	
	private float fps;

	private GUIStyle style;
	private List<float> _fpsList = new List<float>();
	private float _fpsA;

	void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
		style = new GUIStyle ();
		style.fontSize = 40;
		style.normal.textColor = Color.red;
	}

	void OnGUI () {
		GUI.depth = -1000;
		GUI.color = Color.red;
		GUILayout.Label ("FPS: " + fps.ToString("f2")+", AVG FPS: "+_fpsA.ToString("f0"), style);
	}

	void Update () {
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval) {
			// Rate is frames over elapsed real time, e.g. 30 frames in 0.5 s gives 60.
			fps = frames / (timeNow - lastInterval);
			frames = 0;
			lastInterval = timeNow;
		}
		_fpsList.Add(fps);
		_fpsA = 0;
		foreach (float v in _fpsList) {
			_fpsA += v;
		}
		_fpsA = _fpsA / _fpsList.Count;
		// The history is trimmed to 3601 samples, one per frame, so the average covers about a
		// minute at 60 fps.
		if(_fpsList.Count > 3600)//60fps * 60sec * 1min
			_fpsList.RemoveAt(0);
	}
    
}
