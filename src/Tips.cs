/*
 * Supplies localized loading tips: each read of tips builds a fresh array from the tip1 to tip4
 * language items, so the text follows the current language.
 */
using UnityEngine;

public static class Tips {

    private static string[] _tips;

    public static string[] tips {
        get {
            _tips = new string[] {
                MultyLanguages.MultyLanguageSystem.GetLanguageItem("tip1").text,
                MultyLanguages.MultyLanguageSystem.GetLanguageItem("tip2").text,
                MultyLanguages.MultyLanguageSystem.GetLanguageItem("tip3").text,
                MultyLanguages.MultyLanguageSystem.GetLanguageItem("tip4").text,
            };
            return _tips;
        }
    }

    public static string GetRandomTip() {
        // Picks an index from 0 to 3, since the int Random.Range excludes its upper bound.
        return tips[Random.Range(0, tips.Length)];
    }

}
