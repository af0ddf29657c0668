/*
 * Places a fresh ByteActor and a target, then calls GetToTarget. After two seconds of 0.1 s steps,
 * the actor must stand on the target to four decimals.
 */
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Rules
{
    public class ByteActorRules
    {
        [Fact]
        public void GetToTargetMovesTheActorOntoTheTarget()
        {
            RulesKit.Fresh();
            ByteActor actor = new GameObject("Byte").AddComponent<ByteActor>();
            Transform target = new GameObject("Target").transform;
            target.position = new Vector3(3f, 1f, -2f);
            EngineHost.Step(0.1f);

            actor.GetToTarget(target);
            for (int i = 0; i < 20; i++)
                EngineHost.Step(0.1f);
            Assert.Equal(0f, Vector3.Distance(actor.transform.position, target.position), 4);
        }
    }
}
