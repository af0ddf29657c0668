/*
 * Shows the splash object at start and loads scene index 1 asynchronously once its GAF clip stops
 * playing.
 */
using GAF.Core;
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject _splashScreenObject;


	void Start () {
        _splashScreenObject.SetActive(true);

        _splashScreenObject.GetComponent<GAFMovieClip>().on_stop_play += delegate 
        {
            Application.LoadLevelAsync(1);
        };
    }
}
