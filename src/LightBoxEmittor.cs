/*
 * Shades a renderer from the light boxes registered with it. Each frame it blends their colours
 * into one value and writes it to a material property through a property block, or writes black
 * when none is registered. Boxes add and remove themselves through the array methods below, which
 * rebuild the array on each change.
 */
using UnityEngine;

[ExecuteInEditMode()]

public class LightBoxEmittor : MonoBehaviour {

	[SerializeField()]
	private Renderer renderer;

	private LightBox[] m_lights;

	[SerializeField()]
	private string color_tag = "_Color";

	public bool HasLight{ get { 
		if (m_lights == null || m_lights.Length == 0) {
			return false;
		} else {
			return true;

		}



		}}


	public Vector3 GetPosition () {

		return gameObject.transform.position;

	}

	public Bounds GetBounds () {

		return renderer.bounds;

	}
	public Renderer GetMeshRenderer () {

		return renderer;

	}

	void Update () {

		if (renderer == null) {
			return;
		}

		if (HasLight) {

			Color c_final = Color.black;

			for (int i = 0; i < m_lights.Length; i++) {

				Color c = ColorFromLight(m_lights[i]);				
				// Each step halves what came before, so later entries weigh more: with lights A
				// then B the result is 0.25A + 0.5B.
				c_final = Color.Lerp(c_final, c, 0.5f);

			}
			SetColor(c_final);
		} else {
			SetColor(Color.black);
		}
	}

	/// <summary>
	/// The colour fades from black to the box colour times intensity as the emitter moves from the
	/// box's half-diagonal out to its range. With a half-diagonal of 1.73, a range of 5 and a
	/// distance of 3.37, the weight is 0.5, and it is clamped to 0 to 1.
	/// </summary>
	Color ColorFromLight (LightBox lb) {

		if (lb != null) {

			return  Color.Lerp(
				
				Color.black,
				lb.LightColor*lb.Intensity,
				
				Mathf.InverseLerp (Vector3.Distance(lb.GetWorldBounds().center, lb.GetWorldBounds().max), Mathf.Abs (0+lb.Range),
 				                  Vector3.Distance(GetPosition(), lb.GetWorldBounds().center) )

		);


		} else {

			return  Color.black;

		}
	}

	void SetColor (Color color) {

		MaterialPropertyBlock  mpb = new MaterialPropertyBlock ();

		renderer.GetPropertyBlock (mpb);

		mpb.SetColor(color_tag, color);

		renderer.SetPropertyBlock (mpb);

	}
	
	Color GetColor () {
		
		MaterialPropertyBlock  mpb = new MaterialPropertyBlock ();
		
		renderer.GetPropertyBlock (mpb);

		return mpb.GetVector (color_tag);


	}

	#region Adding and Removing

	public void AddLight (LightBox light) {

		if (m_lights == null) {
			m_lights = new LightBox[]{light};
			return;
		}

		LightBox[] tmp = m_lights;

		m_lights = new LightBox[tmp.Length+1];

		tmp.CopyTo (m_lights, 0);

		m_lights [m_lights.Length - 1] = light;

	}

	public void ReleaseLight (LightBox light) {

		if (m_lights == null) {
			return;
		}

		LightBox[] tmp = m_lights;

		m_lights = new LightBox[tmp.Length-1]; 

		int k = 0;

		for (int i = 0; i < tmp.Length; i++) {

			if (tmp[i] != light && k < m_lights.Length) {
				m_lights[k] = tmp[i];
				k++;
			}


		}
	}

	public void ReleaseAllLights () {
		m_lights = null;
	}

	public bool FindInArray(LightBox lb)
	{
		
		if (m_lights == null) {
			
			return false;
		}
		
		for(int i=0;i < m_lights.Length;i++)
			
		{
			
			if(m_lights[i] == lb)
				
			{
				
				return true;
				
			}
			
		}
		return false;
	}

	#endregion


}
