/*
 * Builds a chain of pooled blocks in which each new block is attached to the newest one, and keeps
 * only a short window of recent blocks active. Awake builds one pool per BlockType and then seeds
 * the window with the start block, or with a block taken from the first type. Every spawn path (by
 * id, name, type or at random) ends in GetAndAttachBlockByID. That method takes a free block from
 * the chosen pool, attaches it, shifts the window, deactivates the block that reaches the last
 * slot and raises onBlockSpawn. The static blocksController points at this component only while it
 * is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlocksController : MonoBehaviour {
    public delegate void UAction ();

    public static BlocksController blocksController;
    /// <summary>
    /// Starts as an empty handler so it can be raised without a null check; it receives the
    /// previous newest block (or null) and the new block.
    /// </summary>
    public static UAction<Block, Block> onBlockSpawn = (a, b) => { };

    [SerializeField] BlockType[] blocksTypes;

    /// <summary>
    /// Set to -1 until the first spawn; random spawning rejects this id so the same type never
    /// comes twice in a row that way.
    /// </summary>
    private int lastBlockTypeId = -1;
    /// <summary>
    /// Window of recent blocks: index 0 is the newest, and older blocks move toward the last index
    /// with each spawn.
    /// </summary>
    Block [] lastBlocks;
    /// <summary>
    /// Sets the window length, which must be at least 1 because Awake writes index 0.
    /// </summary>
    [SerializeField] int blocksCutoutCount = 5;

    Block playerBlock;
    [SerializeField] Block startBlock;
    [SerializeField] int maxRandomIterCount = 100;

    /// <summary>
    /// Counts only blocks spawned through GetAndAttachBlockByID, so the seeded first block is not
    /// included.
    /// </summary>
    int blocksCount = 0;

    public BlockType[] AllBlocksTypes { get { return blocksTypes; } }
    /// <summary>
    /// Returns the last slot of the window, not the newest block; once the window has filled, this
    /// slot holds the block that was just deactivated.
    /// </summary>
    public Block lastBlock { get { return lastBlocks [lastBlocks.Length - 1]; } }
    public Block StartBlock { get { return startBlock; } }
    public int BlocksCount { get { return blocksCount; } }

    public Block PlayerBlock { get { return playerBlock; } set { playerBlock = value; } }

    void OnEnable () {
        blocksController = this;
    }

    void OnDisable () {
        blocksController = null;
    }

    /// <summary>
    /// Pools must exist before the window is seeded, because the fallback branch draws from the
    /// first type's pool; playerBlock is set only when a start block is assigned.
    /// </summary>
    void Awake () {
        foreach ( var elem in blocksTypes ) {
            elem.MakeAPool();
        }

        // A count of 0 gives an empty array, and the write to index 0 then throws.
        lastBlocks = new Block [blocksCutoutCount];

        if ( startBlock != null ) {
            lastBlocks [0] = startBlock;
            playerBlock = startBlock;
        }
        else {
            lastBlocks [0] = blocksTypes [0].GetFreeBlock();
            lastBlocks [0].transform.parent = transform;
            lastBlocks [0].transform.position = Vector3.zero;
            lastBlocks [0].SetBlockActive(true);
        }
    }

    public void GetAndAttachBlockByID ( int blocksTypeId ) {
        BlockType blockType = blocksTypes [blocksTypeId];
        // Passing the current newest block excludes it, so the pool cannot hand back the block the
        // new one is about to attach to.
        Block block = blockType.GetFreeBlock(lastBlocks [0]);
        block.transform.parent = this.transform;
        block.transform.AttachToPoint(lastBlocks [0].transform, true);
        block.SetBlockActive(true);

        // Shifts every entry one slot older; the entry in the last slot is overwritten without
        // further handling.
        for ( int i = lastBlocks.Length - 1; i > 0; i-- ) {
            lastBlocks [i] = lastBlocks [i - 1];
        }

        // With a length of 5, the first four spawns only fill slots; from the fourth spawn on,
        // each shift moves a block into slot 4 and deactivates it, leaving four blocks active.
        if ( lastBlocks [lastBlocks.Length - 1] != null ) {
            lastBlocks [lastBlocks.Length - 1].SetBlockActive(false);
        }

        lastBlocks [0] = block;

        lastBlockTypeId = blocksTypeId;
        blocksCount++;

        // With a window of length 1 there is no previous slot, so null is passed as the first
        // argument.
        onBlockSpawn(lastBlocks.Length>1?lastBlocks [1] : null, block);
    }

    /// <summary>
    /// Linear search in which the first type with a matching name wins; an unknown name only logs
    /// and spawns nothing.
    /// </summary>
    public void GetAndAttachBlockByName ( string name ) {
        for ( int i = 0; i < blocksTypes.Length; i++ ) {
            if ( blocksTypes [i].Name == name ) {
                GetAndAttachBlockByID(i);
                return;
            }
        }

        Debug.Log("No block named " + '"' + name + '"');
    }

    /// <summary>
    /// Compares by reference; if no entry matches, the first type is spawned instead and a message
    /// is logged.
    /// </summary>
    public void GetAndAttachBlockByType ( BlockType type ) {
        for ( int i = 0; i < blocksTypes.Length; i++ ) {
            if ( blocksTypes [i] == type ) {
                GetAndAttachBlockByID(i);
                return;
            }
        }

        GetAndAttachBlockByID(0);
        Debug.Log(gameObject.name + ": NO BLOCKS FIT NEEDED TYPE! " + blocksTypes [0].Name + " SPAWNED INSTEAD!");
    }

    /// <summary>
    /// Each try must pass three checks: the type is marked for random spawn, it differs from the
    /// last type, and it wins its chance roll. Because the counter is incremented after the
    /// comparison, a limit of 100 allows 101 tries before the code falls back to type 0, whatever
    /// its flags.
    /// </summary>
    public void GetAndAttachRandomBlock () {
        int iteratorLimit = 0;
        int blockId = 0;

        do {
            blockId = Random.Range(0, blocksTypes.Length);
            if ( blocksTypes [blockId].RandomSpawn && blockId != lastBlockTypeId && blocksTypes [blockId].CanBeSpawnedBaseOnRandom() ) {
                GetAndAttachBlockByID(blockId);
                return;
            }
        } while ( iteratorLimit++ < maxRandomIterCount );

        GetAndAttachBlockByID(0);
        Debug.Log(gameObject.name + ": NO BLOCKS FIT NEEDED TYPE! " + blocksTypes [0].Name + " SPAWNED INSTEAD!");
    }

    [System.Serializable]
    public class BlockType {
        [SerializeField] string name;
        [SerializeField] Block block;
        [SerializeField] int blocksPoolSize;
        Block [] blocksPool;

        [SerializeField] bool randomSpawn = false;
        [Range(0, 10), Tooltip("0 is 100% chance")]
        [SerializeField] int spawnPriority = 0;

        public string Name { get { return name; } }
        public bool RandomSpawn { get { return randomSpawn; } }


        /// <summary>
        /// Fills the pool with blocksPoolSize new instances, each of them deactivated.
        /// </summary>
        public void MakeAPool () {
            blocksPool = new Block [blocksPoolSize];

            for ( int i = 0; i < blocksPoolSize; i++ ) {
                blocksPool [i] = CreateAndDeactivateBlock<Block>();
            }
        }

        /// <summary>
        /// Returns the first inactive block that is not exc; when none exists, the pool grows by
        /// one new instance, which is returned still deactivated for the caller to activate.
        /// </summary>
        public Block GetFreeBlock ( Block exc = null ) {
            for ( int i = 0; i < blocksPool.Length; i++ ) {
                if ( blocksPool [i] != exc && !blocksPool [i].GetComponent<Block>().IsActive ) {
                    return blocksPool [i];
                }
            }

            blocksPool = AddBlock(blocksPool, CreateAndDeactivateBlock<Block>());

            return blocksPool [blocksPool.Length - 1];
        }

        Block CreateAndDeactivateBlock<T> () where T : Component {
            var instanse = GameObject.Instantiate(block.gameObject).GetComponent<Block>();
            instanse.SetBlockActive(false);
            return instanse;
        }

        /// <summary>
        /// Grows the array by one element per call, copying the existing entries into the new
        /// array.
        /// </summary>
        Block [] AddBlock ( Block [] array, Block b ) {
            Block [] tmp = array;
            array = new Block [tmp.Length + 1];
            tmp.CopyTo(array, 0);
            array [array.Length - 1] = b;

            return array;
        }

        /// <summary>
        /// Random.Range with ints excludes its upper bound. For spawnPriority 4 it returns 0 to 3
        /// and succeeds only on 2, which is a 1 in 4 chance; 10 gives 1 in 10. Both 0 and 1 always
        /// succeed, because the only value returned is 0, which equals priority/2.
        /// </summary>
        public bool CanBeSpawnedBaseOnRandom()
        {
            int cr = Random.Range(0, spawnPriority);
            return cr == spawnPriority/2 ? true : false;
        }
    }

}
