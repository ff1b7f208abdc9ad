using UnityEngine;

/// <summary>
/// Moves an obstacle smoothly to and fro about its start along the chosen axes: _Length away at
/// most, _Sensitivity cycles per second, starting after _DelayTimeToStart seconds.
/// </summary>
public class smoothMove : MonoBehaviour
{
	public float _Length;
	public float _Sensitivity;
	public float _DelayTimeToStart;
	public bool _DirX;
	public bool _DirY;
	public bool _DirZ;

	private Vector3 mvStartPos;
	private float mfTime;

	public void SetParameters(float pLength, float pSensitivity, float pDelay, bool pX, bool pY, bool pZ)
	{
		_Length = pLength;
		_Sensitivity = pSensitivity;
		_DelayTimeToStart = pDelay;
		_DirX = pX;
		_DirY = pY;
		_DirZ = pZ;
	}

	private void Start()
	{
		mvStartPos = transform.localPosition;
	}

	private void Update()
	{
		mfTime += Time.deltaTime;
		if (mfTime < _DelayTimeToStart)
		{
			return;
		}
		float tOffset = Mathf.Sin((mfTime - _DelayTimeToStart) * _Sensitivity * Mathf.PI * 2f) * _Length;
		transform.localPosition = mvStartPos + new Vector3(_DirX ? tOffset : 0f, _DirY ? tOffset : 0f, _DirZ ? tOffset : 0f);
	}
}
