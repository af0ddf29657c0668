/*
 * Builds small scenes by hand to check visual helpers: light boxes tinting a renderer by distance,
 * a colour swing, a material randomizer, a position follower, LineBuilder meshes, a BoundsChecker
 * and a pointer's input listener. Private fields are set through RulesKit.Set before the engine is
 * stepped. Rgb reads the resulting tint back from the renderer's property block.
 */
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Rules
{
    public class EffectsRules
    {
        /// <summary>
        /// Reads _Color from the renderer's property block, not from its material, and drops alpha.
        /// </summary>
        static Vector3 Rgb(Renderer renderer)
        {
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(block);
            Vector4 c = block.GetVector("_Color");
            return new Vector3(c.x, c.y, c.z);
        }

        /// <summary>
        /// A light box with range 5, the given colour and a bounds box 2 wide centred on the
        /// object.
        /// </summary>
        static LightBox Light(Vector3 position, Color color)
        {
            GameObject go = new GameObject("Light");
            go.transform.position = position;
            LightBox light = go.AddComponent<LightBox>();
            RulesKit.Set(light, "m_range", 5f);
            RulesKit.Set(light, "m_lightColor", color);
            // World extents (1, 1, 1): full colour at 5 from the centre, none at 1.73.
            RulesKit.Set(light, "m_bounds", new Bounds(Vector3.zero, new Vector3(2, 2, 2)));
            return light;
        }

        [Fact]
        public void LightsWeighByDistanceLaterOnesCountMoreAndLeftBoxesAreReleased()
        {
            RulesKit.Fresh();
            GameObject body = new GameObject("Body");
            // Two vertices are enough to give the mesh bounds from -5 to 5 on each axis.
            body.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(-5, -5, -5), new Vector3(5, 5, 5) } };
            MeshRenderer renderer = body.AddComponent<MeshRenderer>();
            RulesKit.Set(body.AddComponent<LightBoxEmittor>(), "renderer", renderer);
            new GameObject("World").AddComponent<LightBoxesWorld>();
            LightBox red = Light(new Vector3(3.37f, 0, 0), new Color(1, 0, 0, 1));
            Light(new Vector3(0, 0, 5f), new Color(0, 0, 1, 1));
            EngineHost.Step(0.1f);
            EngineHost.Step(0.1f);

            // Red at 3.37 weighs half; red then blue give 0.25 red + 0.5 blue.
            Vector3 both = Rgb(renderer);
            Assert.Equal(0.125f, both.x, 0.001f);
            Assert.Equal(0.5f, both.z, 3);

            // At 20 the red light is far past its range of 5. Red drops to exactly 0 and only
            // blue's 0.5 is left, so a box that has left no longer adds colour.
            red.transform.position = new Vector3(20f, 0, 0);
            EngineHost.Step(0.1f);
            EngineHost.Step(0.1f);
            Assert.Equal(new Vector3(0, 0, 0.5f), Rgb(renderer));
        }

        [Fact]
        public void ASwingReachesBothColoursAndARandomizerRedrawsOnEachEnable()
        {
            RulesKit.Fresh(3);
            GameObject door = new GameObject("Door");
            door.AddComponent<MeshRenderer>().sharedMaterial = new Material();
            // The swing drives the material's _EmissionColor.
            RulesKit.Set(door.AddComponent<ColorSwing>(), "parameter", "_EmissionColor");
            // sin(time) 1 gives color2 (black), -1 gives color1 (white).
            EngineHost.Step(Mathf.PI / 2);
            Assert.Equal(Color.black, door.GetComponent<MeshRenderer>().material.GetColor("_EmissionColor"));
            // Another π brings the time to 3π/2, where sin is -1, giving white.
            EngineHost.Step(Mathf.PI);
            Assert.Equal(1f, door.GetComponent<MeshRenderer>().material.GetColor("_EmissionColor").r, 4);

            GameObject walls = new GameObject("Walls");
            // The walls start inactive so the randomizer's fields are set before its first enable;
            // each SetActive(true) after that is a new enable.
            walls.SetActive(false);
            walls.AddComponent<MeshRenderer>().sharedMaterial = new Material();
            MaterialRandomizer randomizer = walls.AddComponent<MaterialRandomizer>();
            RulesKit.Set(randomizer, "parameter", "_Color");
            RulesKit.Set(randomizer, "_minBrightness", 0.5f);
            RulesKit.Set(randomizer, "_maxBrightness", 1.5f);
            walls.SetActive(true);
            Color first = walls.GetComponent<MeshRenderer>().material.GetColor("_Color");
            walls.SetActive(false);
            walls.SetActive(true);
            Color second = walls.GetComponent<MeshRenderer>().material.GetColor("_Color");
            // With seed 3, the two enables draw different colours.
            Assert.NotEqual(first, second);
            // The brightness scales alpha too.
            Assert.InRange(first.a, 0.5f, 1.5f);
            Assert.InRange(second.a, 0.5f, 1.5f);
        }

        [Fact]
        public void AFollowerKeepsItsOffsetInTheTargetsFrame()
        {
            RulesKit.Fresh();
            Transform target = new GameObject("Player").transform;
            GameObject view = new GameObject("Camera");
            // The camera starts at (0, 3, -6), relative to the target at the origin.
            view.transform.position = new Vector3(0, 3, -6);
            RulesKit.Set(view.AddComponent<CopyPosition>(), "m_target", target);
            EngineHost.Step(0.1f);

            target.position = new Vector3(5, 0, 0);
            // Turning 90 degrees about y maps the offset (0, 3, -6) to (-6, 3, 0). Added to (5, 0,
            // 0), that gives (-1, 3, 0), and the camera's forward turns to the right.
            target.rotation = Quaternion.Euler(0, 90, 0);
            EngineHost.Step(0.1f);
            Assert.Equal(0f, Vector3.Distance(new Vector3(-1, 3, 0), view.transform.position), 4);
            Assert.Equal(0f, Vector3.Distance(Vector3.right, view.transform.forward), 4);
        }

        [Fact]
        public void MeshesFaceAlongTheirWindingAndBoundsCheckOnlyWhileActive()
        {
            // The quad's normal is up for width x, length z; both triangles wind the same way.
            Mesh quad = LineBuilder.Quad(Vector3.zero, Vector3.right, Vector3.forward);
            // The vertices run 0, forward, (1, 0, 1), right, so triangles 0-1-2 and 0-2-3 share
            // one winding.
            Assert.Equal(new[] { Vector3.zero, Vector3.forward, new Vector3(1, 0, 1), Vector3.right }, quad.vertices);
            Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, quad.triangles);
            Assert.All(quad.normals, n => Assert.Equal(Vector3.up, n));
            Assert.Equal(Vector3.up, LineBuilder.Triangle(Vector3.zero, Vector3.forward, Vector3.right).normals[0]);
            // Three points on one line give a zero normal.
            Assert.Equal(Vector3.zero, LineBuilder.Triangle(Vector3.zero, Vector3.right, 2 * Vector3.right).normals[0]);

            RulesKit.Fresh();
            BoundsChecker checker = new GameObject("Checker").AddComponent<BoundsChecker>();
            checker.transform.position = new Vector3(0, 0, 10);
            // Near spans z 8.7 to 9.7 and far spans 7.5 to 8.5; only near meets the checker's box
            // around z 10.
            Bounds near = new Bounds(new Vector3(0, 0, 9.2f), Vector3.one), far = new Bounds(new Vector3(0, 0, 8), Vector3.one);
            Assert.True(checker.Intersects(near));
            Assert.False(checker.Intersects(far));
            // Once inactive, the checker reports no intersection even for the box that overlapped.
            checker.active = false;
            Assert.False(checker.Intersects(near));
        }

        [Fact]
        public void ADestroyedPointerNoLongerHearsClicks()
        {
            RulesKit.Fresh();
            GameObject pointer = new GameObject("Pointer");
            pointer.AddComponent<Pointer>();
            EngineHost.Step(0.1f);
            // The pointer is destroyed after one step, and the check waits one more, because
            // Destroy completes at the end of the frame.
            Object.Destroy(pointer);
            EngineHost.Step(0.1f);
            Assert.DoesNotContain(InputController.OnMouseButtonDown.GetInvocationList(), d => d.Target is Pointer);
        }

        [Fact]
        public void BoundsAndFollowersTakeTheirPoseFromTheTransform()
        {
            RulesKit.Fresh();
            // The checker's box 2 wide, 1 ahead of its centre, doubled: 4 wide, 2 ahead of (0, 0, 10).
            BoundsChecker checker = new GameObject("Checker").AddComponent<BoundsChecker>();
            RulesKit.Set(checker, "m_bounds", new Bounds(Vector3.forward, new Vector3(2, 2, 2)));
            checker.transform.position = new Vector3(0, 0, 10);
            checker.transform.localScale = new Vector3(2, 2, 2);
            // The scaled box is centred at z 12 and reaches z 14, so a unit box at 13.6 (13.1 to
            // 14.1) overlaps it. Unscaled, the box would end at z 12 and miss.
            Assert.True(checker.Intersects(new Bounds(new Vector3(0, 0, 13.6f), Vector3.one)));

            // A follower of a target turned and scaled from the start stays where it stands, facing its way.
            Transform target = new GameObject("Player").transform;
            // The target is turned and scaled before the follower starts, so that pose is the
            // follower's reference. The camera keeps (0, 3, -6) and faces forward.
            target.rotation = Quaternion.Euler(0, 90, 0);
            target.localScale = new Vector3(2, 2, 2);
            GameObject view = new GameObject("Camera");
            view.transform.position = new Vector3(0, 3, -6);
            RulesKit.Set(view.AddComponent<CopyPosition>(), "m_target", target);
            EngineHost.Step(0.1f);
            EngineHost.Step(0.1f);
            Assert.Equal(0f, Vector3.Distance(new Vector3(0, 3, -6), view.transform.position), 4);
            Assert.Equal(0f, Vector3.Distance(Vector3.forward, view.transform.forward), 4);
        }
    }
}
