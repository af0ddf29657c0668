// Stand-in for the game server's request and answer types, written from MathRunServer and the
// scripts that read the top list. They sit outside the MathRunServerReference namespace, as
// LoadLeaderboard, StatsWindow and MathrunAchivmentsAsset name TOPResponseTOPUserInfo without it.

public class ResponseStatus
{
    public int code;
}

public class NewUserInfo
{
    public string login;
    public string name;
    public string password;
}

public class AuthenticationInfo
{
    public string login;
    public string password;
}

public class TOPRequest
{
    public string login;
    public string password;
    public int score;
    public int recordsCount;
}

public class TOPResponse
{
    public TOPResponseTOPUserInfo[] TOPUserInfo;
    public TOPResponseCurrentUserInfo CurrentUserInfo;
    public int topSize;
}

public class TOPResponseTOPUserInfo
{
    public string name;
    public int score;
    public int position;
}

public class TOPResponseCurrentUserInfo
{
    public string name;
    public int score;
    public int position;
    public int nextScore;
}

// Without an amount the request reads the balance back.
public class ItemRequest
{
    public string login;
    public string password;
    public string itemName;
    public int? amout;
}

// Without a state the request reads the achievement back.
public class AchievementRequest
{
    public string login;
    public string password;
    public string achievementName;
    public int? state;
}

public class NewsRequest
{
    public int count;
}

public class NewsItem
{
    public string text;
}
