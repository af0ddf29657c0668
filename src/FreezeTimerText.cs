/*
 * Text component that shows the freeze countdown received through FreezeSkill.OnTimerTick, to two
 * decimals (7.5 shows "7.50"). It clears itself when the value is 0.1 or less.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreezeTimerText : Text
{
    protected override void Start()
    {
        base.Start();
        FreezeSkill.OnTimerTick += OnFreezeTimerTick;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        FreezeSkill.OnTimerTick -= OnFreezeTimerTick;
    }

    void OnFreezeTimerTick(float time)
    {
        if (time > 0.1f)
        {
            text = time.ToString("#0.00");
        }
        else
        {
            text = (string.Empty);
        }
    }
}
