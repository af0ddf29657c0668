// Scene 1, the tutorial: it runs on the first game of the first start while the tutorial
// achievement is open (the achievements switch it on); the settings' Tutorial button replays it.
// Practice: the main menu's practice screen with its keypad.
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static partial class Scene1
    {
        static void BuildTutorial()
        {
            Obj("Tutorial").Add<Tutorial>();
            Button("Tutorial", SettingsScreen, Menu, "ForcePlayTutorial");

            // Practice: opening it or NewEquation gives an equation; the keypad's typed number (Minus for
            // a negative one) shows in the answer text the practice checks, and its Enter submits it;
            // right and wrong marks.
            Text answer = Label("Answer", PracticeScreen);
            MathGameTest practice = PracticeScreen.gameObject.Add<MathGameTest>("equationText", Label("Equation", PracticeScreen),
                "answerText", answer, "rightAnswer", Mark("Right"), "wrongAnswer", Mark("Wrong"));
            MainMenuScreen.FindChild("Practice").GetComponent<Button>().onClick.AddPersistentCall(practice, "GenerateEquation");
            Button("NewEquation", PracticeScreen, practice, "GenerateEquation");
            GameObject keypad = Ui("Keypad", PracticeScreen);
            Button[] keys = new Button[10];
            for (int i = 0; i < keys.Length; i++)
                keys[i] = Button("Key" + i, keypad.transform);
            keypad.Add<KeypadPanel>("key_buttons", keys, "eraseButton", Button("Erase", keypad.transform),
                "enterButton", Button("Enter", keypad.transform, practice, "TryAnswer"), "m_entryText", answer);
            Button("Minus", keypad.transform, keypad.GetComponent<KeypadPanel>(), "AddNumberToAnswer", "-");
        }

        static Image Mark(string name)
        {
            Image mark = Ui(name, PracticeScreen).AddComponent<Image>();
            mark.sprite = new Sprite { name = name };
            mark.enabled = false;
            return mark;
        }
    }
}
