/*
 * Instantiates poolSize copies of prefab in Awake and returns them by array index, so valid
 * indices run from 0 to poolSize − 1. Awake also creates an empty object named after the prefab
 * with _Pool appended.
 */
using UnityEngine;


public class PoolManager : MonoBehaviour
{
	[SerializeField]
	protected GameObject prefab;
	[SerializeField]
	protected int poolSize;
	
	protected GameObject[] gameObjectsPool;
	
	protected Transform poolParent;
	
	protected virtual void Awake()
	{
		poolParent = new GameObject(prefab.name + "_Pool").transform;
		gameObjectsPool = new GameObject[poolSize];
		for (int i = 0; i < poolSize; i++)
			gameObjectsPool[i] = Object.Instantiate(prefab) as GameObject;
	}
	
	public virtual GameObject GetObjectFromPool(int index)
	{
		return gameObjectsPool[index];
	}
}
