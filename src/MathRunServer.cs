/*
 * A Unity component that is the game's client for the remote MathRun web service. It wraps a
 * generated service proxy for registration, password and social login, leaderboard (TOP) queries,
 * score upload, per-item balances, achievements and news. Start builds the proxy and, whether or
 * not that works, marks the component initiated and tries to log in any locally saved user.
 * Asynchronous calls attach handlers to the proxy's completed events and run a coroutine that
 * polls a flag for about five seconds before reporting; the nested request classes do this per
 * request and match replies by their user-state token. Many outcomes go out through ServerEvents,
 * and Soomla store balances are pushed to, pulled from or reconciled with the server.
 */
using System.Collections.Generic;
using GAF.Core;
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;
using MultyLanguages;
using Soomla;
using Soomla.Profile;
using Soomla.Store;
using MathRunServerReference;
using ThirdParties;


/// <summary>
/// OnEnable points the static server field at the instance enabled last, and the proxy in service
/// is static, so that instance and both nested request classes share one proxy and its event lists.
/// </summary>
public class MathRunServer : MonoBehaviour
{
    /// <summary>
    /// Selects the provider for the social Login overload; none maps to no provider, and that call
    /// returns without doing anything.
    /// </summary>
    [System.Serializable]
    public enum SocialNetworks
    {
        none, facebook, twitter, googlePlus
    }
    //Singelton
    public static MathRunServer server;
    /// <summary>
    /// Created in Start and left null if the constructor threw; the try/catch blocks below then
    /// turn the resulting exception into a logged failure or a failure event.
    /// </summary>
    private static MathRunService service;
    /// <summary>
    /// Set by TryLoginAsync and cleared by the authenticate callback or by its catch block; the
    /// _tryLoginAsync coroutine stops waiting once it is false.
    /// </summary>
    private bool logging = false;
    /// <summary>
    /// Set to true by the _updatetopResponseAsync coroutine itself and cleared by
    /// updateTopAsyncHandle when the TOP reply arrives.
    /// </summary>
    private bool updatingTop = false;
    /// <summary>
    /// Set in Start's finally block, so it becomes true even when the proxy could not be created.
    /// </summary>
    private static bool _isInitiated = false;

    private MathRunLocalUser _user = new MathRunLocalUser();
    /// <summary>
    /// Becomes true only in onLoginSuccess and onRegisterSuccess, and false only in LogOut.
    /// </summary>
    private bool _isLoggedIn = false;
    /// <summary>
    /// Reset to code -1 before each async login, so a reply that never comes within the wait ends
    /// in the unknown-error branch.
    /// </summary>
    private ResponseStatus loggingResponse = new ResponseStatus();

    /// <summary>
    /// Holds the last result of UpdatetopResponseAsync; it starts as an empty response, so readers
    /// see empty data, not null, before the first reply.
    /// </summary>
    public TOPResponse topResponse = new TOPResponse();

    /// <summary>
    /// Holds the item id of the most recent ResetItemBalanceAsync call as it is sent, not the last
    /// one the server confirmed.
    /// </summary>
    private string _lastSyncedItemId;

    //Getters
    public MathRunLocalUser user
    {
        get { return _user; }
        private set { _user = value; }
    }

    public RecordInfo[] topUsersRecordsInfo
    {
        // Builds a new array on every read, one RecordInfo per TOP entry in server order; a
        // response of three entries gives three records with the same name, score and position.
        // Returns null when there is no response or no entry list.
        get { if (topResponse == null || topResponse.TOPUserInfo == null) return null; var tRecords = new RecordInfo[topResponse.TOPUserInfo.Length]; for (int i = 0; i < tRecords.Length; ++i) { tRecords[i] = new RecordInfo(topResponse.TOPUserInfo[i].name, topResponse.TOPUserInfo[i].score, topResponse.TOPUserInfo[i].position); } return tRecords; }
    }

    public static bool isInitiated
    {
        get { return _isInitiated; }
    }

    public string lastSyncedItemId
    {
        get { return _lastSyncedItemId; }
        private set { _lastSyncedItemId = value; }
    }

    //Static constuctor
    public static List<string> itemsSyncIgnoreItemsList = new List<string>()
    {
        MathRunStoreAsset.FULL_ENERGY.ItemId,
        MathRunStoreAsset.FIVE_CHARGE_POINTS.ItemId,
        MathRunStoreAsset.UNLIMITED_ENERGY.ItemId,
        MathRunStoreAsset.NO_ADS.ItemId,
    };

    //Life Cycle
    private void OnEnable ()
    {
        // OnEnable runs before Start, so the sync methods that go through server reach this
        // component before any request is made.
        server = this;
    }

