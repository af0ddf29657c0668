using UnityEngine;

public class UGUIElementPro : MonoBehaviour {
    /// <summary>
    /// Flips the object between active and inactive, reading its own state.
    /// </summary>
    public void SetActivity() {
        if (gameObject.activeSelf) {
            gameObject.SetActive(false);
        }
        else {
            gameObject.SetActive(true);
        }
    }
}
