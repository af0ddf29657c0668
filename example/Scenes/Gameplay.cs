// Scene 1, the run: the director with its difficulty bands and random blocks, the IQ picture tests,
// the map moving the blocks, the blocks with their types built as assets (plain rooms, IQ room,
// speed tube, turn room), the turn screen, the player (standing at the origin, facing +z; the
// blocks come towards it) and the input grid with its camera, set apart from the run.
using UnityEngine;
using UnityEngine.UI;
using Difficulty = Math.Equations.EquatationsGeneratorExample.Difficulties;
using static Example.Build;

namespace Example
{
    static partial class Scene1
    {
        const float RoomLength = 20f, LongRoomLength = 28f, TurnRoomLength = 32f;

        static GameObject Player;
        static InputLinesPanel Grid;
        // The rooms: the block types' prefabs and the start room.
        static Block[] Rooms;

        static void BuildGameplay()
        {
            string[] rooms = { "Room" }, allRooms = { "Room", "LongRoom" };
            Obj("GamePlayDirector").Add<GamePlayDirector>(
                "difficulties", new[]
                {
                    new GamePlayDirector.ScoreDiffucluty("Very easy", Difficulty.VeryEazy, 0, rooms, 1, 20),
                    new GamePlayDirector.ScoreDiffucluty("Easy", Difficulty.Eazy, 10, rooms, 1, 20),
                    new GamePlayDirector.ScoreDiffucluty("Medium", Difficulty.Medium, 25, rooms, 2, 20),
                    new GamePlayDirector.ScoreDiffucluty("Hard", Difficulty.Hard, 50, allRooms, 2, 20),
                    new GamePlayDirector.ScoreDiffucluty("Very hard", Difficulty.VeryHard, 100, allRooms, 3, 20),
                    new GamePlayDirector.ScoreDiffucluty("Super hard", Difficulty.SuperHard, 200, allRooms, 3, 20),
                    new GamePlayDirector.ScoreDiffucluty("Insane", Difficulty.Insane, 400, allRooms, 4, 20),
                    new GamePlayDirector.ScoreDiffucluty("Impossible", Difficulty.Impossible, 800, allRooms, 5, 20),
                },
                "_randomBlocks", new object[]
                {
                    new object[] { "_blockId", "IQRoom", "_apearRoom", true },
                    new object[] { "_blockId", "SpeedTube", "_apearRoom", true },
                    new object[] { "_blockId", "TurnRoom", "_apearRoom", true },
                },
                "canSpawnRandomBlocks", true, "canUseSkills", true);
            Obj("GamePlayNotifications").Add<GamePlayNotifications>("onStart", true);
            Obj("IQTestsManager").Add<IQTestsManager>("_tests", new[]
            {
                new IQTest("Which figure comes next?", 3, new Texture2D { name = "IQTest1" }),
                new IQTest("How many squares are there?", 14, new Texture2D { name = "IQTest2" }),
                new IQTest("Which number is missing?", 7, new Texture2D { name = "IQTest3" }),
            });

            GameObject map = Obj("Map");
            GameObject blocks = Obj("Blocks", map.transform);
            map.Add<MapController>("blocks", blocks.transform);
            Block room, longRoom, iq, tube, turn;
            using (EngineHost.BuildAssets())
            {
                room = Room<Block>("Room", RoomLength);
                longRoom = Room<Block>("LongRoom", LongRoomLength);
                iq = Room<IQBlock>("IQRoom", LongRoomLength);
                tube = Room<SpeedTubeBlock>("SpeedTube", 20f, solidDoor: false);
                turn = TurnRoom();
            }
            // The room the player stands in when the scene starts.
            Block start = Room<Block>("StartRoom", RoomLength, blocks.transform, new Vector3(0, 0, -RoomLength / 2));
            Rooms = new[] { room, longRoom, iq, tube, turn, start };
            blocks.Add<BlocksController>("startBlock", start, "blocksTypes", new object[]
            {
                BlockType("Room", room, 3), BlockType("LongRoom", longRoom, 3), BlockType("IQRoom", iq, 1),
                BlockType("SpeedTube", tube, 1), BlockType("TurnRoom", turn, 1),
            });

            // The input grid: its settings put the dots 5 in front of it, in the plane z = 10 where the
            // pointer follows the touches (mapped to z = 0, the pointer 10 in front).
            GameObject rig = Obj("InputRig", null, new Vector3(0, 50, 0));
            Camera camera = Obj("InputCamera", rig.transform, new Vector3(0, 0, -10)).Add<Camera>();
            GameObject grid = Obj("InputGrid", rig.transform, new Vector3(0, 0, 5));
            InputLinesPanel panel = Grid = grid.Add<InputLinesPanel>("_camera", camera, "_pointerTransform", Obj("Pointer", grid.transform).transform,
                "m_entryText", Label("Answer", GameScreen));
            // The grid's size and place: the saved settings, else the bundled ones.
            grid.Add<LinesInputSettings>("_linesInput", panel, "loadOnStart", true, "setupOnStart", true);

            // The turn screen: a direction for each exit, each with a shuffled number; one is the bonus.
            TurnScreen.gameObject.Add<TurnRoomController>("leftButton", Button("Left", TurnScreen), "forwardButton", Button("Forward", TurnScreen),
                "rightButton", Button("Right", TurnScreen), "randomNumbersTexts", new[] { Label("Number0", TurnScreen), Label("Number1", TurnScreen), Label("Number2", TurnScreen) });

            GameObject player = Player = Obj("Player");
            player.tag = "Player";
            player.Add<Collider>("center", new Vector3(0, 1, 0), "size", new Vector3(1, 2, 1));
            player.Add<PlayerController>("m_inputPanel", panel);
        }

