/*
 * Swaps an object between full detail and its "Lod_low" renderer by distance to the camera. The
 * check runs once per second at a random phase, and the cut-off is 30 on Android and 200
 * elsewhere. Renderers are changed only when the state flips.
 */
using UnityEngine;

public class MyLod : MonoBehaviour {
	
	Renderer[] elems;
	Collider[] cldrs;
	
	Renderer lod_low;
	Projector prjtr;
	
	bool hd_mode;
	
	float lod_dist=30;
	void Start () {
		if (Application.platform!=RuntimePlatform.Android) lod_dist=200;
		hd_mode=true;
		elems=transform.GetComponentsInChildren<Renderer>();
		cldrs=transform.GetComponentsInChildren<Collider>();
		prjtr=transform.GetComponentInChildren<Projector>();
		lod_low=transform.FindChild("Lod_low").GetComponent<Renderer>();
		

		t1=Random.value*t_intr;

	}
	
	float t_intr=1.0f;
	float t1=0;
	
	void FixedUpdate () {
		
		t1+=Time.fixedDeltaTime;
		
		if(t1>t_intr) t1=0;
		else return;
		
		bool newstate;
		if((CameraFollowCar.this_cam_inst.transform.position-transform.position).magnitude>lod_dist){
			newstate=false;
		}else{
			newstate=true;
		}
		
		if(newstate!=hd_mode){
			hd_mode=newstate;
			// elems also holds the Lod_low renderer, so lod_low must be set after this loop to end
			// up opposite.
			foreach(Renderer r in elems) if(r) r.enabled=hd_mode;
			prjtr.enabled=hd_mode;
			lod_low.enabled=!hd_mode;
		}
	}
}
