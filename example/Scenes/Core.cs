// Scene 1, core: the world (timers, connection checks; the game clock GameTime is no object), the
// languages, the item managers (charges last: UseChargeButton reads the last one
// enabled) and the skills, all before the store so that they load their saved amounts before it
// starts and hands out the first start's balances, then the input and the ads.
using UnityEngine;
using static Example.Build;

namespace Example
{
    static partial class Scene1
    {
        static readonly string[] Languages = { "German", "Russian", "Ukrainian", "Spanish", "Korean", "Chinese", "French",
            "Indonesian", "Portuguese", "Japanese", "Italian", "Thai", "Polish", "Hungarian" };

        static StoreController Store;

        static void BuildCore()
        {
            Obj("World").Add<World>();
            // The one text font, with a font of its own for the languages of other scripts.
            Font cjk = new Font { name = "Main_CJK" }, thai = new Font { name = "Main_Thai" };
            object[] fallbacks = System.Array.ConvertAll(Languages, l => (object)new object[] { "lang", l, "font",
                l == "Korean" || l == "Chinese" || l == "Japanese" ? cjk : l == "Thai" ? thai : TextFont });
            Obj("Localization").Add<Localization>("languageFonts",
                new object[] { new object[] { "_originFont", TextFont, "_fallbackFonts", fallbacks } });
            Obj("EnergyPointsManager").Add<EnergyPointsManager>();
            Obj("BytesCurrencyManager").Add<BytesCurrencyManager>("_maxAmount", 0);
            Obj("ChargesManager").Add<ChargesManager>();
            Obj("SkillsManager").Add<SkillsManager>();
            Store = Obj("StoreController").Add<StoreController>();
            Obj("InputController").Add<InputController>();
            Obj("AdvertismentManager").Add<AdvertismentManager>();
        }
    }
}
