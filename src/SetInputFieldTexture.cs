/*
 * One frame after start, finds the input field's caret child by its generated name, shifts it 15
 * right and 20 up, and gives its renderer the default UI material with a white texture.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class SetInputFieldTexture : UIBehaviour
{

    public InputField inputField;

    IEnumerator Start()
    {
        yield return null;

        if (inputField == null)
            inputField = GetComponent<InputField>();
        if (inputField != null)
        {
            Transform caretGO = inputField.transform.FindChild(inputField.transform.name + " Input Caret");
            caretGO.localPosition += new Vector3(15f, 20f, 0f);
            caretGO.GetComponent<CanvasRenderer>().SetMaterial(Graphic.defaultGraphicMaterial, Texture2D.whiteTexture);
        }
    }
}
