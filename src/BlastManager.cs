/*
 * Pre-instantiates a fixed pool of Blast effects per prefab type and replays them round-robin at
 * requested positions, so no objects are created during play.
 */
using System;
using UnityEngine;

public class BlastManager : MonoBehaviour
{
	public GameObject[] _BlastPrefabs;
	
	private int miBlastTypes;

	public int _BufferSizeEach = 4;

	private GameObject[] mBlastObjectArray = new GameObject[0] { };

	private Blast[] mBlastArray = new Blast[0] { };

	private Vector3 mSpawnPoint = new Vector3(100, 0, 0);

	private int[] mBlastArrayIndices = new int[0]{};

	private int miTotalBufferSize = 4;
	
	void Awake()
	{
		if(_BufferSizeEach <= 1)
		{
			_BufferSizeEach = 1;
		}
		
		miBlastTypes = _BlastPrefabs.Length;
		
		mBlastArrayIndices = new int[miBlastTypes];

		for (int index = 0; index < mBlastArrayIndices.Length ; index++)
		{
			mBlastArrayIndices[index] = 0;
		}
		
		
		// The pool is laid out in blocks per type: 3 prefabs with 4 each give 12 objects, and type
		// 1 owns indices 4..7.
		miTotalBufferSize = miBlastTypes * _BufferSizeEach;
		
		mBlastObjectArray = new GameObject[miTotalBufferSize];

		mBlastArray = new Blast[miTotalBufferSize];
		
		
		int lTypeIndex = 0;

		for (int i = 0; i < miTotalBufferSize; i++)
		{
			lTypeIndex = i / _BufferSizeEach;
			mBlastObjectArray[i] = Instantiate(_BlastPrefabs[lTypeIndex], mSpawnPoint, _BlastPrefabs[lTypeIndex].transform.rotation);
			mBlastArray[i] = mBlastObjectArray[i].GetComponent<Blast>();
		}
	
	}
	
	public void CreateBlastTypeAtPosition(int pType , Vector3 pPosition)
	{
		// Types at or above the prefab count wrap by modulo.
		if(pType >= miBlastTypes)
		{
			pType = pType % miBlastTypes;
		}
		
		// Block start plus that type's rolling counter; the counter wraps at _BufferSizeEach, so
		// the fifth blast of a 4-slot type restarts the oldest one.
		int lArrayIndex = pType * _BufferSizeEach + mBlastArrayIndices[pType] ;
		
		mBlastArrayIndices[pType]++;
		
		mBlastArrayIndices[pType] = mBlastArrayIndices[pType] % _BufferSizeEach;
		
		mBlastObjectArray[lArrayIndex].transform.position = pPosition;
		
		mBlastArray[lArrayIndex].BeginAnimation();
	}
	
	public void CreateBlastAtPosition(Vector3 pPosition)
	{
		// The int overload excludes the upper bound, giving 0..miBlastTypes; the top value wraps
		// to type 0 in CreateBlastTypeAtPosition.
		int lType = UnityEngine.Random.Range(0,miBlastTypes+1);
		
		CreateBlastTypeAtPosition(lType , pPosition);
	}

}
