/*
 * Block that, when the player enters, raises the game speed to its tube speed, locks panel input,
 * becomes the player's block, adds its score and requests a new block; leaving restores the
 * default speed.
 */
using UnityEngine;

public class SpeedTubeBlock : Block
{
    [SerializeField]
    private float _tubeSpeed = 15f;
    [SerializeField]
    private int _scoreToAdd = 3;

    protected override void OnEnter()
    {
        GamePlayDirector.gamePlayDirector.SetSpeed(_tubeSpeed, 2f, true);
        PlayerController.playerController.LockPanelInput(true);
        BlocksController.blocksController.PlayerBlock = this;
        GamePlayDirector.gamePlayDirector.SetScore(GamePlayDirector.gamePlayDirector.GetScore() + _scoreToAdd);
        GamePlayDirector.gamePlayDirector.AddNewBlock();
    }

    protected override void OnExit()
    {
        GamePlayDirector.gamePlayDirector.SetDefaultSpeed();
    }
}
