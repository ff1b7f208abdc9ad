/*
 * Keeps itself alive across scene loads and asks Unity to target 60 frames per second.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;
	bool show = false;
	int tapCount;

	void Awake()
	{
		DontDestroyOnLoad(this);
		Application.targetFrameRate = 60;
	}
		
}
