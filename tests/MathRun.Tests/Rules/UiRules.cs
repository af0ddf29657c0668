using System.Collections.Generic;
using Example;
using MultyLanguages;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MathRun.Tests.Rules
{
    public class UiRules
    {
        [Fact]
        public void NextAndPreviousLanguageWrapAroundTheListAndAreSaved()
        {
            RulesKit.Fresh();
            GameObject localization = new GameObject("Localization");
            localization.SetActive(false);
            localization.Add<Localization>();
            localization.SetActive(true);
            List<string> changes = new List<string>();
            Localization.OnChangeLanuage += (from, to) => changes.Add(from + ">" + to);
            int last = MultyLanguageSystem.languages.Length - 1;

            Localization.SetLanguage(MultyLanguageSystem.languages[last]);
            Localization.SetNextLanguage();
            Assert.Equal(0, MultyLanguageSystem.GetCurrentLanguageId());
            Localization.SetPreviousLanguage();
            Assert.Equal(last, PlayerPrefs.GetInt("language"));
            Localization.SetPreviousLanguage();
            Localization.SetNextLanguage();
            Assert.Equal(last, MultyLanguageSystem.GetCurrentLanguageId());
            Assert.Equal(new[] { "English>Hungarian", "Hungarian>English", "English>Hungarian", "Hungarian>Polish", "Polish>Hungarian" }, changes);
        }

        [Fact]
        public void AMessagePanelShowsItsTextThenHidesAfterTheDelay()
        {
            RulesKit.Fresh();
            UIMessageSystem system = RulesKit.Inactive<UIMessageSystem>("Messages");
            GameObject panel = new GameObject("TopBanner");
            UIMovingElement element = new UIMovingElement();
            RulesKit.Set(element, "m_name", "TopBanner");
            element.rectTransform = panel.AddComponent<RectTransform>();
            element.group = panel.AddComponent<CanvasGroup>();
            element.text = new GameObject("Text").AddComponent<Text>();
            element.hiddenPosition = new Vector3(0, 200, 0);
            RulesKit.Set(system, "m_movingUIElements", new[] { element });
            system.gameObject.SetActive(true);
            Assert.Equal(0f, element.group.alpha);

            system.ShowTopBanner("Hello", 1.5f);
            for (int i = 0; i < 50; i++)
                EngineHost.Step(0.025f);
            Assert.Equal("Hello", element.text.text);
            Assert.Equal(1f, element.group.alpha);
            Assert.Equal(Vector3.zero, element.rectTransform.anchoredPosition3D);
            for (int i = 0; i < 60; i++)
                EngineHost.Step(0.025f);
            Assert.Equal(0f, element.group.alpha);
            Assert.Equal(element.hiddenPosition, element.rectTransform.anchoredPosition3D);
        }
    }
}
