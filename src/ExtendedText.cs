/*
 * A Text that displays the first of the localized items passed to it.
 */
using UnityEngine.UI;
using MultyLanguages;

public class ExtendedText : Text, ILocalizable
{
    public virtual void SetTexts(params LanguageItem[] langItem)
    {
        // Callers must pass at least one item, since index 0 is read.
        text = langItem[0];
    }
}
