/*
 * Shows the end-of-round stats when enabled. The last and best score are typed out. A line
 * comparing the player with others is filled in once the server returns the player's top position,
 * or a login or no-internet prompt is shown instead. Currency lines follow in sequence through
 * World timers: crypts earned, then the store balance. Share buttons get an anonymous text at once
 * and a logged-in text built from the comparison value.
 */
using MultyLanguages;
using UnityEngine;
using UnityEngine.UI;
using CoroutinesPresets.UI;
using Soomla.Store;

public class StatsWindow : MonoBehaviour
{
    [SerializeField] Text playerScoreText;
    [SerializeField] Text playerBestScore;
    [SerializeField] Text smartText;
    [SerializeField] Text currencyText;

    [SerializeField] ShareButton[] shareButtons;

    private void OnEnable()
    {
        UpdateShareAnonymText();
        // World.IsInternetAvialable also raises World's connectivity events if the state changed
        // since its last check.
        if (World.IsInternetAvialable())
        {
            if (MathRunServer.server.IsLoggedIn())
            {
                // Only this logged-in branch shows the loading banner and subscribes; OnDisable
                // hides the banner and unsubscribes in every case.
                UIWindowsSystem.uiWindowsSystem.PopupBanner("LoadingIcon", string.Empty, -1f);
                ServerEvents.onUpdatetopResponseAsyncDone += onInfoUpdated;
                // Обновляем топ и ищем индекс игрока в топе и обновляем инфо о нем
                MathRunServer.server.UpdatetopResponseAsync(0, MathRunServer.server.user.login, MathRunServer.server.user.password, MathRunServer.server.user.score);
                // Set now from the server data already held, and set again in onInfoUpdated once
                // the fresh position arrives.
                UpdateShareLoggedInText();
            }
            else
                StartCoroutine(TextCoroutines.WriteText(MultyLanguageSystem.GetLanguageItem("ask_login").text, 0.5f, smartText));
        }
        else
            StartCoroutine(TextCoroutines.WriteText(MultyLanguageSystem.GetLanguageItem("no_internet").text, 0.5f, smartText));
        StartCoroutine(TextCoroutines.WriteText(string.Format(MultyLanguageSystem.GetLanguageItem("stats_score").text, GamePlayDirector.gamePlayDirector.lastScore), 0.2f, playerScoreText));
        StartCoroutine(TextCoroutines.WriteText(string.Format(MultyLanguageSystem.GetLanguageItem("stats_best").text, PlayerPrefs.GetInt("m_score")), 0.2f, playerBestScore));
        smartText.text = string.Empty;
        StartCoroutine(TextCoroutines.WriteText(string.Format(MultyLanguageSystem.GetLanguageItem("stats_score").text, GamePlayDirector.gamePlayDirector.lastScore), 0.2f, currencyText));
        // Queued on World's static timer list, which World.Update ticks and prunes;
        // ShowCryptsAdded queues ShowCryptsTotal the same way, so the two currency lines come in
        // order.
        World.timers.Add(new Timer(0.25f, ShowCryptsAdded));
    }

    private void OnDisable()
    {
        // Guarded so nothing is called when the windows system instance is null.
        if (UIWindowsSystem.uiWindowsSystem != null)
            UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingIcon").Popdown();
        ServerEvents.onUpdatetopResponseAsyncDone -= onInfoUpdated;
    }

    void onInfoUpdated(TOPResponseTOPUserInfo[] infos)
    {
        UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingIcon").Popdown();
        // The comparison is shown with one decimal place, for example 75.0.
        StartCoroutine(TextCoroutines.WriteText(string.Format(MultyLanguageSystem.GetLanguageItem("stats_smarter").text, ComparePlayerSmartness().ToString("#0.0")), 0.5f, smartText));
        UpdateShareLoggedInText();
    }

    private float ComparePlayerSmartness()
    {
        float answer = 0f;
        // With the arguments reversed, InverseLerp gives 1 - (position-1)/topSize, clamped to
        // 0..1: position 1 gives 100, and position 51 in a top of 200 gives 1 - 50/200 = 0.75, so
        // 75.
        answer = Mathf.Lerp(0f, 100f, Mathf.InverseLerp(MathRunServer.server.topResponse.topSize, 0f, MathRunServer.server.user.position - 1));
        return answer;
    }

    public void UpdateShareAnonymText()
    {
        foreach (var btn in shareButtons)
            btn.anonymShareText = string.Format(MultyLanguageSystem.GetLanguageItem("stats_share1").text, GamePlayDirector.gamePlayDirector.lastScore, PlayerPrefs.GetInt("m_score"));
    }

    public void UpdateShareLoggedInText()
    {
        foreach (var btn in shareButtons)
            btn.loggedInShareText = string.Format(new[] 
                    {
                        MultyLanguageSystem.GetLanguageItem("stats_share2").text, 
                        MultyLanguageSystem.GetLanguageItem("stats_share3").text, 
                        MultyLanguageSystem.GetLanguageItem("stats_share4").text, 
                        MultyLanguageSystem.GetLanguageItem("stats_share5").text,  
                    }[Random.Range(0,4)], ComparePlayerSmartness().ToString("#0.0"));
    }
    

    void ShowCryptsAdded()
    {
        // Crypts earned are the last score plus the quality score; the leading newline puts this
        // line below the earlier currency text.
        StartCoroutine(TextCoroutines.WriteText(string.Format("\n" + MultyLanguageSystem.GetLanguageItem("stats_crypts_added").text, GamePlayDirector.gamePlayDirector.lastScore + GamePlayDirector.gamePlayDirector.qualityScore), 0.2f, currencyText, true));
        World.timers.Add(new Timer(0.25f, ShowCryptsTotal));
    }

    void ShowCryptsTotal()
    {
        // The balance is read from the store inventory for the bytes currency item.
        StartCoroutine(TextCoroutines.WriteText(string.Format("\n" + MultyLanguageSystem.GetLanguageItem("stats_crypts_total").text, StoreInventory.GetItemBalance(MathRunStoreAsset.BYTES_CURRENCY.ItemId)), 0.2f, currencyText, true));
    }
}
