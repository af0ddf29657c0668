// Scene 1, store: the store screen's items with their buy buttons and restore, the energy and
// charge counts, the skill and charge buttons of the game screens and the random present.
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static partial class Scene1
    {
        static void BuildStore()
        {
            // Each item shows its name, description, price and amount; Buy<Item> buys it.
            StoreItem<EnergyStoreItem>("FullEnergy", MathRunStoreAsset.FULL_ENERGY.ItemId);
            StoreItem<StoreItem>("Charge", MathRunStoreAsset.SINGLE_CHARGE_POINT.ItemId);
            StoreItem<StoreItem>("FiveCharges", MathRunStoreAsset.FIVE_CHARGE_POINTS.ItemId);
            StoreItem<StoreItem>("Freeze", MathRunStoreAsset.FREEZE_SKILL.ItemId);
            StoreItem<StoreItem>("Skip", MathRunStoreAsset.SKIP_SKILL.ItemId);
            StoreItem<StoreItem>("NoAds", MathRunStoreAsset.NO_ADS.ItemId);
            StoreItem<StoreItem>("UnlimitedEnergy", MathRunStoreAsset.UNLIMITED_ENERGY.ItemId);
            StoreItem<StoreItem>("Crypts", MathRunStoreAsset.ONE_HUNDRED_CURRENCY_PACK.ItemId);
            Button("Restore", StoreScreen, Store, "RestoreTransactions");

            // Energy on the main menu and in the store: points of the maximum, and the bar.
            foreach (Transform screen in new[] { MainMenuScreen, StoreScreen })
            {
                Label("Energy", screen).gameObject.Add<EnergyPointsText>("_text", "_POINTS/_MAX");
                GameObject bar = Ui("EnergyBar", screen);
                GameObject unlimited = Ui("Unlimited", bar.transform);
                unlimited.AddComponent<Image>().sprite = new Sprite { name = "Infinity" };
                bar.Add<EnergyBar>("m_Bar", Ui("Fill", bar.transform).transform, "infinity_holder", unlimited);
            }

            // The skills of the game screen, with their counts.
            foreach (string skill in new[] { "Freeze", "Skip" })
            {
                Button button = Button(skill, GameScreen);
                UseSkillButton use = button.gameObject.Add<UseSkillButton>("skillKey", skill, "_amountText", Label("Count", button.transform));
                button.onClick.AddPersistentCall(use, "Use");
            }
            Ui("FreezeTimer", GameScreen).Add<FreezeTimerText>().font = TextFont;

            // Game over: a charge continues the run (with the count of charges left).
            Button charge = Button("Continue", GameOverScreen);
            UseChargeButton useCharge = charge.gameObject.Add<UseChargeButton>();
            charge.onClick.AddPersistentCall(useCharge, "UseCharge");
            useCharge.onUseCharge.AddPersistentCall(Menu, "Continue");
            useCharge.onUseCharge.AddPersistentCall(MenuAnimator, "SetTrigger", "Continue");
            charge.gameObject.Add<StoreItem>("itemId", MathRunStoreAsset.SINGLE_CHARGE_POINT.ItemId, "m_amount", Label("Charges", charge.transform));
            Text countdown = Label("Countdown", ContinueScreen);
            countdown.gameObject.Add<ContinueMenu>("m_text", countdown);

            // The present: after an ad, one of these at random, then a wait.
            Button present = Button("Present", MainMenuScreen);
            present.onClick.AddPersistentCall(present.gameObject.Add<RandomPresent>("_presents", new object[]
            {
                Present(MathRunStoreAsset.FREEZE_SKILL.ItemId, 1, 3),
                Present(MathRunStoreAsset.SKIP_SKILL.ItemId, 1, 3),
                Present(MathRunStoreAsset.SINGLE_CHARGE_POINT.ItemId, 1, 3),
                Present(MathRunStoreAsset.BYTES_CURRENCY.ItemId, 10, 50),
            }), "GiveRandomPresent");
        }

        static void StoreItem<T>(string name, string itemId) where T : StoreItem
        {
            GameObject item = Ui(name, StoreScreen);
            T store = item.Add<T>("itemId", itemId, "m_name", Label("Name", item.transform),
                "m_description", Label("Description", item.transform), "m_price", Label("Price", item.transform),
                "m_amount", Label("Amount", item.transform));
            Button("Buy" + name, item.transform, store, "Buy");
        }

        static object[] Present(string itemId, int min, int max)
        {
            return new object[] { "itemId", itemId, "min", min, "max", max };
        }
    }
}
