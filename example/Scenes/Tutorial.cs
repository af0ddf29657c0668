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

            // Practice: an equation to answer, the answer field, right and wrong marks, and a keypad.
            GameObject field = Ui("AnswerField", PracticeScreen);
            field.AddComponent<InputField>();
            MathGameTest practice = PracticeScreen.gameObject.Add<MathGameTest>("equationText", Label("Equation", PracticeScreen),
                "answerText", Label("Text", field.transform), "rightAnswer", Mark("Right"), "wrongAnswer", Mark("Wrong"));
            Button("NewEquation", PracticeScreen, practice, "GenerateEquation");
            Button("Check", PracticeScreen, practice, "TryAnswer");
            GameObject keypad = Ui("Keypad", PracticeScreen);
            Button[] keys = new Button[10];
            for (int i = 0; i < keys.Length; i++)
                keys[i] = Button("Key" + i, keypad.transform);
            keypad.Add<KeypadPanel>("key_buttons", keys, "eraseButton", Button("Erase", keypad.transform), "enterButton", Button("Enter", keypad.transform));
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
