/*
 * Each time the window is enabled, it refills its child achievement rows from the shared
 * achievement list, pairing row i with list entry i, and shows how many are achieved out of the
 * whole list.
 */
using MultyLanguages;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsWindow : MonoBehaviour {

    AchievementElement[] achievements;
    public Sprite lockedAchievementSprite;
    public Sprite unlockedAchievementSprite;
    [SerializeField] Text achievementsOpened;

    private void OnEnable()
    {
        achievements = GetComponentsInChildren<AchievementElement>();
        int achivedCount = 0;
        // The loop stops at the shorter of the two lists, so the achieved count covers only the
        // entries shown, while the total below uses the full list.
        for (int i = 0; i < achievements.Length && i < Achievements.achievements.all_achievements.Count; i++)
        {
            Achievements.achievements.all_achievements[i].CheckCondition();
            achievements[i].SetImage((Sprite)Achievements.achievements.all_achievements[i].img);
            achievements[i].title.text = Achievements.achievements.all_achievements[i].name;
            achievements[i].text.text = Achievements.achievements.all_achievements[i].achieveMessage;
            achievements[i].SetLockerImage(Achievements.achievements.all_achievements[i].achived ? unlockedAchievementSprite : lockedAchievementSprite);
            if (Achievements.achievements.all_achievements[i].achived)
                achivedCount++;
        }
        if(achievementsOpened!=null)
            achievementsOpened.text = string.Format(MultyLanguageSystem.GetLanguageItem("ach_openedtotal"), achivedCount, Achievements.achievements.all_achievements.Count);
    }
}
