// Scene 1, effects: the light boxes of the rooms lighting the player, the rooms' random wall colours
// and swinging door lights, the player's colour on death, the main camera following (and tilting
// with the device), the pointer's trails, particles and sound, the byte shown at the exit on a right
// answer, the animated logo and swinging present, the blinking play glow, the credits switch, the
// store's grid scaling, the login field's caret and the input grid's line builder.
using GAF.Core;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static partial class Scene1
    {
        static void BuildEffects()
        {
            using (EngineHost.BuildAssets())
                foreach (Block room in Rooms)
                    if (room.transform.parent == null)
                        RoomEffects(room);
            RoomEffects(Rooms[Rooms.Length - 1]);

            Obj("LightBoxesWorld").Add<LightBoxesWorld>();
            GameObject body = Obj("Body", Player.transform, new Vector3(0, 1, 0));
            body.AddComponent<MeshFilter>().mesh = new Mesh { name = "Body", vertices = new[] { new Vector3(-0.5f, -1, -0.5f), new Vector3(0.5f, 1, 0.5f) } };
            MeshRenderer renderer = body.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = new Material { name = "Body" };
            body.Add<LightBoxEmittor>("renderer", renderer);
            // The light boxes tint the body's _Color (a property block, over the material); death lights it red.
            Player.GetComponent<PlayerController>().onPlayerDeath.AddPersistentCall(body.Add<DynamicMaterial>("parameter", "_EmissionColor"), "SetColor", new Color(1f, 0f, 0f, 1f));
            Player.Add<BoundsChecker>();

            GameObject view = Obj("MainCamera", null, new Vector3(0, 3, -6));
            view.Add<CopyPosition>("m_target", Player.transform);
            Obj("Tilt", view.transform).Add<AccelerometrRotation>("m_sensivity", 10f, "m_backForce", 1f, "min_angle", -10f, "max_angle", 10f, "m_axis", Vector3.forward, "m_space", Space.Self)
                .gameObject.AddComponent<Camera>();

            GameObject pointer = Grid.pointer.gameObject;
            pointer.AddComponent<AudioSource>().clip = new AudioClip { name = "pointer", length = 1f };
            pointer.Add<PointerSounds>();
            Obj("Trail", pointer.transform).AddComponent<TrailRenderer>().time = 0.5f;
            Obj("Sparks", pointer.transform).AddComponent<ParticleSystem>();
            pointer.Add<Pointer>();
            Grid.gameObject.Add<LineBuilder>();

            GameObject byteActor = Obj("Byte");
            Obj("ByteClip", byteActor.transform).Add<GAFMovieClip>("_framesCount", 30);
            Obj("RuntimeBonusesManager").Add<RuntimeBonusesManager>("_byteActor", byteActor.Add<ByteActor>());

            UIAnimation pulse = new UIAnimation(30, 30) { mode = UIAnimation.Modes.loop };
            pulse.AddKey(new AnimationKey(0, Vector3.zero, Quaternion.identity, Vector3.one, Color.white));
            pulse.AddKey(new AnimationKey(15, Vector3.zero, Quaternion.identity, new Vector3(1.1f, 1.1f, 1f), new Color(1f, 1f, 0.8f, 1f)));
            pulse.AddKey(new AnimationKey(29, Vector3.zero, Quaternion.identity, Vector3.one, Color.white));
            GameObject logo = Ui("Logo", MainMenuScreen);
            logo.AddComponent<Image>();
            logo.Add<UIAnimator>("m_name", "Logo", "m_visible", true, "currentUIClip", pulse);
            MainMenuScreen.FindChild("Present").gameObject.Add<UISwingingElement>("m_interval", 1f, "m_swingAngleMin", -10f, "m_swingAngleMax", 10f, "m_swingSpeed", 3f);

            GameObject glow = Ui("PlayGlow", MainMenuScreen.FindChild("Play"));
            UGUIElementPro glowSwitch = glow.Add<UGUIElementPro>();
            FrequentActions blinker = Obj("Blinker", MainMenuScreen).Add<FrequentActions>();
            blinker.onEvents.AddPersistentCall(glowSwitch, "SetActivity");
            blinker.offEvents.AddPersistentCall(glowSwitch, "SetActivity");

            GameObject credits = Ui("CreditsPanel", SettingsScreen);
            Label("Text", credits.transform, "Math Run");
            UGUIElementPro creditsSwitch = credits.Add<UGUIElementPro>();
            credits.SetActive(false);
            Button creditsButton = Button("Credits", SettingsScreen);
            EventSwitcher switcher = creditsButton.gameObject.Add<EventSwitcher>();
            creditsButton.onClick.AddPersistentCall(switcher, "FireEvent");
            switcher._event_onOn.AddPersistentCall(creditsSwitch, "SetActivity");
            switcher._event_onOff.AddPersistentCall(creditsSwitch, "SetActivity");

            StoreScreen.gameObject.AddComponent<GridLayoutGroup>();
            StoreScreen.gameObject.Add<GridLayoutScaler>("_minScale", new Vector3(0.8f, 0.8f, 1f), "_maxScale", Vector3.one, "_auto", true);

            // The login field's caret, as the engine's InputField makes it.
            GameObject field = Ui("LoginField", LoginScreen);
            field.AddComponent<InputField>();
            Ui("LoginField Input Caret", field.transform).AddComponent<CanvasRenderer>();
            field.Add<SetInputFieldTexture>();
        }

        /// <summary>A light box filling the room (its box 4 wide and high, the room's length long), full
        /// within 3 of its centre and fading to black at the box's corners; the walls' colour drawn at
        /// random each time the room is used and its door's light swinging.</summary>
        static void RoomEffects(Block room)
        {
            float length = room.transform.FindChild("Exit").localPosition.z;
            Obj("Light", room.transform, new Vector3(0, 2, length / 2)).Add<LightBox>("m_range", 3f, "m_lightColor", new Color(0.6f, 0.8f, 1f, 1f),
                "m_bounds", new Bounds(Vector3.zero, new Vector3(4, 4, length)));
            room.transform.FindChild("Walls").gameObject.Add<MaterialRandomizer>("parameter", "_Color", "_minBrightness", 0.5f, "_maxBrightness", 1.5f);
            foreach (Door door in room.GetComponentsInChildren<Door>(true))
            {
                door.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "DoorLight" };
                door.gameObject.Add<ColorSwing>("parameter", "_EmissionColor");
            }
        }
    }
}
