/*
 * Marks a box-shaped light region. Each frame it joins the light list of every emitter whose
 * renderer bounds overlap its world box, and leaves when they stop overlapping. Emitters read its
 * colour, intensity and range back when they shade themselves.
 */
using UnityEngine;

[ExecuteInEditMode()]

public class LightBox : MonoBehaviour {

	[SerializeField()]
	private float m_range;

	[SerializeField()]
	private Bounds m_bounds = new Bounds (new Vector3 (0, 0, 0), new Vector3 (2, 2, 2));

	[SerializeField()]
	private Color m_lightColor = Color.white;

	[SerializeField()]
	private float m_intensity = 1f;
	 
	public float Intensity { get { return m_intensity; } }

	public float Range { get { return m_range; } }

	public Color LightColor { get { return m_lightColor; } }

	/// <summary>
	/// The centre moves with the transform; the box is scaled but not rotated.
	/// </summary>
	public Bounds GetWorldBounds () {
		// Example: a 2-unit box under a transform scaled by 3 becomes a 6-unit box around the
		// transformed centre.
		return new Bounds (gameObject.transform.TransformPoint (m_bounds.center), Vector3.Scale (gameObject.transform.lossyScale, m_bounds.size));
	}	

	protected void Update() {

		if (LightBoxesWorld.world == null || LightBoxesWorld.world.Emittors == null) {
			return;
		}
		

		for (int i = 0; i < LightBoxesWorld.world.Emittors.Length;i++) {

			LightBoxEmittor lbe = LightBoxesWorld.world.Emittors [i];

			
			if (lbe == null) {
				continue;

			}

			if (GetWorldBounds ().Intersects (lbe.GetBounds ())) {
				
				// The membership check keeps an emitter from holding the same box twice.
				if (!lbe.FindInArray (this)){
					
					lbe.AddLight (this);
					
				}
				
			} else {
				
				if (!GetWorldBounds ().Intersects (lbe.GetBounds ()))
				if (lbe.HasLight){
					
					if (lbe.FindInArray (this)){
						
						lbe.ReleaseLight (this);
						
					}
				}
			}
		}

	
	}

}
