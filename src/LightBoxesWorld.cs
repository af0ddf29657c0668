/*
 * Holds the active instance in a static field and takes a snapshot of all emitters when enabled;
 * emitters created later are seen only after FindAllLightBoxEmitters runs again.
 */
using UnityEngine;

public class LightBoxesWorld : MonoBehaviour {

	public static LightBoxesWorld world;
	
	LightBoxEmittor[] all_lightbox_emmitors;
	
	public LightBoxEmittor[] Emittors { get {return all_lightbox_emmitors;}}
	
	
	void OnEnable () {
		world = this;
		
		FindAllLightBoxEmitters ();
	}
	
	void OnDisable () {
		
		if (world == this)
			world = null;
	}
	
	
	public void FindAllLightBoxEmitters () {
		
		all_lightbox_emmitors = FindObjectsOfType<LightBoxEmittor> ();
		
	}
}
