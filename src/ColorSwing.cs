/*
 * Swings a material color between two colors along a sine wave over time.
 */
using UnityEngine;

public class ColorSwing : DynamicMaterial {

	float _time = 0;
	[SerializeField] Color color1 = Color.white;
	[SerializeField] Color color2 = Color.black;

	[SerializeField] float _amplitude = 1.0f;
	[SerializeField, Range( 0 , 3)] float _step = 2.0f;
	[SerializeField, Range(0,1)] float _balance = 0.5f;

	void Update () {
		_time += Time.deltaTime;		
		// With _step 2 and _balance 0.5, the blend runs from 0 to 1. A smaller step or a shifted
		// balance goes past that range, and Color.Lerp clamps it to the end colors.
		float lerp = Mathf.Sin(_time*_amplitude)/_step +_balance;
		SetColor(Color.Lerp(color1, color2, lerp));
	}
}
