/*
 * Finds one material on the MeshRenderer and sets a single named shader property on it, such as a
 * float, color, texture or vector. Subclasses call the setters.
 */
using UnityEngine;

public class DynamicMaterial : MonoBehaviour {
	[SerializeField] string name;
	[SerializeField] string parameter;
	[SerializeField] bool sharedMaterial;
	[SerializeField] bool fromArray;
	[SerializeField] int arrayIndex;
	 Material targetMaterial;

	void Start () {

		isMaterial();

	}

	/// <summary>
	/// Looks up the material once and caches it. A non-shared lookup gives this renderer its own
	/// material instance, while a shared edit changes every renderer that uses that material.
	/// </summary>
	public bool isMaterial()
	{

		if (targetMaterial==null){
			if (fromArray)
			{
				// If arrayIndex is outside the renderer's material array, this throws.
				targetMaterial = 
					sharedMaterial ? this.GetComponent<MeshRenderer> ().sharedMaterials[arrayIndex]
					: this.GetComponent<MeshRenderer>().materials[arrayIndex]; 
			}
			else
			{
				targetMaterial =
					sharedMaterial ? this.GetComponent<MeshRenderer>().sharedMaterial
					: this.GetComponent<MeshRenderer>().material;
			}
			
		}
		return (targetMaterial != null);
	}

	/// <summary>
	/// Every setter needs targetMaterial to be resolved first, which Start does by calling
	/// isMaterial.
	/// </summary>
	public void SetFloat(float _float)
	{
		targetMaterial.SetFloat(parameter, _float);
	}
	public void SetColor(Color color)
	{
		targetMaterial.SetColor(parameter, color);
	}
	public void SetTexture(Texture texture)
	{
		targetMaterial.SetTexture(parameter, texture);
	}
	public void SetVector(Vector4 vector)
	{
		targetMaterial.SetVector(parameter, vector);
	}

}
