/*
 * Separate setters for scale and size, both given as Vector2.
 */
using UnityEngine;

public interface IScalable {
    void SetScale (Vector2 scale);
    void SetSize (Vector2 size);
}
