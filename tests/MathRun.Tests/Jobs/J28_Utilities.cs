/*
 * Checks two utilities outside a running game: timers in World's list, ticked by engine steps, and
 * pools that copy a prefab. Each pool is made inactive, given its prefab and size, and only then
 * activated. Objects are handed out from the plain pool, and the block pool is pushed past its
 * size.
 */
using System.Linq;
using MathRun.Tests.Rules;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J28_Utilities
    {
        [Fact]
        public void TimersFireOncePoolsHandOutAndGrow()
        {
            RulesKit.Fresh(28);
            // A world timer as the game adds them: ticked each frame until done, its callbacks run once.
            new GameObject("World").AddComponent<World>();
            int fired = 0;
            // The timer runs for 0.25 s. After two 0.1 s steps it has not fired. After seven it
            // has run both callbacks once, 1 + 10 = 11; a second firing would give 22.
            World.timers.Add(new Timer(0.25f, new UAction[] { () => fired++, () => fired += 10 }));
            for (int i = 0; i < 2; i++)
                EngineHost.Step(0.1f);
            Assert.Equal(0, fired);
            for (int i = 0; i < 5; i++)
                EngineHost.Step(0.1f);
            Assert.Equal(11, fired);

            GameObject blockPrefab, prefab;
            using (EngineHost.BuildAssets())
            {
                blockPrefab = new GameObject("Block");
                blockPrefab.AddComponent<Block>();
                prefab = new GameObject("Thing");
            }
            // The prefab and poolSize fields are set while the pool objects are inactive;
            // activation only follows at the end of the setup.
            PoolManager pool = RulesKit.Inactive<PoolManager>("Pool");
            RulesKit.Set(pool, "prefab", prefab);
            RulesKit.Set(pool, "poolSize", 3);
            BlocksPoolManager blocks = RulesKit.Inactive<BlocksPoolManager>("BlocksPool");
            RulesKit.Set(blocks, "prefab", blockPrefab);
            RulesKit.Set(blocks, "poolSize", 2);
            pool.gameObject.SetActive(true);
            blocks.gameObject.SetActive(true);

            // Three pool objects, all different and none of them the prefab itself.
            GameObject[] copies = Enumerable.Range(0, 3).Select(pool.GetObjectFromPool).ToArray();
            Assert.Equal(3, copies.Distinct().Count());
            Assert.DoesNotContain(prefab, copies);

            // A free block comes back inactive; with all in use the pool grows by an active one.
            Block first = blocks.GetFreeBlock();
            Assert.Same(blocks.GetBlockFromPool(0), first);
            Assert.False(first.IsActive);
            first.SetBlockActive(true);
            // With block 0 active, the next free block is block 1.
            Assert.Same(blocks.GetBlockFromPool(1), blocks.GetFreeBlock());
            blocks.GetBlockFromPool(1).SetBlockActive(true);
            // With both of the two pooled blocks in use, the pool adds a third one at index 2, and
            // hands it out already active.
            Block grown = blocks.GetFreeBlock();
            Assert.Same(blocks.GetBlockFromPool(2), grown);
            Assert.Same(grown.gameObject, blocks.GetGameObjectFromPool(2));
            Assert.True(grown.IsActive);
        }
    }
}
