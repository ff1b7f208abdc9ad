/*
 * Configures one pooled floor as a fixed pattern from a JSON node. It turns off the floor's blink
 * and movement flags, then sets up each direct child by tag: PlatformParent gets tiles and their
 * colliders, WallParent gets walls or lasers, and SpikeParent gets spikes. All the work happens in
 * the constructor; the node is kept only for the helper methods it calls.
 */
using SimpleJSON;
using UnityEngine;

public class PlatformProperties
{
	private JSONNode properties;
	public PlatformProperties(JSONNode _properties, Transform platform)
	{
		properties = _properties;
		platform.GetComponent<NJFloorScript>().canBlink = false;
		platform.GetComponent<NJFloorScript>().canMoveTiles = false;
		platform.GetComponent<NJFloorScript>().canMoveSpikes = false;
		// Only direct children are checked, and each child is set up once for each tag it matches.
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
	/// Reads the "Platforms" string, one char per tile: a '1' shows that tile's sprite and any
	/// other char hides it. Each run of consecutive '1's gets one collider spanning the run, and
	/// leftover colliders are hidden. The floor needs one sprite child per char and one collider
	/// child per run.
	/// </summary>
	private void SetPlatformsAndColliders(Transform platformParent)
	{
		int startIndex = 0;
		int count;
		int colliderIndex = 0;
		float position;
		bool startValue = true;
	
		string tilePositions = (string)properties["Platforms"];
		var colliderParent = platformParent.Find("Colliders");
		var spriteParent = platformParent.Find("Sprites");

		for (int i = 0; i < tilePositions.Length; i++)
		{
			bool isValue = tilePositions[i] == '1';

			if (isValue)
			{
				if (startValue)
				{
					startIndex = i;
					startValue = false;
				}
				//Last Index
				if (i == tilePositions.Length - 1)
				{
					count = i - startIndex + 1;
					// position is the middle of the run in tile units. Tile 2 is centred at x 0
					// and tiles are 1.75 apart. For "11011" the run 3–4 closes here: count 2,
					// position 3.5, x 2.625, width 3.5.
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
				// A run closes at the first non-'1' after it. For "11011" the run 0–1 closes at
				// index 2 with count 2, position 0.5 and x -2.625.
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

		// Colliders past the last run are hidden, so a pattern with fewer runs than the previous
		// one leaves no stale colliders.
		for (int i = colliderIndex; i < colliderParent.childCount; i++)
		{
			colliderParent
				.GetChild(i)
					.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Hides all wall slots, then places one slot per "Walls" entry. The slot is picked by the sign
	/// of posX: negative uses child 0, positive child 2, and zero child 1, so two entries of the
	/// same sign reuse one slot and the later entry wins. The laser flag shows either the Laser or
	/// the Wall object, never both.
	/// </summary>
	private void SetWalls(Transform wallParent)
	{
		for (int i = 0; i < wallParent.childCount; i++)
		{
			wallParent
				.GetChild(i).gameObject.SetActive(false);
		}

		for (int i = 0; i < properties["Walls"].Count; i++)
		{
			int wallIndex;

			float x = (float)properties["Walls"][i]["posX"];
			if (x < 0) wallIndex = 0;
			else if (x > 0) wallIndex = 2;
			else wallIndex = 1;

			wallParent
				.GetChild(wallIndex)
					.localPosition = new Vector3((float)properties["Walls"][i]["posX"], 0, 0);

			wallParent
				.GetChild(wallIndex)
					.Find("Wall")
						.gameObject.SetActive(!properties["Walls"][i]["laser"].AsBool);


			wallParent
				.GetChild(wallIndex)
					.Find("Laser")
						.gameObject.SetActive(properties["Walls"][i]["laser"].AsBool);

			wallParent
				.GetChild(wallIndex).gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Spike children are filled in order from the "Spikes" array with posX, posY and a rotation
	/// about Z in degrees. Children past the end of the array are hidden, and entries past the
	/// child count are ignored.
	/// </summary>
	private void SetSpikes(Transform spikeParent)
	{
		for (int i = 0; i < spikeParent.childCount; i++)
		{
			if (i < properties["Spikes"].Count)
			{
				spikeParent
					.GetChild(i)
						.localPosition = new Vector3((float)properties["Spikes"][i]["posX"], (float)properties["Spikes"][i]["posY"], 0);
				spikeParent
					.GetChild(i)
						.localEulerAngles = new Vector3(0, 0, (float)properties["Spikes"][i]["rot"]);
				spikeParent
					.GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				spikeParent
					.GetChild(i).gameObject.SetActive(false);
			}

		}
	}
}
