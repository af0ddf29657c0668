/*
 * Skip skill for the "ONE SKIP SKILL" good: using it makes the director force an answer,
 * swallowing any exception, and it never reports being in use.
 */
using UnityEngine;

public class SolveSkill : Skill
{
    public SolveSkill()
	{
	}

    public SolveSkill(int amount) : base (amount) { }

    public override void Use()
    {
        try
        {
            GamePlayDirector.gamePlayDirector.ForceAnswer();
        }
        catch (System.Exception)
        {

        }
    }

    public override bool IsInUse()
    {
        return false;
    }

    public override string GetItemId()
    {
        return "ONE SKIP SKILL";
    }
}
