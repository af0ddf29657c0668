using UnityEngine;

/// <summary>
/// Base for a skill whose count never drops below zero, since every change goes through the
/// clamping setter. Subclasses supply the use action, the in-use state and the item id.
/// </summary>
public abstract class Skill
{
    private int _amount;
    public int  amount { get { return _amount; } 
                // Negative results are clamped to 0, so with an amount of 2, Take(5) leaves 0. An
                // unchecked addition that overflows wraps negative and is clamped to 0 as well.
                private set { _amount = value < 0 ? 0 : value; }
    }

    public Skill() { }
    public Skill(int amount) 
    {
        this.amount = amount;

    }

    public void Add(int amount = 1) 
    {
        this.amount += amount;
    }

    public void Take(int amount = 1) 
    {
        this.amount -= amount;
    }

    public void SetAmount(int amount) 
    {
        this.amount = amount;
    }

    public abstract void    Use();
    public abstract bool    IsInUse();
    public abstract string  GetItemId();
}
