/// <summary>
/// One leaderboard row.
/// </summary>
public class RecordInfo
{
    private string _name;
    private int _score;
    private int _position;

    /// <summary>
    /// Stores the three values as given, with no checks; the fields are set only here, so a row
    /// cannot change once built.
    /// </summary>
    public RecordInfo(string name, int score, int position)
    {
        _name = name;
        _score = score;
        _position = position;
    }

    public string Name
    {
        get
        {
            return _name;
        }
    }

    public int Score
    {
        get
        {
            return _score;
        }
    }

    public int Position
    {
        get
        {
            return _position;
        }
    }
}