    //Life Cycle
    void Start ()
    {
        // Profile initialization comes first because the social Login overload and LogOut's
        // IsLoggedIn checks depend on it.
        SoomlaProfile.Initialize();
        // The app activation is only sent when the Facebook SDK is already initialized; otherwise
        // it is skipped for this run.
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        try
        {
            service = new MathRunService();
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
        }
        finally
        {
            // Running these in finally means the saved-user login is tried even when the proxy is
            // null; TryLogin's catch then reports that as a login failure.
            _isInitiated = true;
            onServerInitiated();
        }
    }

    //Methods
    //Register
    /// <summary>
    /// Registers new user in MathRun server 
    /// Set username as login, name and password 
    /// </summary>
    /// <param name="login"></param>
    /// <param name="name"></param>
    /// <param name="password"></param>
    public void Register (string login, string name, string password)
    {
        // The wrapper drops TryRegister's result code; callers learn the outcome only through
        // ServerEvents.
        TryRegister(login, name, password);
    }

    /// <summary>
    /// Tries to register user with user="login", name="name" and password="password"
    /// </summary>
    /// <param name="login"></param>
    /// <param name="name"></param>
    /// <param name="password"></param>
    /// <returns></returns>
    public int TryRegister (string login, string name, string password)
    {
        // Returns 0 on success, 1 when the server answers code 1 (login already taken) and -1 for
        // any other code or an exception; each case also raises its own event.
        onRegisterStarted();
        int code = -1;
        try
        {
            // The login is always encrypted, but an empty password, as social registration sends,
            // goes out as an empty string; the display name is sent as given.
            var userInfo = new NewUserInfo()
                {
                    login = BasicEncryptor.Encrypt(login, true),
                    name = name,
                    password = password == string.Empty ? string.Empty : BasicEncryptor.Encrypt(password, true)
                };

            var response = service.registerNewUser(userInfo);
            switch (response.code)
            {
                case 0:
                    // The local user keeps the plain values; every later request encrypts them
                    // again when it builds its message.
                    user.login = login;
                    user.name = name;
                    user.password = password;
                    // These fields must be set before onRegisterSuccess, because it calls
                    // UpdateUser, which sends a blocking TOP request with these credentials and
                    // saves the result.
                    onRegisterSuccess();
                    code = 0;
                    break;
                case 1:
                    var languageItem = MultyLanguages.MultyLanguageSystem.GetLanguageItem("auth_reg_loginalreadyused");
                    onRegisterFailed(languageItem.text);
                    code = 1;
                    break;
                default:
                    onRegisterFailed(MultyLanguages.MultyLanguageSystem.GetLanguageItem("auth_unknown_error").text);
                    code = -1;
                    break;
            }
        }
        catch (System.Exception ex)
        {
            // Here the exception message goes straight to the failure event instead of a localized
            // text.
            ServerEvents.OnRegisterFailed.Invoke(ex.Message);
            code = -1;
        }
        return code;
    }

    //Login

    /// <summary>
    /// Logins local user to MathRun server with demanded login and password
    /// </summary>
    /// <param name="login"></param>
    /// <param name="password"></param>
    public void Login (string login, string password)
    {
        TryLogin(login, password);
    }

    /// <summary>
    /// Each call adds four profile handlers; the finish, cancel and fail handlers each remove those
    /// three, and the start handler removes only itself.
    /// </summary>
    public void Login (SocialNetworks sc)
    {
        Provider provider = null;
        switch (sc)
        {
            case SocialNetworks.facebook:
                provider = Provider.FACEBOOK;
                break;
            case SocialNetworks.twitter:
                provider = Provider.TWITTER;
                break;
            case SocialNetworks.googlePlus:
                provider = Provider.GOOGLE;
                break;
            default:
                break;
        }
        // SocialNetworks.none leaves provider null, so no handlers are attached and no login
        // starts.
        if (provider == null)
            return;

        ProfileEvents.OnLoginStarted += onSocialLoginStarted;
        ProfileEvents.OnLoginFinished += onSocialLoginFinished;
        ProfileEvents.OnLoginCancelled += onSocialLoginCanceled;
        ProfileEvents.OnLoginFailed += onSocialLoginFailed;

        // The payload is empty; the handlers ignore it and the provider in the callbacks.
        SoomlaProfile.Login(provider,string.Empty);
    }

    /// <summary>
    /// Logins user by login and password
    /// </summary>
    /// <param name="login"> user's login phrase </param>
    /// <param name="password"> user's password </param>
    /// <returns> returns 0 if login is successful, 1 if login or password is incorrect, otherwise returns -1 </returns>
    public int TryLogin (string login, string password)
    {
        onLoginStarted();
        var code = -1;
        try
        {
            var authInfo = new AuthenticationInfo();
            authInfo.login = BasicEncryptor.Encrypt(login, true);
            // An empty password, as social logins use, is sent as an empty string; any other value
            // is encrypted.
            authInfo.password = password == string.Empty ? string.Empty : BasicEncryptor.Encrypt(password, true);
            var response = service.authenticateUser(authInfo);
            switch (response.code)
            {
                case 0:
                    // Only the credentials are set here; name, score and position come from the
                    // server through UpdateUser in onLoginSuccess.
                    user.login = login;
                    user.password = password;
                    onLoginSuccess();
                    code = 0;
                    break;
                case 1:
                    var languageItem = MultyLanguages.MultyLanguageSystem.GetLanguageItem("auth_incorrectlogpass");
                    onLoginFailed(languageItem.text);
                    code = 1;
                    break;
                default:
                    onLoginFailed(MultyLanguages.MultyLanguageSystem.GetLanguageItem("auth_unknown_error").text);
                    code = -1;
                    break;
            }

        }
        catch (System.Exception ex)
        {
            onLoginFailed(ex.Message);
            code = -1;
        }
        return code;
    }