        static object[] BlockType(string name, Block block, int poolSize)
        {
            return new object[] { "name", name, "block", block, "blocksPoolSize", poolSize, "randomSpawn", false };
        }

        /// <summary>A room (its walls a mesh) from its entrance (the pivot, where it snaps to the block before) to its exit
        /// (where the next one snaps): the enter trigger just inside, the door and the exit trigger at
        /// the far end. A door without a collider never stops the player.</summary>
        static T Room<T>(string name, float length, Transform parent = null, Vector3 position = default(Vector3), bool solidDoor = true) where T : Block
        {
            GameObject room = Obj(name, parent, position);
            GameObject walls = Obj("Walls", room.transform);
            walls.AddComponent<MeshFilter>().mesh = new Mesh { name = name };
            walls.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Walls" };
            room.Add<VertexSnap>("vertexesInfo", new object[] { "SnapWithPoint", Obj("Exit", room.transform, new Vector3(0, 0, length)).transform,
                "SnapToPoint", Obj("Entrance", room.transform).transform });
            return room.Add<T>("_enterTrigger", TriggerAt("EnterTrigger", room.transform, new Vector3(0, 1, 1)),
                "exitTrigger", TriggerAt("ExitTrigger", room.transform, new Vector3(0, 1, length - 0.2f)),
                "m_door", DoorAt("Door", room.transform, new Vector3(0, 1, length - 1), solidDoor), "_blockLength", length);
        }

        static Trigger TriggerAt(string name, Transform parent, Vector3 position)
        {
            GameObject go = Obj(name, parent, position);
            go.layer = LayerMask.NameToLayer("Triggers");
            go.Add<Collider>("isTrigger", true, "size", new Vector3(4, 4, 0.2f));
            return go.Add<Trigger>();
        }

        static Door DoorAt(string name, Transform parent, Vector3 position, bool solid = true)
        {
            GameObject go = Obj(name, parent, position);
            if (solid)
                go.Add<Collider>("size", new Vector3(4, 4, 0.2f));
            go.Add<Animator>();
            return go.Add<Door>();
        }

        /// <summary>The turn room: the run stops at its turn trigger, in its centre far enough in (16) that a
        /// player entering at the tube's speed (15) stops before it (about 13 in); each direction (left,
        /// forward, right) has its own exit point, door and, before the door, the exit trigger that opens it.</summary>
        static TurnBlock TurnRoom()
        {
            TurnBlock room = Room<TurnBlock>("TurnRoom", TurnRoomLength);
            Transform t = room.transform;
            object[] turns = new object[3];
            for (int i = 0; i < 3; i++)
            {
                // Forward is the room's own exit; the side exits leave the room's centre.
                Quaternion turn = Quaternion.Euler(0, (i - 1) * 90f, 0);
                Vector3 centre = new Vector3(0, 0, TurnRoomLength / 2);
                Transform point = i == 1 ? t.FindChild("Exit") : Obj("Exit" + i, t, centre + turn * new Vector3(0, 0, TurnRoomLength / 2)).transform;
                Door door = i == 1 ? room.GetDoor : DoorAt("Door" + i, t, centre + turn * new Vector3(0, 1, TurnRoomLength / 2 - 1));
                Trigger exit = i == 1 ? (Trigger)Get(room, "exitTrigger") : TriggerAt("ExitTrigger" + i, t, Vector3.zero);
                exit.transform.localPosition = centre + turn * new Vector3(0, 1, TurnRoomLength / 2 - 2.5f);
                point.localRotation = door.transform.localRotation = exit.transform.localRotation = turn;
                turns[i] = new object[] { "_exitTrigger", exit, "_door", door, "_point", point };
            }
            return room.Set("_turnTrigger", TriggerAt("TurnTrigger", t, new Vector3(0, 1, TurnRoomLength / 2)), "_turns", turns);
        }
    }
}
