/*
 * Measures vertical gaps with physics raycasts, which sets how far a pattern falls and where its
 * landing shadows go. Probes under this object's transform match the Raycast and Shadow children
 * held by TSGameManager by child index, so all three must keep the same child order.
 */
using System.Collections.Generic;
using UnityEngine;

public class TSRaycastManager : MonoBehaviour
{
	public struct ShadowData
	{
		public int index;

		public float distance;
	}

	public static TSRaycastManager Instance;

	private RaycastHit hit;

	private Ray ray;

	private Vector3 origin = Vector3.zero;

	private List<ShadowData> shadowData;

	public LayerMask defaultMask;

	public LayerMask shadowMask;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Casts up from just below each probe and keeps the smallest gap to a defaultMask hit. Gaps of
	/// 1.5 and 3 give a fall of 1.5, a negative gap gives 0, and no hit at all gives 100.
	/// </summary>
	public void SetFallPosition(GameObject pattern)
	{
		if (pattern == null)
		{
			return;
		}
		float fallDistance = 100f;
		foreach (Transform probe in base.transform)
		{
			ray = new Ray(probe.position - Vector3.up * 0.25f, Vector3.up);
			if (Physics.Raycast(ray, out hit, 100f, defaultMask))
			{
				float distance = hit.point.y - probe.position.y;
				if (distance < fallDistance)
				{
					fallDistance = distance;
				}
			}
		}
		if (fallDistance < 0f)
		{
			fallDistance = 0f;
		}
		pattern.GetComponent<TSPattern>().Fall(fallDistance);
	}

	private void Update()
	{
		Debug.DrawRay(origin, Vector3.down * 50f, Color.red);
	}

	public void ResetRaycastPosition()
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			// Casts down from height 30 over each probe to find the top surface, then moves the
			// matching Raycast and Shadow children onto that point.
			origin = new Vector3(base.transform.GetChild(i).position.x, 30f, base.transform.GetChild(i).position.z);
			ray = new Ray(origin, Vector3.down);
			if (Physics.Raycast(ray, out hit, 50f, defaultMask))
			{
				TSGameManager.Instance.Raycast.GetChild(i).position = hit.point;
				TSGameManager.Instance.Shadow.GetChild(i).position = hit.point;
			}
		}
	}

	public void RePositionRaycast()
	{
		foreach (Transform item in base.transform)
		{
			item.localPosition = new Vector3(item.localPosition.x, 0f, item.localPosition.z);
		}
	}

	public void SetShadow()
	{
		TSGameManager.Instance.SetShadowState(isActive: false);
		float minDistance = 100f;
		shadowData = new List<ShadowData>();
		foreach (Transform item in TSGameManager.Instance.Shadow)
		{
			ray = new Ray(item.position, Vector3.up);
			ShadowData entry = default(ShadowData);
			// Shadows with no hit above them stay hidden, since SetShadowState turned them all off
			// first.
			if (Physics.Raycast(ray, out hit, 100f, defaultMask))
			{
				float distance = hit.point.y - ray.origin.y;
				if (distance < minDistance)
				{
					minDistance = distance;
				}
				entry.index = item.GetSiblingIndex();
				entry.distance = distance;
				shadowData.Add(entry);
			}
		}
		for (int i = 0; i < shadowData.Count; i++)
		{
			Transform child = TSGameManager.Instance.Shadow.GetChild(shadowData[i].index);
			child.gameObject.SetActive(value: true);
			child.position = TSGameManager.Instance.Raycast.GetChild(shadowData[i].index).position + Vector3.up * 0.9f;
			child.GetChild(0).localScale = Vector3.one * 2f;
			child.GetChild(0).localPosition = Vector3.zero;
			UpdateShadow(child.GetChild(0));
			// Distances are rounded before comparing, so 2.4 and 1.6 both count as 2 and both
			// columns are tagged Fit.
			if (Mathf.RoundToInt(shadowData[i].distance) == Mathf.RoundToInt(minDistance))
			{
				child.tag = "Fit";
			}
			else
			{
				child.tag = "Unfit";
			}
		}
		shadowData = null;
	}

	/// <summary>
	/// Grows the shadow until the line from the camera's second child to its top is clear of
	/// shadowMask objects other than Shadow-tagged ones. Each step adds 2 to the height and lifts
	/// it by a quarter of the growth, so height 4 sits at 0.5 and height 6 at 1.
	/// </summary>
	private void UpdateShadow(Transform shadow)
	{
		Vector3 position = Camera.main.transform.GetChild(1).position;
		Vector3 end = shadow.parent.position + Vector3.up * shadow.localScale.y * 0.5f;
		Debug.DrawLine(position, end);
		if (Physics.Linecast(position, end, out hit, shadowMask) && !(hit.collider.tag == "Shadow"))
		{
			shadow.localScale = new Vector3(shadow.localScale.x, shadow.localScale.y + 2f, shadow.localScale.z);
			shadow.localPosition = new Vector3(shadow.localPosition.x, (shadow.localScale.y - 2f) * 0.25f, shadow.localPosition.z);
			UpdateShadow(shadow);
		}
	}
}
