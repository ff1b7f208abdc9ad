/*
 * Keeps a pool of floor objects under platform and uses them as a ring. A floor is configured from
 * a JSON pattern and then moved to the other end of the child list, so the eight floors set up at
 * start move along without new instances. Start builds the spawners and the first floors, and
 * SpawnPlatform and ReSpawnPlatform recycle one floor per call. Each floor is laid out by a
 * PlatformProperties or RotatingPlatformProperties constructor; the shared floorData is then
 * filled and NJFloorScript.SetData is called on that floor. The manager also runs the glow and dip
 * effects for touched tiles, and clears spikes and lasers when a shield breaks.
 */
using SimpleJSON;
using UnityEngine;

public class NJPlatformManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; if more than one manager exists, the last one to wake is kept.
	/// </summary>
	public static NJPlatformManager Instance;

	public Sprite side_normal;
	public Sprite side_glow;
	public Sprite mid_nomral;
	public Sprite mid_glow;

	public Sprite platform_normal;
	public Sprite platform_glow;
	/// <summary>
	/// The tile renderer that PlatformEffect last lit, kept so the next call can set it back to
	/// normal.
	/// </summary>
	SpriteRenderer previousPlatform;


	public Transform platform;
	public FloorData floorData;

	public GameObject Spike_FX;

	public GameObject PlatformPrefab;

	public TextAsset PlatformJSON;
	public TextAsset patternJSON;
	public TextAsset rotatingPlatormJSON;
	public TextAsset powerUpPos;
	public TextAsset failSafeJSON;
	/// <summary>
	/// Parsed from failSafeJSON in Start, so it is null before Start runs.
	/// </summary>
	public JSONNode failSafeNode;

	PowerUpSpawner powerUpSpawner;
	RotatingPlatformSpawner rotatingPlatformSpawner;
	public PlatformSpawner platformSpawner;

	private void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		failSafeNode = JSON.Parse(failSafeJSON.text);
			
		powerUpSpawner = new PowerUpSpawner();
		platformSpawner = new PlatformSpawner(PlatformJSON, patternJSON);
		rotatingPlatformSpawner = new RotatingPlatformSpawner(rotatingPlatormJSON);
		// Must run before SetInitialPlatforms, which reads platformSpawner.keys.
		platformSpawner.AddRotatingPlatforms(rotatingPlatformSpawner.positions);

		SetInitialPlatforms();
	}
	private void SetInitialPlatforms()
	{
		// Floors -3 to 4 give eight floors, the same window ReSpawnPlatform keeps (floor-3 to
		// floor+4). Floors at or below 0 use the "100" start pattern, so keys is read only from
		// index 1.
		for (int i = -3; i < 5; i++)
		{
			string key = (i <= 0) ? "100" : platformSpawner.keys[i];

			// SetPattern configures child 0 and moves it last, so the floor just set up is the
			// last child read below.
			SetPattern(key);

			// Floors are 4 units apart, for example floor 2 sits at 8. floorData is filled before
			// SetData is called on the floor.
			floorData.position = i * 4;
			floorData.spawnShield = powerUpSpawner.canPlaceShield(i);
			floorData.spawnBooster = powerUpSpawner.canPlaceBooster(i);

			platform.GetChild(platform.childCount - 1).GetComponent<NJFloorScript>().SetData(key);
		}
	}
	public void SideEffect(SpriteRenderer renderer)
	{
		// The cast truncates toward zero, so any x strictly between -1 and 1 (for example 0.9 or
		// -0.9) counts as the middle tile.
		if ((int)renderer.transform.position.x == 0)
		{
			renderer.sprite = mid_glow;
			// Puts the normal sprite back after 0.1 s.
			LeanTween.delayedCall(0.1f, ()=> {
				renderer.sprite = mid_nomral;
			});
		}
		else
		{
			renderer.sprite = side_glow;
			LeanTween.delayedCall(0.1f, () => {
				renderer.sprite = side_normal;
			});
		}
	}
	public void PlatformEffect(SpriteRenderer renderer)
	{
		// Only one tile glows at a time: the last one is set back before the new one lights up. A
		// null renderer only clears the old glow.
		if (previousPlatform != null)
		{
			previousPlatform.sprite = platform_normal;
		}

		if (renderer != null)
		{
			renderer.sprite = platform_glow;
			previousPlatform = renderer;

			// Dips the tile 0.05 down over 0.2 s, then moves it to local y 0 over 0.2 s, so it
			// always ends at y 0.
			LTSeq move = LeanTween.sequence();
			move.append(LeanTween.moveLocalY(renderer.gameObject, -0.05f, 0.2f));
			move.append(LeanTween.moveLocalY(renderer.gameObject, 0f, 0.2f));
		}
	}

	/// <summary>
	/// Configures the first child for the pattern and moves it to the end. The constructors do all
	/// their work on the transform, so the object p is not kept.
	/// </summary>
	private void SetPattern(string key)
	{
		if (key.Contains("Rotating"))
		{
			RotatingPlatformProperties p = new RotatingPlatformProperties(rotatingPlatformSpawner.GetRotatingPlatform(key), platform.GetChild(0));
		}
		else
		{
			PlatformProperties p = new PlatformProperties(platformSpawner.patternJSONNode[key], platform.GetChild(0));
		}
		// Moving the configured child last turns the oldest pooled floor into the newest.
		platform.GetChild(0).SetSiblingIndex(platform.childCount - 1);
	}

	/// <summary>
	/// Recycles one floor at the far end of the window. Going up, the first child becomes the last;
	/// going down, the last child becomes the first. For example, from floor 10 going up it sets up
	/// floor 14 at position 56, and going down floor 7 at 28.
	/// </summary>
	public void ReSpawnPlatform(int floor, bool isIncreasing)
	{
		int indexToShift = isIncreasing ? 0 : platform.childCount - 1;
		int newSiblingIndex = isIncreasing ? platform.childCount - 1 : 0;

		// Going up loads floor+4, matching the four floors above the player; going down loads
		// floor-3. Floors at or below 0 get the "100" start pattern, as in SetInitialPlatforms.
		int i = isIncreasing ? floor + 4 : floor - 3;
		string key = (i <= 0) ? "100" : platformSpawner.keys[i];

		floor += isIncreasing ? 4 : -3;

		floorData.position = floor * 4;
		// Recycled floors never get power-ups, unlike floors set up by SpawnPlatform.
		floorData.spawnShield = false;
		floorData.spawnBooster = false;

		if (key.Contains("Rotating"))
		{
			RotatingPlatformProperties p = new RotatingPlatformProperties(rotatingPlatformSpawner.GetRotatingPlatform(key), platform.GetChild(indexToShift));
		}
		else
		{
			PlatformProperties p = new PlatformProperties(platformSpawner.patternJSONNode[key], platform.GetChild(indexToShift));
		}
		platform.GetChild(indexToShift).SetSiblingIndex(newSiblingIndex);
		// After the move the recycled floor sits at newSiblingIndex, so this reaches the same
		// object.
		platform.GetChild(newSiblingIndex).GetComponent<NJFloorScript>().SetData(key);
	}
	/// <summary>
	/// Works upward only: it sets up floor+4 with the power-up checks. For example, floor 3 builds
	/// floor 7 at position 28.
	/// </summary>
	public void SpawnPlatform(int floor)
	{
		string key = platformSpawner.keys[floor + 4];
		SetPattern(key);

		floorData.position = (floor + 4) * 4;
		floorData.spawnShield = powerUpSpawner.canPlaceShield(floor + 4);
		floorData.spawnBooster = powerUpSpawner.canPlaceBooster(floor + 4);

		platform.GetChild(platform.childCount - 1).GetComponent<NJFloorScript>().SetData(key);

		// Cleared after SetData so the flags are not left set in the shared floorData.
		floorData.spawnShield = false;
		floorData.spawnBooster = false;
	}
	/// <summary>
	/// Clears hazards on floor and floor+1, finding each floor child by a name equal to its floor
	/// number. Every spike is hidden, and active ones leave an effect. Every active laser is turned
	/// back into a solid wall.
	/// </summary>
	public void BreakShield(int floor)
	{
		for (int i = 0; i < 2; i++)
		{
			int index = platform.Find((floor + i).ToString()).GetSiblingIndex();

			Transform currentFloor = platform.GetChild(index);

			Transform spikeParent = currentFloor.Find("SpikeParent");
			Transform wallParent = currentFloor.Find("WallParent");

			for (int j = 0; j < spikeParent.childCount; j++)
			{
				if (spikeParent.GetChild(j).gameObject.activeSelf)
				{
					// Each effect clone is destroyed after 3 s. clone1 is a new local in each
					// iteration, so each callback destroys its own clone.
					var clone1 = Instantiate(Spike_FX, spikeParent.GetChild(j).position, Spike_FX.transform.rotation);
					LeanTween.delayedCall(3f, () =>
					{
						Destroy(clone1);
					});
				}
				spikeParent.GetChild(j).gameObject.SetActive(false);
			}

			for (int j = 0; j < wallParent.childCount; j++)
			{
				if (wallParent.GetChild(j).gameObject.activeSelf)
				{
					var wall = wallParent.GetChild(j).Find("Wall");
					var laser = wallParent.GetChild(j).Find("Laser");

					// An active laser gets two effects, 2 units above and 2 below it, before it is
					// swapped for the wall.
					if(laser.gameObject.activeSelf)
					{
						var clone1 = Instantiate(Spike_FX, laser.position + Vector3.up * 2, Spike_FX.transform.rotation);
						LeanTween.delayedCall(3f, () =>
						{
							Destroy(clone1);
						});

						var clone2 = Instantiate(Spike_FX, laser.position + Vector3.down * 2, Spike_FX.transform.rotation);
						LeanTween.delayedCall(3f, () =>
						{
							Destroy(clone2);
						});
					}
					

					wall.gameObject.SetActive(true);
					laser.gameObject.SetActive(false);
				}
			}


		}
	}
}
