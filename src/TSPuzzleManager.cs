/*
 * Runs the falling-piece loop on a three-by-three column of layers: it spawns a pattern, drops it,
 * records settled cubes in the _blocks grid and clears full layers. Control goes from Spawn to
 * AddBlock after the delay. An outside PatternPlaced call leads to SetBlock, which either ends the
 * game or runs CheckForBlast. CheckForBlast either spawns the next piece or starts fallTween,
 * which waits for the stack to settle and calls CheckForBlast again, so a chain of clears loops
 * until no full layer remains. The grid, currentHeight and the falling speeds are shared by all of
 * these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TSPuzzleManager : MonoBehaviour
{
	public static TSPuzzleManager Instance;

	/// <summary>
	/// Indexed as [layer, x, z] and rebuilt from cube positions by UpdateBlocks, so it only
	/// reflects the board as of the last rebuild.
	/// </summary>
	public GameObject[,,] _blocks;

	public int patternCount;

	public float spawnHeight;

	public float startFallSpeed;

	public float dropSpeed;

	public float maxFallSpeed;

	public float currentFallingSpeed;

	public float currentSpawnHeight;

	/// <summary>
	/// Highest occupied layer index from the last UpdateBlocks; reaching height ends the game in
	/// SetBlock.
	/// </summary>
	public float currentHeight;

	public float delay;

	public int height;

	private int singleBlastCount;

	private float fallingSpeed;

	public bool isRotating;

	[HideInInspector]
	public GameObject previousPattern;

	[HideInInspector]
	public GameObject currentPattern;

	public Transform spawn;

	public Color[] palette;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		InitData();
	}

	/// <summary>
	/// Must run before any spawn, because it allocates _blocks with height layers; calling it again
	/// drops the old grid.
	/// </summary>
	public void InitData()
	{
		_blocks = new GameObject[height, 3, 3];
		TSHelper.Init();
		patternCount = 0;
		currentHeight = 0f;
		fallingSpeed = startFallSpeed;
		currentFallingSpeed = fallingSpeed;
		currentSpawnHeight = spawnHeight;
		TSUIManager.Instance.UpdateScore();
	}

	private void UpdateBlocks()
	{
		ResetBlocks();
		Transform patterns = TSGameManager.Instance.Patterns;
		currentHeight = 0f;
		for (int i = 0; i < patterns.childCount; i++)
		{
			List<Transform> cubes = patterns.GetChild(i).GetComponent<TSPattern>()._cubes;
			foreach (Transform cube in cubes)
			{
				Vector3 position = cube.position;
				position = new Vector3(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.y), Mathf.RoundToInt(position.z));
				// Cubes sit on even world coordinates, so x or z of -2, 0 or 2 maps to index 0, 1
				// or 2, and y of 1, 3 or 5 maps to layer 0, 1 or 2; a cube at (2, 5, -2) lands in
				// _blocks[2, 2, 0].
				int xIndex = (int)(position.x * 0.5f) + 1;
				int zIndex = (int)(position.z * 0.5f) + 1;
				int layer = (int)((position.y - 1f) * 0.5f);
				// A cube above the top layer is not stored, but it still raises currentHeight so
				// that SetBlock can detect the overflow.
				if (layer < height)
				{
					_blocks[layer, xIndex, zIndex] = cube.gameObject;
				}
				if (layer > currentHeight)
				{
					currentHeight = layer;
				}
			}
		}
		Camera.main.GetComponent<TSCameraScript>().ResetCamera();
	}

	private void ResetBlocks()
	{
		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				for (int k = 0; k < 3; k++)
				{
					_blocks[i, j, k] = null;
				}
			}
		}
	}

	public void Spawn()
	{
		// A new spawn ends any chain of clears, so the next clear scores at the base multiplier
		// again.
		TSGameManager.Instance.multiplier = 1;
		StartCoroutine(SpawnBlock());
	}

	private IEnumerator SpawnBlock()
	{
		yield return new WaitForSeconds(delay);
		TSHelper.piecesSpawned++;
		StartCoroutine(AddBlock());
	}

	private IEnumerator AddBlock()
	{
		TSInputManager.Instance.canInput = false;
		while (isRotating)
		{
			yield return new WaitForEndOfFrame();
		}
		TSInputManager.Instance.canInput = true;
		currentPattern = UnityEngine.Object.Instantiate(TSSpawnManager.Instance.GetPattern());
		currentPattern.transform.position = Vector3.up * currentSpawnHeight;
		// GetPattern only peeks at the position type, while GetPosType advances the spawn counter;
		// DiscardPattern rolls the counter back, so each retry asks for the same type until a
		// pattern accepts it.
		while (!currentPattern.GetComponent<TSPattern>().SetPosition(TSSpawnManager.Instance.GetPosType()))
		{
			TSSpawnManager.Instance.DiscardPattern(currentPattern);
			UnityEngine.Object.Destroy(currentPattern);
			currentPattern = UnityEngine.Object.Instantiate(TSSpawnManager.Instance.GetPattern());
			currentPattern.transform.position = Vector3.up * currentSpawnHeight;
		}
		currentPattern.transform.parent = spawn;
		currentPattern.GetComponent<TSPattern>().UpdateSpawnPos();
		Color color = palette[UnityEngine.Random.Range(0, palette.Length)];
		List<Transform> cubes = currentPattern.GetComponent<TSPattern>()._cubes;
		foreach (Transform cube in cubes)
		{
			cube.GetComponent<Renderer>().material.color = color;
		}
		yield return new WaitForEndOfFrame();
		TSRaycastManager.Instance.SetShadow();
		TSRaycastManager.Instance.SetFallPosition(currentPattern);
	}

	public void Rotate(float value)
	{
		if (!(currentPattern == null))
		{
			isRotating = true;
			TSGameManager.Instance.SetShadowState(isActive: false);
			// Captured so the completion callback updates the pattern that was falling when the
			// turn began, even if currentPattern changes during the 0.2 seconds.
			GameObject rotatingPattern = currentPattern;
			LeanTween.rotateY(TSGameManager.Instance.Plane.gameObject, TSGameManager.Instance.Plane.eulerAngles.y + value, 0.2f).setEase(LeanTweenType.easeInOutSine).setOnComplete((Action)delegate
			{
				isRotating = false;
				TSRaycastManager.Instance.SetShadow();
				TSRaycastManager.Instance.SetFallPosition(rotatingPattern);
			});
		}
	}

	public void HardDrop()
	{
		if (!(currentPattern == null))
		{
			currentFallingSpeed = dropSpeed;
			TSRaycastManager.Instance.SetFallPosition(currentPattern);
		}
		else
		{
			TSInputManager.Instance.isFalling = false;
		}
	}

	public void PatternPlaced()
	{
		TSSoundManager.Instance.PlaySFX(SFX.drop);
		currentFallingSpeed = fallingSpeed;
		TSInputManager.Instance.isFalling = false;
		TSGameManager.Instance.DropBurst();
		TSGameManager.Instance.AddScore(currentPattern.GetComponent<TSPattern>().value);
		TSRaycastManager.Instance.ResetRaycastPosition();
		patternCount++;
		// Each placed piece makes the next one 0.1 faster, up to the cap: with startFallSpeed 1
		// and maxFallSpeed 3, the cap is reached after 20 pieces.
		fallingSpeed += 0.1f;
		fallingSpeed = Mathf.Clamp(fallingSpeed, startFallSpeed, maxFallSpeed);
		// Uses currentHeight from the previous UpdateBlocks, because SetBlock recounts the grid
		// only after this line.
		currentSpawnHeight = spawnHeight + currentHeight;
		TSSpawnManager.Instance.UpdateSpawnData();
		SetBlock();
	}

	public void SetBlock()
	{
		TSGameManager.Instance.SetShadowState(isActive: false);
		UpdateBlocks();
		TSGameManager.Instance.InitJoints(currentPattern.transform);
		// currentHeight is a layer index, so this fires once a cube sits at layer height, one past
		// the top stored row.
		if (currentHeight >= height)
		{
			TSUIManager.Instance.GameOver(Session.DALVORIXGameEndReason.OUT_OF_LIVES, "MAXIMUM HEIGHT CROSSED");
			TSSoundManager.Instance.PlaySFX(SFX.gameover);
		}
		// GameOver sets isGameOver, so after a height loss no warning or blast check runs and no
		// further piece spawns.
		if (!TSHelper.isGameOver)
		{
			StartCoroutine(CheckWarning());
			CheckForBlast();
		}
	}

	private IEnumerator CheckWarning()
	{
		yield return null;
		TSGameManager.Instance.SetWarningState(isActive: false);
		// Only the top three layers show warnings; with height 10 these are layers 7, 8 and 9,
		// tinted at alpha 0.25, 0.5 and 1 going up.
		for (int l = height - 3; l < height; l++)
		{
			if (isFloorEmpty(l))
			{
				continue;
			}
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					if (!(_blocks[l, i, j] == null))
					{
						GameObject warning = null;
						// GetWarning returns null while the board turns the block off its column; it
						// is retried once per frame until the block is over its warning again.
						while (warning == null)
						{
							warning = TSGameManager.Instance.GetWarning(_blocks[l, i, j].transform.position);
							if (warning != null) warning.SetActive(value: true);
							yield return new WaitForEndOfFrame();
						}
						if (l == height - 1)
						{
							warning.GetComponent<Renderer>().material.color = new Color(1f, 0f, 0f, 1f);
						}
						else if (l == height - 2)
						{
							warning.GetComponent<Renderer>().material.color = new Color(1f, 0f, 0f, 0.5f);
						}
						else if (l == height - 3)
						{
							warning.GetComponent<Renderer>().material.color = new Color(1f, 0f, 0f, 0.25f);
						}
					}
				}
			}
		}
	}

	private void CheckForBlast()
	{
		bool blasted = false;
		// Each pass clears only the lowest full layer; any other full layer is found when
		// fallTween calls back here after the stack settles.
		for (int i = 0; i < height; i++)
		{
			if (isFloorFilled(i))
			{
				TSHelper.isBlasting = true;
				DestroyBlocks(i);
				TSSoundManager.Instance.PlaySFX(SFX.blast);
				blasted = true;
				StartCoroutine(fallTween());
				break;
			}
		}
		if (!blasted)
		{
			TSHelper.isBlasting = false;
			Spawn();
		}
	}

	private void DestroyBlocks(int index)
	{
		Transform blast = TSGameManager.Instance.Blast;
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				// The Blast object holds nine effect children in row-major order, so cell (1, 2)
				// uses child 5; both of its particle systems take the cube's color at full alpha.
				Transform child = blast.GetChild(i * 3 + j);
				Color color = _blocks[index, i, j].GetComponent<Renderer>().material.color;
				color.a = 1f;
				child.position = _blocks[index, i, j].transform.position;
				ParticleSystem.MainModule mainModule = child.GetChild(0).GetComponent<ParticleSystem>().main;
				mainModule.startColor = color;
				ParticleSystem.MainModule main = child.GetChild(1).GetComponent<ParticleSystem>().main;
				main.startColor = color;
				child.GetChild(0).GetComponent<ParticleSystem>().Play();
				child.GetChild(1).GetComponent<ParticleSystem>().Play();
				// Destroy takes effect at the end of the frame, so the cube can still be detached
				// from its pattern on the next line.
				UnityEngine.Object.Destroy(_blocks[index, i, j]);
				_blocks[index, i, j].GetComponentInParent<TSPattern>().RemoveCube(_blocks[index, i, j].transform);
			}
		}
		// Lowered at once for the camera reset; UpdateBlocks recomputes the exact value after the
		// stack settles.
		currentHeight -= 1f;
		Camera.main.GetComponent<TSCameraScript>().ResetCamera();
		TSHelper.blastCount++;
	}

	private bool isFloorFilled(int index)
	{
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				if (_blocks[index, i, j] == null)
				{
					return false;
				}
			}
		}
		return true;
	}

	private bool isFloorEmpty(int index)
	{
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				if (_blocks[index, i, j] != null)
				{
					return false;
				}
			}
		}
		return true;
	}

	private IEnumerator fallTween()
	{
		if (TSGameManager.Instance.multiplier > 1)
		{
			TSUIManager.Instance.ShowMultiplier();
		}
		// A cleared layer is nine cubes worth one point each, times the chain multiplier: the
		// first clear after a spawn gives 9, the second in the same chain 18, the third 27.
		TSGameManager.Instance.AddScore(9 * TSGameManager.Instance.multiplier);
		TSUIManager.Instance.ShowBlastScore();
		if (TSHelper.maxMultiplier < TSGameManager.Instance.multiplier)
		{
			TSHelper.maxMultiplier = TSGameManager.Instance.multiplier;
		}
		TSGameManager.Instance.multiplier++;
		yield return new WaitForEndOfFrame();
		TSGameManager.Instance.RemoveEmptyPatterns();
		TSGameManager.Instance.UpdateJoints();
		TSGameManager.Instance.SetPatternVelocity();
		// The short wait lets the loosened patterns pick up speed, so isInMotion does not see a
		// still board before they start falling.
		yield return new WaitForSeconds(0.1f);
		while (isInMotion())
		{
			yield return new WaitForEndOfFrame();
		}
		UpdateBlocks();
		StartCoroutine(CheckWarning());
		TSGameManager.Instance.RemoveEmptyPatterns();
		TSRaycastManager.Instance.ResetRaycastPosition();
		// After this pause, CheckForBlast either clears the next full layer or spawns a new piece.
		yield return new WaitForSeconds(0.25f);
		CheckForBlast();
	}

	/// <summary>
	/// Reports motion while the board turns or while any rigidbody falls faster than 0.02 units per
	/// second. Patterns whose bodies are all still get their velocity reset, but the scan stops at
	/// the first falling body.
	/// </summary>
	private bool isInMotion()
	{
		if (isRotating)
		{
			return true;
		}
		int i = 0;
		foreach (Transform pattern in TSGameManager.Instance.Patterns)
		{
			Transform rigidbodies = pattern.GetComponent<TSPattern>().rigidbodies;
			for (i = 0; i < rigidbodies.childCount; i++)
			{
				Transform child = rigidbodies.GetChild(i);
				if (child.GetComponent<Rigidbody>().velocity.y < -0.02f)
				{
					return true;
				}
			}
			pattern.GetComponent<TSPattern>().ResetVelocity();
		}
		return false;
	}
}
