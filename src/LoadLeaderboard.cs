/*
 * When enabled, shows the online leaderboard. It stops with a no-internet banner if the server is
 * not set up or the device is offline. Otherwise it subscribes to the server's top-update events,
 * requests a top as large as its row count, and fills the rows at once from the records the server
 * already holds. The started, failed and done events show and hide a loading banner, and done
 * refills the rows. Share buttons get an anonymous text with the last and best score, and a
 * logged-in text that changes once the player's position is known.
 */
using MultyLanguages;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadLeaderboard : MonoBehaviour {

    /// <summary>
    /// One text per leaderboard row; the length of this array is also the top size requested from
    /// the server.
    /// </summary>
    [SerializeField] Text[] _scoresText;
    [SerializeField] Text _playerScore;
    [SerializeField] ShareButton[] shareButtons;

    private void OnEnable()
    {
        // On this early return no handlers are subscribed, so the removals in OnDisable have no
        // effect.
        if (!MathRunServer.isInitiated || Application.internetReachability == NetworkReachability.NotReachable)
        {
            UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner", MultyLanguageSystem.GetLanguageItem("no_internet").text, 1f);
            return;
        }
        UpdateShareAnonymText();
        // The first logged-in share text uses the scores; UpdateLeaderboard replaces it with a
        // position-based text when the player is logged in.
        UpdateShareLoggedInText(string.Format(MultyLanguageSystem.GetLanguageItem("leaderboard_share1").text, GamePlayDirector.gamePlayDirector.lastScore, PlayerPrefs.GetInt("m_score")));
        // Handlers are attached before the request so that events raised by it are not missed.
        ServerEvents.onUpdatetopResponseAsyncStarted += onLeaderboardUpdateStarted;
        ServerEvents.onUpdatetopResponseAsyncFailed += onLeaderboardUpdateFailed;
        ServerEvents.onUpdatetopResponseAsyncDone += onLeaderboardUpdated;
        // A logged-in player sends login, password and last score; otherwise empty credentials and
        // a score of 0 are sent.
        if (MathRunServer.server.IsLoggedIn())
            MathRunServer.server.UpdatetopResponseAsync(_scoresText.Length, MathRunServer.server.user.login, MathRunServer.server.user.password, GamePlayDirector.gamePlayDirector.lastScore);
        else
            MathRunServer.server.UpdatetopResponseAsync(_scoresText.Length, string.Empty, string.Empty, 0);
        // Fills the rows right away from the records held before this request completes;
        // onLeaderboardUpdated refills them when it is done.
        UpdateLeaderboard();
    }

    private void OnDisable()
    {
        ServerEvents.onUpdatetopResponseAsyncStarted -= onLeaderboardUpdateStarted;
        ServerEvents.onUpdatetopResponseAsyncFailed -= onLeaderboardUpdateFailed;
        ServerEvents.onUpdatetopResponseAsyncDone -= onLeaderboardUpdated;
        // Guarded so nothing is called when the windows system instance is null.
        if (UIWindowsSystem.uiWindowsSystem != null)
            UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingIcon").Popdown();
    }

    void onLeaderboardUpdateStarted()
    {
        // The banner is popped down again by the failure or done handler, or by OnDisable.
        UIWindowsSystem.uiWindowsSystem.PopupBanner("LoadingIcon", string.Empty, -1f);
    }

    /// <summary>
    /// The failure message is ignored, and the rows keep what UpdateLeaderboard wrote last.
    /// </summary>
    void onLeaderboardUpdateFailed(string message)
    {
        UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingIcon").Popdown();
    }

    void onLeaderboardUpdated(TOPResponseTOPUserInfo[] infos)
    {
        UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingIcon").Popdown();
        UpdateLeaderboard();
    }

    void UpdateLeaderboard()
    {
        RecordInfo[] recordinfo = MathRunServer.server.topUsersRecordsInfo;
        // A row is filled only when records exist, its index is below the server's top size, and
        // the record has a name and a positive score; otherwise it is blanked. Names longer than
        // 15 characters are cut to 15 and given an ellipsis: a 20-character name keeps
        // 20-(20-15)=15 characters, giving for example "3. ABCDEFGHIJKLMNO... 420".
        for (int i = 0; i < _scoresText.Length; i++)
            _scoresText[i].text = recordinfo != null && i < MathRunServer.server.topResponse.topSize && !string.IsNullOrEmpty(recordinfo[i].Name) && recordinfo[i].Score > 0 ? recordinfo[i].Position + ". " + ((!string.IsNullOrEmpty(recordinfo[i].Name) && recordinfo[i].Name.Length > 15) ? recordinfo[i].Name.Remove(recordinfo[i].Name.Length - (recordinfo[i].Name.Length - 15)) + "..." : recordinfo[i].Name) + " " + recordinfo[i].Score : string.Empty;
        // A refill stops the text still being written, so one coroutine writes the player's text.
        StopAllCoroutines();
        // When logged in, the player's name, best score and position are typed into the player
        // text by the WriteText coroutine, and the share text uses the player's position.
        if(MathRunServer.server.IsLoggedIn())
        {
            StartCoroutine(CoroutinesPresets.UI.TextCoroutines.WriteText(string.Join("\n", new[] {
                string.Format(MultyLanguageSystem.GetLanguageItem("leaderboard_you").text, MathRunServer.server.user.name),
                string.Format(MultyLanguageSystem.GetLanguageItem("leaderboard_best").text, MathRunServer.server.user.score),
                string.Format(MultyLanguageSystem.GetLanguageItem("leaderboard_pos").text, MathRunServer.server.user.position)
            }), 0.3f, _playerScore));
            // Random.Range with int bounds excludes the upper one, so the index is 0, 1 or 2 and
            // picks one of the three templates.
            UpdateShareLoggedInText(string.Format( 
                new[] 
                {
                    MultyLanguageSystem.GetLanguageItem("leaderboard_share2").text, 
                    MultyLanguageSystem.GetLanguageItem("leaderboard_share3").text, 
                    MultyLanguageSystem.GetLanguageItem("leaderboard_share4").text
                }[Random.Range(0, 3)], MathRunServer.server.user.position));
        }
        else
            StartCoroutine(CoroutinesPresets.UI.TextCoroutines.WriteText(MultyLanguageSystem.GetLanguageItem("leaderboard_loginregister").text, 0.3f, _playerScore));
    }

    /// <summary>
    /// Built from the last round's score and the best score stored under the m_score key; unlike
    /// the logged-in text, it never uses server data.
    /// </summary>
    public void UpdateShareAnonymText()
    {
        foreach (var btn in shareButtons)
            btn.anonymShareText = string.Format(MultyLanguageSystem.GetLanguageItem("leaderboard_share1").text, GamePlayDirector.gamePlayDirector.lastScore, PlayerPrefs.GetInt("m_score"));
    }

    /// <summary>
    /// Gives every share button the same logged-in text.
    /// </summary>
    public void UpdateShareLoggedInText(string text)
    {
        foreach (var btn in shareButtons)
            btn.loggedInShareText = text;
    }

}
