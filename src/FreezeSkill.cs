/*
 * Skill that brings the map to speed 0 for up to 30 seconds of timer time and then restores its
 * speed. Use saves the map's last speed and brakes with a different smoothness when the player is
 * within 3 units of the current block's door. It then registers a world timer whose ticks are
 * broadcast through the static OnTimerTick. It also subscribes Stop to the director's right-answer
 * event, so a correct answer ends the freeze early. Stop relies on the timer that Use created, so
 * it must only run after Use.
 */
using UnityEngine;

public class FreezeSkill : Skill
{
    private float _time = 30f;
    private Timer _timer;

    private float _lastSpeed;
    private bool _inUse;

    public static UAction<float> OnTimerTick = (float a) => { };

    public FreezeSkill()
    { }

    public FreezeSkill(int amount) : base(amount)
    {

    }

    public override void Use()
    {
        _lastSpeed = MapController.mapController.lastSpeed;

        if (Vector3.Distance(BlocksController.blocksController.PlayerBlock.GetDoor.transform.position, PlayerController.playerController.transform.position) < 3)
        {
            GamePlayDirector.gamePlayDirector.SetSpeed(0f, 20f);
        }
        else
        {
            GamePlayDirector.gamePlayDirector.SetSpeed(0f, 2f);
        }

        // The timer runs for _time, calls Stop when it ends, and on each update reports the time
        // left to OnTimerTick listeners.
        _timer = new Timer(_time, Stop, () => { onTimerTick(_timer.timeLeft); });

        World.timers.Add(_timer);

        GamePlayDirector.gamePlayDirector.onRightAnswer += Stop;

        _inUse = true;
    }

    public void Stop()
    {
        _timer.Stop();
        // Clearing both callbacks after stopping keeps the timer from calling Stop again or
        // sending more ticks.
        _timer.onUpdateCallBack = null;
        _timer.callBack = null;
        // Sending 0 lets countdown listeners clear their display.
        onTimerTick(0f);

        GamePlayDirector.gamePlayDirector.onRightAnswer -= Stop;

        // On an IQ block that is already done, the default speed resumes. In every other case, the
        // speed saved in Use is restored.
        if (BlocksController.blocksController.PlayerBlock is IQBlock)
        {
            if (BlocksController.blocksController.PlayerBlock.isDone)
            {
                GamePlayDirector.gamePlayDirector.SetDefaultSpeed();
            }
            else
            {
                GamePlayDirector.gamePlayDirector.SetSpeed(_lastSpeed, 2f);
            }
        }
        else
        {
            GamePlayDirector.gamePlayDirector.SetSpeed(_lastSpeed, 2f);
        }

        _inUse = false;
    }



    private void OnTimeOut()
    {
        Stop();
    }

    private void onTimerTick(float time)
    {
        OnTimerTick.Invoke(time);
    }

    public override bool IsInUse()
    {
        return _inUse;
    }

    public override string GetItemId()
    {
        return "ONE FREEZE SKILL";
    }
}
