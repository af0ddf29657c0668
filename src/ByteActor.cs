/*
 * Drives a GAF movie clip found on this object or on a child, and hides it when playback stops.
 * GetToTarget waits a delay, then moves the object to a target and hides the clip on arrival.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using GAF;
using GAF.Core;

public class ByteActor : MonoBehaviour {
    #region fields
    GAF.Core.GAFMovieClip _byteAnim;
    [SerializeField] float m_speed = 2.0f;
    [SerializeField] float _delay = 1.0f;

    #endregion
    #region unity
    void Start () {
        _byteAnim = this.GetComponent<GAFMovieClip>() ?? GetComponentInChildren<GAFMovieClip>();

        if (_byteAnim != null) {
            _byteAnim.on_stop_play += onGAFStopHandler;
        }
    }




    #endregion

    #region methods
    void onGAFStopHandler (GAFInternal.Core.IGAFMovieClip clip) {
        Disable();
    }

    /// <summary>
    /// Runs as a coroutine on this component, so it stops if the object is deactivated.
    /// </summary>
    public void GetToTarget (Transform target) {
        StartCoroutine(_getToTarget(target));
    }

    IEnumerator _getToTarget ( Transform target ) {
        yield return new WaitForSeconds(_delay);
        Vector3 startPos = transform.position;
        float t = 0.0f;

        // With m_speed 2, t reaches 1 after about 0.5 seconds. The target's position is read every
        // frame, so the object follows a moving target rather than a fixed point.
        while (t < 1.0f) {
            t += Time.deltaTime * m_speed;
            transform.position = Vector3.Lerp(startPos, target.position, t);
            yield return new WaitForEndOfFrame();
        }
        
        Disable();
    }

    /// <summary>
    /// Shows the clip and restarts it from frame 0; like Disable, it does nothing when no clip was
    /// found.
    /// </summary>
    public void Enable () {
        if (_byteAnim != null) {
            (_byteAnim.gameObject as GameObject).SetActive(true);
            _byteAnim.gotoAndPlay(0);
        }
    }

    public void Disable () {
        if (_byteAnim != null) {
            (_byteAnim.gameObject as GameObject).SetActive(false);
        }
    }




    #endregion




}
