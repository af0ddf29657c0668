using UnityEngine;

/// <summary>
/// Save and Load are empty; the name is never stored.
/// </summary>
public class LocalUser 
{
    private string _name;

    public void Save()
    {

    }

    public void Load()
    {

    }
}
