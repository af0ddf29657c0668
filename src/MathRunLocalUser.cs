using UnityEngine;

/// <summary>
/// The player's MathRun account. Save keeps it in PlayerPrefs and Load reads it back; the name is
/// not stored, since logging in again fetches it from the server.
/// </summary>
public class MathRunLocalUser 
{
    private string _name;
    public string login = string.Empty;
    public string password = string.Empty;
    public int score;
    public int position;
    public int nextScore;

    public string name
    {
        get { return _name; }
        set { _name = value; }
    }

    public void Save()
    {
        PlayerPrefs.SetString("m_login", login);
        PlayerPrefs.SetString("m_password", password);
        PlayerPrefs.SetInt("m_score", score);
        PlayerPrefs.SetInt("m_position", position);
    }

    public void Load()
    {
        login = PlayerPrefs.GetString("m_login", string.Empty);
        password = PlayerPrefs.GetString("m_password", string.Empty);
        score = PlayerPrefs.GetInt("m_score");
        position = PlayerPrefs.GetInt("m_position");
    }

    public void SaveLocal()
    {
        Save();
    }

    /// <summary>
    /// Returns null when no login is saved, as after LogOut.
    /// </summary>
    public static MathRunLocalUser LoadSaved()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("m_login", string.Empty)))
            return null;
        var user = new MathRunLocalUser();
        user.Load();
        return user;
    }
}