    /// <summary>
    /// Runs the same login as TryLogin without blocking: the request goes out asynchronously and
    /// the coroutine turns whatever reply arrives, or the timeout, into the success or failure
    /// events.
    /// </summary>
    public void TryLoginAsync (string login, string password)
    {
        logging = true;
        // A fresh status of -1 means that if no reply comes, the coroutine reports the
        // unknown-error message.
        loggingResponse = new ResponseStatus() { code = -1 };
        // Starting the coroutine before the request means the wait is already running when the
        // reply event fires.
        StartCoroutine(_tryLoginAsync(login, password));

        onLoginStarted();

        try
        {
            AuthenticationInfo authInfo = new AuthenticationInfo();
            authInfo.login = BasicEncryptor.Encrypt(login, true);
            authInfo.password = password == string.Empty ? string.Empty : BasicEncryptor.Encrypt(password, true);
            // The handler is added on each call and removes itself in onAuthenrificateUserAsync
            // once a reply arrives.
            service.authenticateUserCompleted += onAuthenrificateUserAsync;
            service.authenticateUserAsync(authInfo);
        }
        catch (System.Exception ex)
        {
            logging = false;
            onLoginFailed(ex.Message);
            Debug.Log(ex);
        }
    }

    private IEnumerator _tryLoginAsync (string login, string password)
    {
        // The budget is spent by summing frame times, so at 60 frames per second it lasts about
        // 300 frames; the loop ends early as soon as logging is cleared.
        float t = 5f;
        while (logging && t > 0)
        {
            t -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // After a timeout, loggingResponse still holds the -1 set in TryLoginAsync unless a late
        // reply has replaced it.
        switch (loggingResponse.code)
        {
            case 0:
                user.login = login;
                user.password = password;
                onLoginSuccess();
                break;
            case 1:
                var languageItem = MultyLanguages.MultyLanguageSystem.GetLanguageItem("auth_incorrectlogpass");
                onLoginFailed(languageItem.text);
                break;
            default:
                onLoginFailed(MultyLanguages.MultyLanguageSystem.GetLanguageItem("auth_unknown_error").text);
                break;
        }
    }

    void onAuthenrificateUserAsync (object sender, authenticateUserCompletedEventArgs args)
    {
        // Unsubscribing first means each async login reply is handled once, by the call that
        // subscribed.
        service.authenticateUserCompleted -= onAuthenrificateUserAsync;
        loggingResponse = args.Result;
        logging = false;
    }

    /// <summary>
    /// Log out local user from MathRun server
    /// </summary>
    public void LogOut ()
    {
        // Only local state is cleared; no request goes to the server.
        _isLoggedIn = false;
        PlayerPrefs.DeleteKey("m_login");
        PlayerPrefs.DeleteKey("m_score");
        PlayerPrefs.DeleteKey("m_position");
        // Each provider is checked on its own, so a user logged in through several networks is
        // logged out of all of them.
        if (SoomlaProfile.IsLoggedIn(Provider.TWITTER))
            SoomlaProfile.Logout(Provider.TWITTER);
        if (SoomlaProfile.IsLoggedIn(Provider.FACEBOOK))
            SoomlaProfile.Logout(Provider.FACEBOOK);
        if (SoomlaProfile.IsLoggedIn(Provider.GOOGLE))
            SoomlaProfile.Logout(Provider.GOOGLE);
        // A blank user replaces the old one, so later requests carry no credentials until the next
        // login.
        user = new MathRunLocalUser();
        ServerEvents.onLoggedOut.Invoke();
    }

    public bool IsLoggedIn ()
    {
        return _isLoggedIn;
    }
    //UploadScore
    /// <summary>
    /// Upload scores and checks id upload successful
    /// </summary>
    /// <param name="score"></param>
    public void UploadScore (int score)
    {
        // The score goes out with the stored credentials through processTOP; the reply is not
        // checked, so success is reported whenever the call returns without an exception.
        onUploadScoreStarted();
        try
        {
            var request = new TOPRequest();
            request.login = BasicEncryptor.Encrypt(user.login, true);
            request.password = BasicEncryptor.Encrypt(user.password, true);
            request.score = score;
            var response = service.processTOP(request);
            onUploadScoreSuccess();
        }
        catch (System.Exception ex)
        {
            onUploadScoreFailed(ex.Message);
        }
    }
    /// <summary>
    /// Sends only a record count, no credentials, and converts each returned entry; for size 10 the
    /// server decides how many entries actually come back. Returns null on any exception.
    /// </summary>
    public RecordInfo[] LoadTOPRecords (int size)
    {
        try
        {
            var request = new TOPRequest();
            request.recordsCount = size;
            var tTopUsersInfo = service.processTOP(request).TOPUserInfo;
            var tRecords = new RecordInfo[tTopUsersInfo.Length];
            for (int i = 0; i < tRecords.Length; ++i)
            {
                tRecords[i] = TOPUserInfoToRecordInfo(tTopUsersInfo[i]);
            }
            return tRecords;
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Empty login or password are sent as empty strings, not encrypted; with the defaults the
    /// request just asks for size TOP entries.
    /// </summary>
    public void UpdatetopResponseAsync (int size, string login = "", string password = "", int score = 0)
    {
        onUpdatetopResponseAsyncStarted();
        // The coroutine sets updatingTop to true as soon as it starts, so the flag is raised
        // before the request below is sent.
        StartCoroutine(_updatetopResponseAsync());
        try
        {
            TOPRequest request = new TOPRequest();
            request.login = login != string.Empty ? BasicEncryptor.Encrypt(login, true) : string.Empty;
            request.password = password != string.Empty ? BasicEncryptor.Encrypt(password, true) : string.Empty;
            request.recordsCount = size;
            request.score = score;
            // Removing then adding keeps exactly one handler on the proxy event however many times
            // this method is called.
            service.processTOPCompleted -= updateTopAsyncHandle;
            service.processTOPCompleted += updateTopAsyncHandle;
            service.processTOPAsync(request);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
            onUpdatetopResponseAsyncFailed(ex.Message);
        }
    }



    /// <summary>
    /// Stores the TOP reply for topUsersRecordsInfo and then calls UpdateUser, which makes a
    /// separate blocking TOP request to refresh the local user's name, score and position.
    /// </summary>
    void updateTopAsyncHandle(object sender, processTOPCompletedEventArgs args)
    {
        topResponse = args.Result;
        topResponse.CurrentUserInfo = args.Result.CurrentUserInfo;
        UpdateUser();
        topResponse.topSize = args.Result.topSize;
        topResponse.TOPUserInfo = args.Result.TOPUserInfo;
        updatingTop = false;
    }

    private IEnumerator _updatetopResponseAsync ()
    {
        updatingTop = true;
        // Waits at most about five seconds of frame time for updateTopAsyncHandle to clear the
        // flag.
        float t = 5f;
        while (updatingTop && t > 0)
        {
            t -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // The done event fires even after a timeout or a failed send; it then carries the entries
        // of the previous reply, or null if none has arrived.
        onUpdatetopResponseAsyncDone(topResponse.TOPUserInfo);
    }


    /// <summary>
    /// The parameter hides the topResponse field; only the parameter is read here.
    /// </summary>
    RecordInfo TOPUserInfoToRecordInfo (TOPResponseTOPUserInfo topResponse)
    {
        return new RecordInfo(topResponse.name, topResponse.score, topResponse.position);
    }
    //UpdateUser

    /// <summary>
    /// Updates user info to actual state
    /// </summary>
    public void UpdateUser ()
    {
        // The server query runs before the null check below; a failed query returns null and
        // leaves the user's stored values unchanged.
        var uInfo = GetCurrentUserInfo();
        if (user == null)
        {
            user = new MathRunLocalUser();
        }
        if (uInfo == null)
            return;
        // Only name, score, position and next score are copied; login and password stay as the
        // caller set them.
        user.name = uInfo.name;
        user.score = uInfo.score;
        user.position = uInfo.position;
        user.nextScore = uInfo.nextScore;
    }
    //GetCurrentUserInfo

    /// <summary>
    /// Gets current user info
    /// </summary>
    /// <returns></returns>
    public TOPResponseCurrentUserInfo GetCurrentUserInfo ()
    {
        // Sends only credentials, with an empty password kept empty, and returns just the
        // current-user part of the TOP reply, or null on any exception.
        try
        {
            var request = new TOPRequest();
            request.login = BasicEncryptor.Encrypt(user.login, true);
            request.password = user.password == string.Empty ? string.Empty : BasicEncryptor.Encrypt(user.password, true);
            var response = service.processTOP(request).CurrentUserInfo;
            return response;
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
            return null;
        }
    }

    /// <summary>
    /// Resets item balance
    /// </summary>
    public void ResetItemBalance (string itemId, int amount)
    {
        // Sends the amount as the server-side balance of itemId with a blocking call; the reply is
        // ignored and exceptions are only logged.
        try
        {
            var request = new ItemRequest();
            request.login = BasicEncryptor.Encrypt(user.login, true);
            request.password = BasicEncryptor.Encrypt(user.password, true);
            request.itemName = itemId;
            request.amout = amount;
            service.processItem(request);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public void ResetItemBalanceAsync (string itemId, int amount)
    {
        try
        {
            ItemRequest request = new ItemRequest();
            request.login = BasicEncryptor.Encrypt(user.login, true);
            request.password = BasicEncryptor.Encrypt(user.password, true);
            request.itemName = itemId;
            request.amout = amount;
            // Recorded before sending, so it names the item being sent even if the request then
            // fails.
            lastSyncedItemId = itemId;
            // Removing then adding keeps a single completion handler however many resets are
            // queued.
            service.processItemCompleted -= _onProcessItemAsyncCompleted;
            service.processItemCompleted += _onProcessItemAsyncCompleted;
            // The item id is passed as user state so the completion handler can tell which item
            // the reply belongs to.
            service.processItemAsync(request, itemId);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
        }
    }

    /// <summary>
    /// Reports each finished reset as its item id plus the server's result code through
    /// onResetItemBalanceFinished.
    /// </summary>
    void _onProcessItemAsyncCompleted (object sender, processItemCompletedEventArgs args)
    {
        // Reads of StoreItemRequest come here too; a reset carries its item id.
        if (args.UserState is string)
            onResetItemBalanceFinished((string)args.UserState, args.Result.code);
    }

    /// <summary>
    /// Sends achieved as state 1 and not achieved as 0 without a handler or user state, so the
    /// reply is not observed here.
    /// </summary>
    public void ResetAchievement (string achievementId, bool achieved)
    {
        AchievementRequest request = new AchievementRequest();
        request.achievementName = achievementId;
        request.login = BasicEncryptor.Encrypt(user.login, true);
        request.password = string.IsNullOrEmpty(user.password) ? string.Empty : BasicEncryptor.Encrypt(user.password, true);
        request.state = achieved ? 1 : 0;
        service.processAchievementAsync(request);
    }

    public bool GetAchievement (string acheievementId)
    {
        AchievementRequest request = new AchievementRequest();
        request.achievementName = acheievementId;
        request.login = BasicEncryptor.Encrypt(user.login, true);
        request.password = string.IsNullOrEmpty(user.password) ? string.Empty : BasicEncryptor.Encrypt(user.password, true);

        // Any result code above zero counts as achieved; zero or a negative code gives false.
        return service.processAchievement(request).code > 0;
    }

    public void GetAchievementAsync (string achievementId, UAction<string, bool> callBack)
    {
        // The request object is not kept; it stays alive through its proxy subscription and the
        // coroutine started on this component, and the callback runs only if a reply comes within
        // about five seconds.
        new AchievementItemRequest(this, achievementId, user, callBack);
    }

    /// <summary>
    /// Returns the server's result code as the balance when it is zero or more, 0 when the code is
    /// negative, and -1 when the call throws; a code of 7 gives 7, a code of -2 gives 0.
    /// </summary>
    public int GetItemBalance (string itemId)
    {
        try
        {
            ItemRequest request = new ItemRequest();
            request.login = BasicEncryptor.Encrypt(user.login, true);
            request.password = BasicEncryptor.Encrypt(user.password, true);
            request.itemName = itemId;
            var response = service.processItem(request);
            var code = response.code;
            if (code >= 0)
            {
                return code;
            }
            else
            {
                Debug.Log("Cannot get " + itemId + " balance");
                return 0;
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            return -1;
        }
    }

    //syncItems

    /// <summary>
    /// sends items in MathRun server that are used in amaunt of items
    /// </summary>
    public void UploadItemsFromSoomlaStoreToServer ()
    {
        // Pushes each local good's balance with one blocking call per item, skipping single-use
        // packs and ids in itemsSyncIgnoreItemsList; currency packs are not skipped here, unlike
        // the other sync methods.
        foreach (var item in StoreInfo.Goods)
        {
            if (item is SingleUsePackVG || itemsSyncIgnoreItemsList.Contains(item.ItemId))
                continue;
            server.ResetItemBalance(item.ItemId, StoreInfo.GetItemByItemId(item.ItemId).GetBalance());
            Debug.Log("Uploading soomla items to server : " + item.ItemId + " " + StoreInfo.GetItemByItemId(item.ItemId).GetBalance());
        }
        // The first currency in StoreInfo is uploaded after the goods as the only currency that is
        // synced.
        server.ResetItemBalance(StoreInfo.Currencies[0].ItemId, StoreInfo.Currencies[0].GetBalance());
    }

    public void UploadItemsFromSoomlaStoreToServerAsync ()
    {
        // Only the start event fires here; each reset then reports through
        // onResetItemBalanceFinished as its reply arrives.
        onUploadItemsToServerStarted();
        foreach (var item in StoreInfo.Goods)
        {
            if (item is SingleUsePackVG || item is VirtualCurrencyPack || itemsSyncIgnoreItemsList.Contains(item.ItemId))
                continue;
            // Each call overwrites lastSyncedItemId, so after the loop it holds the currency id
            // sent last.
            ResetItemBalanceAsync(item.ItemId, StoreInfo.GetItemByItemId(item.ItemId).GetBalance());
            Debug.Log("Uploading soomla items to server : " + item.ItemId + " " + StoreInfo.GetItemByItemId(item.ItemId).GetBalance());
        }
        ResetItemBalanceAsync(StoreInfo.Currencies[0].ItemId, StoreInfo.Currencies[0].GetBalance());
    }

    /// <summary>
    /// Pulls the server balance of each synced good and the first currency into the local store
    /// with blocking calls. A -1 from GetItemBalance, meaning the call threw, keeps the local
    /// balance, while a negative server code arrives as 0 and resets the local balance to 0.
    /// </summary>
    public void LoadItemsFromServerToSoomlaStore ()
    {
        foreach (var item in StoreInfo.Goods)
        {
            if (item is SingleUsePackVG || item is VirtualCurrencyPack || itemsSyncIgnoreItemsList.Contains(item.ItemId))
                continue;
            var itemId = (item as VirtualItem).ItemId;
            var balance = server.GetItemBalance(itemId);
            if (balance >= 0)
                StoreInfo.GetItemByItemId(itemId).ResetBalance(balance);
            Debug.Log("Loading soomla items from server : " + itemId + " " + balance);
        }
        var currencyBalance = server.GetItemBalance(StoreInfo.Currencies[0].ItemId);
        if (currencyBalance >= 0)
            StoreInfo.Currencies[0].ResetBalance(currencyBalance);
    }

    /// <summary>
    /// Starts one asynchronous balance read per synced good and one for the currency. When a reply
    /// arrives and the server value differs from the local one, the local value is pushed back, so
    /// the device wins: local 3 against server 5 resets the server to 3.
    /// </summary>
    public void SyncItems ()
    {
        foreach (var item in StoreInfo.Goods)
        {
            if (item is SingleUsePackVG || item is VirtualCurrencyPack || itemsSyncIgnoreItemsList.Contains(item.ItemId))
                continue;
            var stItem = new StoreItemRequest(this, item.ItemId, user,
                (request_itemId, request_itemBalance) =>
                {
                    if (StoreInventory.GetItemBalance(request_itemId) != request_itemBalance)
                    {
                        ResetItemBalanceAsync(request_itemId, StoreInventory.GetItemBalance(request_itemId));
                    }
                });

        }
        // The request uses the BYTES_CURRENCY id, but the comparison and the pushed value use the
        // balance of the first currency in StoreInfo.
        var stItem1 = new StoreItemRequest(this, MathRunStoreAsset.BYTES_CURRENCY.ItemId, user,
            (request_itemId, request_itemBalance) =>
            {
                if (StoreInfo.Currencies[0].GetBalance() != request_itemBalance)
                {
                    ResetItemBalanceAsync(request_itemId, StoreInfo.Currencies[0].GetBalance());
                }
            });
    }

    /// <summary>
    /// Asks for 10 news items and joins their texts with no separator; returns an empty string on
    /// any exception.
    /// </summary>
    public string LoadNews ()
    {
        try
        {
            NewsRequest request = new NewsRequest();
            request.count = 10;
            var response = service.getNews(request);
            string stringResponse = "";
            for (int i = 0; i < response.Length; ++i)
            {
                stringResponse += response[i].text;
            }
            return stringResponse;
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
            return string.Empty;
        }
    }

    #region Services Event Handles
    //Подготовка к работе
    private void onServerInitiated ()
    {
        // The event fires before the saved user is loaded; a null from LoadSaved means no user was
        // saved, and that case becomes a guest.
        ServerEvents.OnServerInitiated.Invoke();
        user = MathRunLocalUser.LoadSaved();
        if (user != null)
        {
            // This is the blocking login, so Start does not return until the server replies or the
            // call throws.
            Login(user.login, user.password);
        }
        else
        {
            user = new MathRunLocalUser();
            // A guest takes its score from the m_score preference, which LogOut deletes, so after
            // a logout this reads 0.
            user.score = PlayerPrefs.GetInt("m_score");
        }
    }
    //Попытка соц. Логина
    private void onSocialLoginStarted (Provider provider, bool auto, string payload)
    {
        // Only the start handler removes itself here; the finish, cancel and fail handlers stay
        // attached until one of them runs.
        ProfileEvents.OnLoginStarted -= onSocialLoginStarted;
    }
    //Успешная попытка соц. Логина
    private void onSocialLoginFinished (UserProfile profile, bool auto, string payload)
    {
        ProfileEvents.OnLoginFinished -= onSocialLoginFinished;
        ProfileEvents.OnLoginCancelled -= onSocialLoginCanceled;
        ProfileEvents.OnLoginFailed -= onSocialLoginFailed;
        // The provider name is added to the profile id so ids from different networks cannot
        // clash; profile id 123 on Facebook gives the login 123facebook.
        var sntype = profile.Provider == Provider.FACEBOOK ? "facebook" :
            profile.Provider == Provider.GOOGLE ? "googleplus" :
                profile.Provider == Provider.TWITTER ? "twitter" : string.Empty;
        var id = profile.ProfileId+sntype;
        // Social accounts use an empty password; a result of 1 means the login is unknown, so the
        // account is registered under the first and last names.
        var result = TryLogin(id, string.Empty);
        if (result == 1)
        {
            TryRegister(id, profile.FirstName + " " + profile.LastName, string.Empty);
        }
    }
    //Отмена соц. Логина
    private void onSocialLoginCanceled (Provider provider, bool auto, string payload)
    {
        ProfileEvents.OnLoginFinished -= onSocialLoginFinished;
        ProfileEvents.OnLoginCancelled -= onSocialLoginCanceled;
        ProfileEvents.OnLoginFailed -= onSocialLoginFailed;
        // A cancelled social login is reported through the normal login failure event with a
        // localized message.
        onLoginFailed(MultyLanguages.MultyLanguageSystem.GetLanguageItem("auth_canceled").text);
    }
    //Провал соц. Логина
    private void onSocialLoginFailed (Provider provider, string errorMessage, bool auto, string payload)
    {
        ProfileEvents.OnLoginFinished -= onSocialLoginFinished;
        ProfileEvents.OnLoginCancelled -= onSocialLoginCanceled;
        ProfileEvents.OnLoginFailed -= onSocialLoginFailed;
        onLoginFailed(MultyLanguages.MultyLanguageSystem.GetLanguageItem("auth_failed").text);
    }

    //Попытка регистрации
    private void onRegisterStarted ()
    {
        ServerEvents.OnRegisterStarted.Invoke();
    }
    //Провал регистрации
    private void onRegisterFailed (string message)
    {
        ServerEvents.OnRegisterFailed.Invoke(message);
    }
    //Успешная регистрация
    private void onRegisterSuccess ()
    {
        // UpdateUser runs before SaveLocal so the saved record includes the server's name, score
        // and position, and _isLoggedIn is set before the event so listeners already see the user
        // as logged in.
        UpdateUser();
        user.SaveLocal();
        _isLoggedIn = true;
        ServerEvents.OnRegisterSuccess.Invoke();
    }

    //Попытка входа
    private void onLoginStarted ()
    {
        ServerEvents.OnLoginStarted.Invoke();
    }
    //Успешный вход
    private void onLoginSuccess ()
    {
        // Same order as registration: refresh from the server, save locally, mark as logged in,
        // then notify.
        UpdateUser();
        user.SaveLocal();
        _isLoggedIn = true;
        ServerEvents.OnLoginSuccess.Invoke();
    }
    //Провал входа
    private void onLoginFailed (string message)
    {
        ServerEvents.OnLoginFailed.Invoke(message);
    }

    private void onUploadScoreStarted ()
    {
        ServerEvents.OnUploadScoreStarted.Invoke();
    }
    private void onUploadScoreSuccess ()
    {
        ServerEvents.OnUploadScoreSuccess.Invoke();
    }
    private void onUploadScoreFailed (string message)
    {
        Debug.Log("Score Upload Failed : "+message);
        ServerEvents.OnUploadScoreFailed.Invoke(message);
    }

    void onUpdatetopResponseAsyncStarted ()
    {
        ServerEvents.onUpdatetopResponseAsyncStarted.Invoke();
    }

    void onUpdatetopResponseAsyncFailed (string message)
    {
        ServerEvents.onUpdatetopResponseAsyncFailed.Invoke(message);
    }

    void onUpdatetopResponseAsyncDone (TOPResponseTOPUserInfo[] info)
    {
        ServerEvents.onUpdatetopResponseAsyncDone.Invoke(info);
    }

    private void onUploadItemsToServerStarted ()
    {
        ServerEvents.OnUploadItemsToServerStarted.Invoke();
    }
    private void onUploadItemsToServerFinished ()
    {
        ServerEvents.OnUploadItemsToServerFinished.Invoke();
    }

    private void onResetItemBalanceFinished (string itemId, int balance)
    {
        ServerEvents.onResetItemBalanceFinished.Invoke(itemId, balance);
    }
    #endregion
    /// <summary>
    /// One object per asynchronous achievement read; passing itself as user state lets its handler
    /// skip replies meant for other requests on the shared proxy event.
    /// </summary>
    private class AchievementItemRequest
    {
        private ResponseStatus response = new ResponseStatus();
        private string itemId;
        private bool processing;

        /// <summary>
        /// A no-op default, replaced by the caller's callback in both constructors.
        /// </summary>
        private UAction<string, bool> OnCompleted = new UAction<string, bool>((a, b) => { });

        public AchievementItemRequest (MonoBehaviour sender, string itemId, MathRunLocalUser user, UAction<string, bool> callBack)
        {
            this.itemId = itemId;
            OnCompleted = callBack;
            var request = new AchievementRequest();
            request.achievementName = itemId;
            request.login = BasicEncryptor.Encrypt(user.login, true);
            request.password = string.IsNullOrEmpty(user.password) ? string.Empty : BasicEncryptor.Encrypt(user.password, true);
            // The flag and the wait start before the request is sent, and the handler is attached
            // first, so a reply cannot arrive unseen.
            processing = true;
            sender.StartCoroutine(_waitProcessItem());
            service.processAchievementCompleted += _onResponseRecevied;
            service.processAchievementAsync(request, this);
        }

        /// <summary>
        /// This constructor only sends the new state; it attaches no handler and starts no wait.
        /// </summary>
        public AchievementItemRequest (MonoBehaviour sender, string itemId, MathRunLocalUser user, bool achieved, UAction<string, bool> callBack)
        {
            this.itemId = itemId;
            OnCompleted = callBack;
            var request = new AchievementRequest();
            request.achievementName = itemId;
            request.login = BasicEncryptor.Encrypt(user.login, true);
            request.password = string.IsNullOrEmpty(user.password) ? string.Empty : BasicEncryptor.Encrypt(user.password, true);
            request.state = achieved ? 1 : 0;
            service.processAchievementAsync(request, this);
        }

        public bool achieved
        {
            // Counts as achieved only when the stored result code is above zero.
            get { return response == null ? false : response.code > 0; }
        }

        IEnumerator _waitProcessItem ()
        {
            float t = 5f;
            while (t > 0 && processing)
            {
                t -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            // The callback runs only after a reply arrived; on a timeout nothing is called.
            if (!processing)
            {
                OnCompleted(itemId, achieved);
            }
        }

        void _onResponseRecevied (object sender, processAchievementCompletedEventArgs args)
        {
            if (args.UserState == this)
            {
                // The handler removes itself only when its own reply arrives.
                service.processAchievementCompleted -= _onResponseRecevied;
                processing = false;
                if (args.Cancelled)
                    return;
                else
                    response = args.Result;
            }
        }
    }

    /// <summary>
    /// One object per asynchronous balance request; it passes itself as user state and treats a
    /// non-null response as completion instead of a flag.
    /// </summary>
    private class StoreItemRequest
    {
        private ResponseStatus response;
        private string itemId;
        private bool processing;

        private UAction<string, int> OnCompleted = new UAction<string, int>((a, b) => { });

        public StoreItemRequest (MonoBehaviour sender, string itemId, MathRunLocalUser user, UAction<string, int> callBack)
        {
            this.itemId = itemId;
            OnCompleted = callBack;
            var request = new ItemRequest();
            request.itemName = itemId;
            request.login = BasicEncryptor.Encrypt(user.login, true);
            // The handler is attached before the request is sent, so the reply event cannot be
            // missed.
            service.processItemCompleted += _onResposeRecevied;
            request.password = string.IsNullOrEmpty(user.password) ? string.Empty : BasicEncryptor.Encrypt(user.password, true);
            sender.StartCoroutine(_waitProcessItem());
            service.processItemAsync(request, this);
        }

        /// <summary>
        /// This overload also sends an amount, so it writes the balance through the same reply
        /// path.
        /// </summary>
        public StoreItemRequest (MonoBehaviour sender, string itemId, int amount, MathRunLocalUser user, UAction<string, int> callBack)
        {
            this.itemId = itemId;
            OnCompleted = callBack;
            var request = new ItemRequest();
            request.itemName = itemId;
            request.amout = amount;
            request.login = BasicEncryptor.Encrypt(user.login, true);
            service.processItemCompleted += _onResposeRecevied;
            request.password = string.IsNullOrEmpty(user.password) ? string.Empty : BasicEncryptor.Encrypt(user.password, true);
            sender.StartCoroutine(_waitProcessItem());
            service.processItemAsync(request, this);
        }

        public int amount
        {
            // Returns the server's result code once a reply is stored, otherwise -1.
            get { return response == null ? -1 : response.code; }
        }

        IEnumerator _waitProcessItem ()
        {
            float t = 5f;
            // Waits up to about five seconds of frame time for the handler to store a response.
            while (t > 0 && response == null)
            {
                t -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            if (response != null)
            {
                OnCompleted(itemId, amount);
            }
        }

        void _onResposeRecevied (object sender, processItemCompletedEventArgs args)
        {
            if (args.UserState == this)
            {
                // A cancelled reply returns before removing the handler and leaves response null,
                // so the wait times out and the callback is not called.
                if (args.Cancelled)
                    return;
                service.processItemCompleted -= _onResposeRecevied;
                response = args.Result;
            }
        }
    }
}
