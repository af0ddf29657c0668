/*
 * Coroutine that types a string into a UI Text over a given time, either replacing the text or
 * appending to what it held at start, then sets the full string.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CoroutinesPresets.UI
{
    public class TextCoroutines
    {
        public static IEnumerator WriteText(string text, float time, Text textComponent, bool append = false)
        {
            float t = time;
            string componentText = textComponent.text;
            string entry = string.Empty;

            while (t > 0f)
            {
                t -= Time.deltaTime;
                // Keeps a prefix of the string that grows with elapsed time; for "Hello" over 1
                // second, at half time the index is 2, so "He" is shown.
                entry = text.Remove((int)Mathf.Lerp(0f, text.Length - 1, Mathf.InverseLerp(time, 0f, t)));
                
                textComponent.text = append ? componentText + entry : entry;
 
                yield return new WaitForEndOfFrame();
            }

            textComponent.text = append ? componentText + text : text;
        }
    }
}
