/*
 * Buys energy only when energy is not already full; otherwise it shows the localized "energy_full"
 * banner for 2 seconds.
 */
using UnityEngine;
using Soomla.Store;

public class EnergyStoreItem: StoreItem
{
    public void Buy()
    {
        if (EnergyPointsManager.energyManager.Amount != EnergyPointsManager.energyManager.MaxAmount)
        {
            base.Buy();
        }
        else
        {
            UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner", (string)MultyLanguages.MultyLanguageSystem.GetLanguageItem("energy_full"), 2.0f);
        }
    }
}
