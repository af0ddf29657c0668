using UnityEngine;

public class UGUIElementPro : MonoBehaviour {
    /// <summary>
    /// Flips the object between active and inactive, reading its state in the hierarchy.
    /// </summary>
    public void SetActivity() {
        if (gameObject.activeInHierarchy) {
            gameObject.SetActive(false);
        }
        else {
            gameObject.SetActive(true);
        }
    }
}
