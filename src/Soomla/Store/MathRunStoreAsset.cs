/*
 * Declares the in-app store catalogue for Soomla's IStoreAssets: one virtual currency, a 100-unit
 * currency pack, single-use goods bought with money or with the currency, a five-item charge point
 * pack, and two lifetime goods. The Get methods return these static instances as arrays. The
 * string fields hold market product ids for PurchaseWithMarket, separate from the item id each
 * constructor receives.
 */
using UnityEngine;
using Soomla.Store;
namespace Soomla.Store
{
    public class MathRunStoreAsset : IStoreAssets
    {

        #region Virtual Goods
        public static string full_enegy_id = "full_energy";
        public static string charge_id = "charge_point";
        public static string freeze_skill_id = "freeze_skill";
        public static string skip_skill_id = "skip_skill";
        public static string no_ads_id = "no_ads";
        public static string unlim_energy_id = "unlimited_energy";
        public static string five_charge_points_pack = "five_charge_points";
        #endregion

        #region Currencies
        /// <summary>
        /// Static initializers run in textual order, so this currency and the product id strings
        /// must stay above the items that read them; placed below, they would still be null when
        /// read.
        /// </summary>
        public static VirtualCurrency BYTES_CURRENCY = new VirtualCurrency(
            "CRYPTS",
            "CRYPTS CURRENCY",
            "CRYPTS"
        );
        #endregion

        #region Currency packs

        public static string one_handred_currency_pack_id = "100_crypts";
        /// <summary>
        /// Credits 100 units of the currency identified by BYTES_CURRENCY's ItemId for a market
        /// purchase priced at 1.99.
        /// </summary>
        public static VirtualCurrencyPack ONE_HUNDRED_CURRENCY_PACK = new VirtualCurrencyPack(
            "100 CRYPTS",
            "100 CRYPTS PACK",
            "100 CRYPTS PACK",
            100,
            ((VirtualItem)BYTES_CURRENCY).ItemId,
            new PurchaseWithMarket(one_handred_currency_pack_id, 1.99)
        );

        #endregion

        #region Virtul goods

        public static SingleUseVG FULL_ENERGY = new SingleUseVG(
            "FULL ENERGY",
            "FILLS ENERGY",
            "FULL ENERGY",
            new PurchaseWithMarket(full_enegy_id, 0.99)
        );

        public static SingleUseVG SINGLE_CHARGE_POINT = new SingleUseVG(
            "REVIVE POINT",
            "ONE CHARGE POINT",
            "ONE CHARGE POINT",
            new PurchaseWithMarket(charge_id, 0.99)
        );

        /// <summary>
        /// Bought with 90 units of the in-game currency instead of through the market; SKIP_SKILL
        /// below costs 160.
        /// </summary>
        public static SingleUseVG FREEZE_SKILL = new SingleUseVG(
            "FREEZE SKILL",
            "ONE FREEZE SKILL",
            "ONE FREEZE SKILL",
            new PurchaseWithVirtualItem(((VirtualItem)BYTES_CURRENCY).ItemId,90)
        );

        public static SingleUseVG SKIP_SKILL = new SingleUseVG(
            "SKIP SKILL",
            "SKIPS BLOCK IF YOU CANNOT SOLVE IT",
            "ONE SKIP SKILL",
            new PurchaseWithVirtualItem(((VirtualItem)BYTES_CURRENCY).ItemId,160)
        );

        /// <summary>
        /// Grants five units of the good whose ItemId it reads from SINGLE_CHARGE_POINT, so that
        /// field has to be initialized above this one.
        /// </summary>
        public static SingleUsePackVG FIVE_CHARGE_POINTS = new SingleUsePackVG(
            ((VirtualItem)SINGLE_CHARGE_POINT).ItemId,
            5,
            "5 REVIVE POINTS",
            "FIVE REVIVE POINTS",
            "FIVE CHARGE POINTS",
            new PurchaseWithMarket(five_charge_points_pack, 1.99)
        );
        #endregion

        #region lifetime

        public static VirtualGood NO_ADS = new LifetimeVG(
            "No ads",
            "Hide ads once and forever!",
            "NO ADS",
            new PurchaseWithMarket(no_ads_id, 2.99)
        );

        public static VirtualGood UNLIMITED_ENERGY = new LifetimeVG(
            "Unlimited energy",
            "No more waiting for the next charge!",
            "Unlimited energy",
            new PurchaseWithMarket(unlim_energy_id, 4.99)
        );
        #endregion

        /** IStoreAssets overrides **/
        public int GetVersion()
        {
            // Returns a fixed catalogue version of 3.
            return 3;
        }

        public VirtualCurrency[] GetCurrencies()
        {
            return new VirtualCurrency[]{BYTES_CURRENCY};
        }

        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            return new VirtualCurrencyPack[]{
                ONE_HUNDRED_CURRENCY_PACK
            };
        }

        public VirtualGood[] GetGoods()
        {
            // NO_ADS and UNLIMITED_ENERGY are typed as VirtualGood but built as LifetimeVG, so
            // they sit in the same array as the single-use goods and the pack.
            return new VirtualGood[]{FULL_ENERGY, SINGLE_CHARGE_POINT, FREEZE_SKILL, SKIP_SKILL,FIVE_CHARGE_POINTS, NO_ADS, UNLIMITED_ENERGY};
        }

        public VirtualCategory[] GetCategories()
        {
            // No categories are defined, so an empty array is returned.
            return new VirtualCategory[0];
        }
    }
}
