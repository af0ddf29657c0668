/*
 * One setter for a Vector3 position; the using supplies Vector3.
 */
using UnityEngine;

public interface IPositionable {
    void SetPosition (Vector3 position);
}
