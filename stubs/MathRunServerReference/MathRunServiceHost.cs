// Stand-in for the game server itself, behind MathRunService: accounts, best scores, item balances
// and achievements kept in memory and worked out from the requests. Logins and passwords arrive
// encrypted and are compared as they come (but for the empty password); nothing decrypts them.
using System.Collections.Generic;
using System.Linq;

namespace MathRunServerReference
{
    internal static class MathRunServiceHost
    {
        private class Account
        {
            public string login;
            public string name;
            public string password;
            public int score;
            public Dictionary<string, int> items = new Dictionary<string, int>();
            public Dictionary<string, int> achievements = new Dictionary<string, int>();
        }

        // In order of registration, which also orders equal scores.
        private static List<Account> _accounts = new List<Account>();
        // No caller posts news, so the server starts and stays without any.
        private static List<string> _news = new List<string>();

        // 0 for a new login, 1 when it is taken.
        public static ResponseStatus Register(NewUserInfo info)
        {
            if (_accounts.Any(a => a.login == info.login))
                return Status(1);
            _accounts.Add(new Account { login = info.login, name = info.name, password = info.password });
            return Status(0);
        }

        // 0 when login and password match an account, 1 otherwise.
        public static ResponseStatus Authenticate(AuthenticationInfo info)
        {
            return Status(Find(info.login, info.password) != null ? 0 : 1);
        }

        // A logged-in request with a higher score raises that player's best. The answer holds the
        // recordsCount best players and, for a logged-in requester, their place and the score of the
        // player just above (0 for the first); for anyone else that part is empty.
        public static TOPResponse ProcessTOP(TOPRequest request)
        {
            var account = Find(request.login, request.password);
            if (account != null && request.score > account.score)
                account.score = request.score;

            var ranking = _accounts.OrderByDescending(a => a.score).ToList();
            var response = new TOPResponse();
            response.topSize = ranking.Count;
            response.TOPUserInfo = ranking.Take(request.recordsCount)
                .Select((a, i) => new TOPResponseTOPUserInfo { name = a.name, score = a.score, position = i + 1 })
                .ToArray();
            response.CurrentUserInfo = new TOPResponseCurrentUserInfo { name = string.Empty };
            if (account != null)
            {
                int index = ranking.IndexOf(account);
                response.CurrentUserInfo.name = account.name;
                response.CurrentUserInfo.score = account.score;
                response.CurrentUserInfo.position = index + 1;
                response.CurrentUserInfo.nextScore = index > 0 ? ranking[index - 1].score : 0;
            }
            return response;
        }

        // With an amount it is stored; code is the balance, -1 when unknown or not logged in.
        public static ResponseStatus ProcessItem(ItemRequest request)
        {
            var account = Find(request.login, request.password);
            if (account == null)
                return Status(-1);
            return Status(StoreOrRead(account.items, request.itemName, request.amout));
        }

        // With a state it is stored; code is 1 achieved, 0 not, -1 when unknown or not logged in.
        public static ResponseStatus ProcessAchievement(AchievementRequest request)
        {
            var account = Find(request.login, request.password);
            if (account == null)
                return Status(-1);
            int? state = request.state.HasValue ? (request.state.Value > 0 ? 1 : 0) : (int?)null;
            return Status(StoreOrRead(account.achievements, request.achievementName, state));
        }

        public static NewsItem[] GetNews(NewsRequest request)
        {
            return _news.Take(request.count).Select(t => new NewsItem { text = t }).ToArray();
        }

        private static int StoreOrRead(Dictionary<string, int> values, string key, int? value)
        {
            if (value.HasValue)
                values[key] = value.Value;
            int stored;
            return values.TryGetValue(key, out stored) ? stored : -1;
        }

        // A social account has an empty password, which some requests send encrypted: both are the
        // empty password, as they are to a server that decrypts.
        private static Account Find(string login, string password)
        {
            if (password == ThirdParties.BasicEncryptor.Encrypt(string.Empty, true))
                password = string.Empty;
            return _accounts.FirstOrDefault(a => a.login == login && a.password == password);
        }

        private static ResponseStatus Status(int code)
        {
            return new ResponseStatus { code = code };
        }
    }
}
