/*
 * A car part that takes impact forces from MoveCar.OnCollisionEnter. A force above detach_force
 * breaks the part off, and a smaller one above damage_force jitters its rotation around the pose
 * saved in Start. Breaking off can start slow motion, disables the wheel the part hangs under,
 * crushes the car, then drops the part as a loose Rigidbody that is destroyed after five seconds.
 */
using UnityEngine;

public class CarJointBody : MonoBehaviour {
	
	Vector3 def_ang;
	
	float damage_force=2;
	public float detach_force=20000;
	
	void Start () {
		// Saved once, so repeated hits jitter around the original pose instead of drifting further
		// each time.
		def_ang=transform.localEulerAngles;
	}
	
	void Update () {
	
	}
	
	void Detach(){
		// Slow motion starts only when the part is within the camera's dist of its target;
		// CarUI.FixedUpdate counts bullet_time down.
		if((CameraFollowCar.this_cam_inst.target.position-transform.position).magnitude<CameraFollowCar.this_cam_inst.dist){
			Time.timeScale=CarUI.bulet_t_scale;
			CarUI.bullet_time=1.0f;
		}
		if(transform.parent.parent && transform.parent.parent.GetComponent<WheelCollider>()){
			transform.parent.parent.GetComponent<WheelCollider>().enabled=false;
			if (transform.root.GetComponent<MoveCar>() && transform.root.GetComponent<MoveCar>().enabled) transform.root.GetComponent<MoveCar>().Crush();
		}
		if(!gameObject.rigidbody) gameObject.AddComponent<Rigidbody>();
		gameObject.GetComponent<CarJointBody>().enabled=false;
		gameObject.transform.parent=GameObject.Find("Musor").transform;
		Destroy(gameObject,5);
	}
	
	public void MyOnCollision(Vector3 force){
		if(force.magnitude>detach_force){
			Detach();
		}else
		if(force.magnitude>damage_force){
			// Integer Random.Range gives -5 to 4 per axis.
			transform.localEulerAngles=def_ang+new Vector3(Random.Range(-5,5),Random.Range(-5,5),Random.Range(-5,5));
		}
	}
}
