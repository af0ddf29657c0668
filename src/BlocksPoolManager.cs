/*
 * Keeps a growable pool of prefab instances in two arrays that share indexes: the GameObjects and
 * their Block components. Awake creates poolSize deactivated instances. GetFreeBlock hands out the
 * first inactive block, or else grows both arrays together.
 */
using UnityEngine;
using Extensions.Array;

public class BlocksPoolManager : MonoBehaviour {
    public static BlocksPoolManager blocksPoolManager;

    [SerializeField] protected GameObject prefab; // для пулла 

    [SerializeField] protected int poolSize;
    protected GameObject [] gameObjectsPool;
    protected Block [] blocksPool;

    void OnEnable () {
        blocksPoolManager = this;
    }

    protected virtual void Awake () {
        gameObjectsPool = new GameObject [poolSize];
        blocksPool = new Block [poolSize];

        for ( int i = 0; i < poolSize; i++ ) {
            gameObjectsPool [i] = Instantiate(prefab);
            blocksPool [i] = gameObjectsPool [i].GetComponent<Block>();
            blocksPool [i].SetBlockActive(false);
        }
    }

    public virtual Block GetFreeBlock () {
        // поиск свободного блока
        for ( int i = 0; i < blocksPool.Length; i++ ) {
            if ( !blocksPool [i].IsActive ) {
                return blocksPool [i]; // если нашли свободный 
            }
        }

        // Both arrays are extended in step so that an index means the same instance in each. This
        // newly created block is returned already active, while blocks found in the loop are
        // returned as they were.
        gameObjectsPool = gameObjectsPool.AddToArray<GameObject>(Instantiate(prefab));
        blocksPool = blocksPool.AddToArray<Block>(gameObjectsPool [gameObjectsPool.Length - 1].GetComponent<Block>());
        blocksPool [blocksPool.Length - 1].SetBlockActive(true);
        return blocksPool [blocksPool.Length - 1];
    }

    /// <summary>
    /// No bounds check is done here, so an index outside the pool throws IndexOutOfRangeException.
    /// </summary>
    public virtual Block GetBlockFromPool ( int index ) {
        return blocksPool [index];
    }

    public virtual GameObject GetGameObjectFromPool ( int index ) {
        return gameObjectsPool [index];
    }

}
