/*
 * Configures one pooled floor as a rotating-platform pattern from a JSON node, doing all its work
 * in the constructor as PlatformProperties does. The floor's blink, tile-movement and
 * spike-movement flags come from the node, and each is true only when its value is 1. Tiles and
 * colliders follow the TilePos string, spikes follow the SpikePos string on the same tile grid,
 * and walls are fixed.
 */
using SimpleJSON;
using UnityEngine;

public class RotatingPlatformProperties
{
	private JSONNode properties;
	public RotatingPlatformProperties(JSONNode _properties, Transform platform)
	{
		properties = _properties;
		platform.GetComponent<NJFloorScript>().canBlink = properties["Blink"].AsInt == 1;
		platform.GetComponent<NJFloorScript>().canMoveTiles = properties["TileVelocity"].AsInt == 1;
		platform.GetComponent<NJFloorScript>().canMoveSpikes = properties["SpikeVelocity"].AsInt == 1;
		for (int i = 0; i < platform.childCount; i++)
		{
			if (platform.GetChild(i).tag == "PlatformParent")
			{
				SetPlatformsAndColliders(platform.GetChild(i));
			}
			if (platform.GetChild(i).tag == "WallParent")
			{
				SetWalls(platform.GetChild(i));
			}
			if (platform.GetChild(i).tag == "SpikeParent")
			{
				SetSpikes(platform.GetChild(i));
			}
		}
	}
	/// <summary>
	/// Uses the same run-to-collider layout as PlatformProperties, read from "TilePos": each run of
	/// '1's becomes one collider centred on the run at (position - 2) * 1.75. For example, "00111"
	/// gives count 3, position 3, x 1.75 and width 5.25.
	/// </summary>
	private void SetPlatformsAndColliders(Transform platformParent)
	{
		int startIndex = 0;
		int count;
		int colliderIndex = 0;
		int platformsToSpawn = 0;
		float position;
		bool startValue = true;

		string tilePositions = (string)properties["TilePos"];
		var colliderParent = platformParent.Find("Colliders");
		var spriteParent = platformParent.Find("Sprites");

		for (int i = 0; i < tilePositions.Length; i++)
		{
			bool isValue = tilePositions[i] == '1';

			if (isValue)
			{
				platformsToSpawn++;

				if (startValue)
				{
					startIndex = i;
					startValue = false;
				}
				//Last Index
				if (i == tilePositions.Length - 1)
				{
					count = i - startIndex + 1;
					position = startIndex + (count - 1) * 0.5f;

					colliderParent
						.GetChild(colliderIndex)
							.localPosition = new Vector3((position - 2) * 1.75f, 0, 0);
					colliderParent
						.GetChild(colliderIndex)
							.GetComponent<BoxCollider2D>().size = new Vector2(count * 1.75f, 0.15f);
					colliderParent
						.GetChild(colliderIndex).gameObject.SetActive(true);
					colliderIndex++;
				}
			}
			else
			{
				if (!startValue)
				{
					count = i - startIndex;
					position = startIndex + (count - 1) * 0.5f;

					colliderParent
						.GetChild(colliderIndex)
							.localPosition = new Vector3((position - 2) * 1.75f, 0, 0);
					colliderParent
						.GetChild(colliderIndex)
							.GetComponent<BoxCollider2D>().size = new Vector2(count * 1.75f, 0.15f);
					colliderParent
						.GetChild(colliderIndex).gameObject.SetActive(true);
					colliderIndex++;

					startValue = true;
				}
			}
			spriteParent
				.GetChild(i)
					.gameObject.SetActive(isValue);
		}
		// Hides colliders this pattern does not use, which may still be on from an earlier
		// pattern.
		for (int i = colliderIndex; i < colliderParent.childCount; i++)
		{
			colliderParent
				.GetChild(i)
					.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Ignores the node: both side slots show a solid wall with the laser off, and the middle slot
	/// is hidden. The side slots' own active state and positions are not changed here.
	/// </summary>
	private void SetWalls(Transform wallParent)
	{
		wallParent.GetChild(0).Find("Wall").gameObject.SetActive(true);
		wallParent.GetChild(0).Find("Laser").gameObject.SetActive(false);

		wallParent.GetChild(2).Find("Wall").gameObject.SetActive(true);
		wallParent.GetChild(2).Find("Laser").gameObject.SetActive(false);

		wallParent.GetChild(1).gameObject.SetActive(false);
	}
	/// <summary>
	/// Each '1' in "SpikePos" places the matching spike child upright at y 0.44 over tile i, using
	/// the same (i - 2) * 1.75 x as the tiles; for example, index 4 is at x 3.5. Other chars, and
	/// children past the end of the string, hide the spike.
	/// </summary>
	private void SetSpikes(Transform spikeParent)
	{
		int count = 0;
		string spikePos = (string)properties["SpikePos"];
		for (int i = 0; i < spikeParent.childCount; i++)
		{
			if (i < spikePos.Length)
			{
				if (spikePos[i] == '1')
				{
					count++;
					float position = (i - 2) * 1.75f;
					spikeParent
						.GetChild(i)
							.localPosition = new Vector3(position, 0.44f, 0);
					spikeParent
						.GetChild(i)
							.localEulerAngles = Vector3.zero;
					spikeParent
						.GetChild(i).gameObject.SetActive(true);
				}
				else
				{
					spikeParent
						.GetChild(i).gameObject.SetActive(false);
				}
			}
			else
			{
				spikeParent
					.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
}
