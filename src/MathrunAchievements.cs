/*
 * Keeps achievement flags in step with the game server. On login each achievement's state is
 * fetched; on logout achieved ones are bound and cleared; on registration local ones are sent. A
 * newly achieved one shows a banner and is reported while logged in. Start calls Achievements.Init
 * before the login handling that reads the achievement list.
 */
using UnityEngine;
using UnityEngine.Events;

public class MathrunAchievements:MonoBehaviour
{
    private void OnEnable()
    {
        AchievementsEvents.OnAchivmentAchived += onAchivmentAchived;
        ServerEvents.OnRegisterSuccess += onRegisterd;
        ServerEvents.onLoggedOut += onLoggedOut;
    }

    private void OnDisable()
    {
        AchievementsEvents.OnAchivmentAchived -= onAchivmentAchived;
        ServerEvents.OnRegisterSuccess -= onRegisterd;
        ServerEvents.onLoggedOut -= onLoggedOut;
    }

    private void Start()
    {
        Achievements.Init(new MathrunAchivmentsAsset());
        // Covers a session that is already logged in when Start runs, since the subscription that
        // follows only reacts to later logins.
        if (MathRunServer.server.IsLoggedIn())
            onLoggedIn();
        // Subscribed in Start and removed in OnDestroy, unlike the other handlers.
        ServerEvents.OnLoginSuccess += onLoggedIn;
    }

    private void OnDestroy()
    {
        ServerEvents.OnLoginSuccess -= onLoggedIn;
    }

    private void onLoggedIn()
    {
        
        foreach (Achievement a in Achievements.achievements.all_achievements)
            MathRunServer.server.GetAchievementAsync(a.achivmentId, (id, value) => {
                Achievements.achievements.GetAchievementByAchievementId(id).achived = value;
            });
    }

    private void onLoggedOut()
    {
        foreach (Achievement a in Achievements.achievements.all_achievements)
        {
            // Bind runs before the flag is cleared, so it still sees the achievement as achieved.
            if (a.achived)
                a.Bind();
            a.achived = false;
        }
    }

    private void onRegisterd()
    {
        foreach (Achievement a in Achievements.achievements.all_achievements)
        {
            // Only achievements already flagged locally are sent, each with true.
            if (a.achived)
                MathRunServer.server.ResetAchievement(a.achivmentId, true);
        }
    }

    private void onAchivmentAchived(Achievement achivment, string payload)
    {
        // The banner text fills the "ach_achieved" format string with the achievement name and
        // uses duration 2f; the image is then set on the same named banner.
        UIWindowsSystem.uiWindowsSystem.PopupBanner("AchievementBanner",
            string.Format((string)MultyLanguages.MultyLanguageSystem.GetLanguageItem("ach_achieved"), achivment.name)
            , 2f);
        UIWindowsSystem.uiWindowsSystem.GetBanner("AchievementBanner").SetImage((Object)achivment.img);

        if (MathRunServer.server.IsLoggedIn())
        {
            MathRunServer.server.ResetAchievement(achivment.achivmentId, true);
        }
    }
}
