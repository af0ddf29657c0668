/*
 * Runs the turn-room menu: on each enable it shuffles the values 1, 3, 1 onto the three direction
 * texts and records which direction shows 3. Each button adds 3 points for that direction or 1 for
 * any other, shows a banner, and hands the direction to the current TurnBlock through SetTurn.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turn room menu. Each entry into a room shows the values on the directions; the one showing 3
/// holds the bonus.
/// </summary>
public class TurnRoomController : MonoBehaviour {

    [SerializeField] private Button leftButton;
    [SerializeField] private Button forwardButton;
    [SerializeField] private Button rightButton;

    [SerializeField] private Text[] randomNumbersTexts;

    private TurnBlock.TurnDirections randomBounsDirection;

    void OnEnable() {
        // Shuffle reorders this fresh array in place, so its order matches the texts written next.
        string[] randomStrings = ArrayExtension.Shuffle<string>(new string[] { "1", "3", "1" });
        for (int i = 0; i < randomNumbersTexts.Length; i++) {
            randomNumbersTexts[i].text = randomStrings[i];
        }
        // Example: a shuffle to 1, 1, 3 gives index 2, which casts to right.
        randomBounsDirection = (TurnBlock.TurnDirections)System.Array.IndexOf(randomStrings, "3");
    }


    protected void Start() {
        // The subscription is removed in OnDestroy; while it lasts, entering a turn block re-reads
        // the bonus direction from the shown texts.
        TurnBlock.OnTurnBlock += OnTurnBlock;
        leftButton.onClick.AddListener(ChooseLeft);
        forwardButton.onClick.AddListener(ChooseForward);
        rightButton.onClick.AddListener(ChooseRight);
    }

    void OnTurnBlock(TurnBlock block) {
        // The texts are in TurnDirections order, so the index of the one showing 3 is the bonus.
        randomBounsDirection = (TurnBlock.TurnDirections)System.Array.FindIndex(randomNumbersTexts, t => t.text == "3");
    }

    void OnDestroy() {
        TurnBlock.OnTurnBlock -= OnTurnBlock;
    }

    public void ChooseLeft() {
        if (randomBounsDirection == TurnBlock.TurnDirections.left) {
            OnBounsDiection();
        }
        else {
            OnWrongDirection();
        }
        ChooseDirection(TurnBlock.TurnDirections.left);

    }

    public void ChooseForward() {
        if (randomBounsDirection == TurnBlock.TurnDirections.forward) {
            OnBounsDiection();
        } else {
            OnWrongDirection();
        }
        ChooseDirection(TurnBlock.TurnDirections.forward);
    }

    public void ChooseRight() {
        if (randomBounsDirection == TurnBlock.TurnDirections.right) {
            OnBounsDiection();
        } else {
            OnWrongDirection();
        }
        ChooseDirection(TurnBlock.TurnDirections.right);
    }

    /// <summary>
    /// Throws an invalid cast exception if the player's current block is not a TurnBlock.
    /// </summary>
    public void ChooseDirection(TurnBlock.TurnDirections direction) {
        ((TurnBlock)BlocksController.blocksController.PlayerBlock).SetTurn(direction);
    }

    private void OnBounsDiection() {
        GiveBonus(3, MultyLanguages.MultyLanguageSystem.GetLanguageItem("turnroom_bonus").text);
    }

    private void OnWrongDirection() {
        GiveBonus(1, MultyLanguages.MultyLanguageSystem.GetLanguageItem("turnroom_wrong").text);
    }

    /// <summary>
    /// Adds bonus to the score and passes it as the first format argument of the localized message.
    /// </summary>
    private void GiveBonus(int bonus, string message) {
        GamePlayDirector.gamePlayDirector.SetScore(GamePlayDirector.gamePlayDirector.GetScore() + bonus);
        UIWindowsSystem.uiWindowsSystem.PopupBanner("RightUpSmallBanner", string.Format(message, bonus), 2f);
    }
}
