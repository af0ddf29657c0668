/*
 * Gives the material a random color each time the component is enabled, with a brightness drawn
 * between the two serialized bounds.
 */
using UnityEngine;

public class MaterialRandomizer : DynamicMaterial
{
    [SerializeField]
    private float _minBrightness;
    [SerializeField]
    private float _maxBrightness = 3f;
    private void OnEnable()
    {
        if(isMaterial())
        {
            SetColor(ColorExtension.Random(Random.Range(_minBrightness, _maxBrightness)));
        }
    }
}
