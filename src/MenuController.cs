/*
 * Drives the menu Animator from button calls and game-over events: starting or restarting a run
 * spends one energy point, and a game over first offers a continue, then ends the run after a
 * continue was used.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {

    Animator _animator;

    public UnityEvent onGameOver;
    void Start()
    {

        _animator = GetComponent<Animator>();


        _animator.SetBool("ready", true);
        GamePlayDirector.gamePlayDirector.onGameOver += OnGameOver;
    }

    public void PlayGame()
    {
		// A run starts only if a point is left, and that point is taken to pay for it.
		if (EnergyPointsManager.energyManager.Amount > 0) {
			EnergyPointsManager.energyManager.TakePoint();
			_animator.SetTrigger ("PlayGame");


            // The first game played uses StartGame; later ones go through Restart.
            if (GamePlayDirector.gamePlayDirector.PlayedGamesTotal == 0)
			    GamePlayDirector.gamePlayDirector.StartGame ();
			else
				GamePlayDirector.gamePlayDirector.Restart();

		} else {
            // With no energy left, a banner shows the time until the next charge.
            UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner", "Next energy charge in\n"+EnergyPointsManager.energyManager.EnergyUpdateTimeLeft,2);
		}

    }

    public void Continue()
    {
        _animator.SetBool("isGameContinues", true);
        GamePlayDirector.gamePlayDirector.ContinueFromCrash();
    }

    public void Restart()
    {
        // As in PlayGame, a restart needs a point left and takes it.
        if (EnergyPointsManager.energyManager.Amount > 0) {
            EnergyPointsManager.energyManager.TakePoint();

            GamePlayDirector.gamePlayDirector.Restart();
        }
    }





    void OnGameOver()
    {
        onGameOver.Invoke();

        // isGameContinues marks a used continue: the first crash asks to continue; a crash after
        // continuing plays Die and clears the flag, allowing one continue per run.
        if (_animator.GetBool("isGameContinues") == false)
        {
            _animator.SetTrigger("AskContinue");
        }
        else
        {
            _animator.SetTrigger("Die");
            _animator.SetBool("isGameContinues", false);

        }
    }
}
