/*
 * Block that poses an IQ question instead of a normal equation. It shows the quiz title and
 * question in the top banner, gives the question to the director as the current equation, and
 * resizes the bottom banner. A game-over handler is added for each question. It is removed on a
 * right answer, or at game over, where it also hides the top banner.
 */
using UnityEngine;
using Math.Equations;
using MultyLanguages;


public class IQBlock : Block
{
    public IQBlock() : base()
    {

    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void GiveNewEquation()
    {
        IQTestGenerator.IQEquation equation = IQTestGenerator.GenerateRandomTest();

        UIWindowsSystem.uiWindowsSystem.PopupBanner("TopBanner", string.Join("\n", new string[] {
            (string)MultyLanguageSystem.GetLanguageItem("iq_quiz_title"),
            equation.message
        }), new Vector2(220, 120), -1);

        GamePlayDirector.gamePlayDirector.GiveNewEquation(equation);
        UIWindowsSystem.uiWindowsSystem.GetBanner("BottomBanner").SetSize(new Vector2(300, 150));
        GamePlayDirector.gamePlayDirector.onGameOver += onGameOverHandler;
    }

    protected override void onRightAnswerHandler()
    {
        base.onRightAnswerHandler();
        GamePlayDirector.gamePlayDirector.SetDefaultSpeed();
        // Pairs with the += in GiveNewEquation, so an answered question leaves no game-over
        // subscription behind.
        GamePlayDirector.gamePlayDirector.onGameOver -= onGameOverHandler;
    }

    protected void onGameOverHandler()
    {
        GamePlayDirector.gamePlayDirector.onGameOver -= onGameOverHandler;

        UIWindowsSystem.uiWindowsSystem.GetBanner("TopBanner").Popdown();
    }
}
