/*
 * Drives a four-wheel car through WheelColliders. Each physics step clamps steering to ±1, sets
 * brake torque on all wheels and drive torque on the rear pair, turns the front wheels and ties
 * engine sound to rear rpm, skipping any wheel whose collider is disabled. lock_interface forces
 * full brake and zero throttle. Every bonus_time seconds, a car that CarOnTheTrack.GetPlace ranks
 * below first gets 150 extra torque. Collisions after the first pass relative momentum to
 * CarJointBody parts.
 */
using UnityEngine;

public class MoveCar : MonoBehaviour {

	public WheelCollider wheelFR;
	public WheelCollider wheelFL;
	public WheelCollider wheelBR;
	public WheelCollider wheelBL;
	
	public bool lock_interface;
	
	public float vertical_axis;
	public float horizontal_axis;
	
	public float breake_volume;
	
	public Transform sparks;
	
	bool is_cruched;
	
	public void Crush(){
		is_cruched=true;
		if (transform.root.GetComponent<PlayerControl>() && transform.root.GetComponent<PlayerControl>().enabled){
			MyCenterText.Show(MyLocalizator.innst.GetText("Crushed!!!"),3);
			MySounds.tracks.Play("Track_crush");
		}
	}
	
	public bool IsCruhed(){
		return is_cruched;
	}
	
	void Start () {
		// A random start phase spreads the place checks, which scan every car, over different
		// steps.
		bt1=bonus_time*Random.value;
		
		if(audio){
			audio.Stop();
			audio.PlayDelayed(Random.value);
		}
		
		// A lower centre of mass makes the car harder to tip over.
		rigidbody.centerOfMass-=Vector3.up*0.5f;
		InitWheel(wheelBL);
		InitWheel(wheelFL);
		InitWheel(wheelBR);
		InitWheel(wheelFR);
	}
	
	void InitWheel(WheelCollider wc){
		wc.suspensionDistance=0.2f;
		wc.mass=1;
		JointSpring jsp=new JointSpring();
		jsp.spring=9000;
		jsp.damper=0f;
		wc.suspensionSpring=jsp;
		
		WheelFrictionCurve wfc=new WheelFrictionCurve();
	
		
		wfc.asymptoteValue=50;
		wfc.extremumValue=500;
		wfc.extremumSlip=1.0f;
		wfc.asymptoteSlip=10;
		wfc.stiffness=1;
	
		wc.forwardFriction=wfc;
		
		wfc.asymptoteValue=150;
		wfc.extremumValue=300;
		wfc.extremumSlip=2.0f;
		wfc.asymptoteSlip=4;
		wfc.stiffness=1;
	
		wc.sidewaysFriction=wfc;
	}

	void FixedUpdate () {
	
		
		if(horizontal_axis>1) horizontal_axis=1;
		if(horizontal_axis<-1) horizontal_axis=-1;
		
		
		if(lock_interface){
			breake_volume=1;
			vertical_axis=0;
		}else{
			// Zero throttle keeps the last brake value, so after unlocking the car stays braked
			// until vertical_axis is nonzero.
			if(vertical_axis!=0) breake_volume=0;
		}
		
		
		
		bt1+=Time.fixedDeltaTime;
		float max_torque=500;
		if(bt1>bonus_time){
		
			if(GetComponent<CarOnTheTrack>() && GetComponent<CarOnTheTrack>().GetPlace()>1){
				bonus_torque=150;
			}else{
				bonus_torque=0;
			}
			bt1=0;
		}
		max_torque+=bonus_torque;
		// The brake adds drag that grows with rpm; unbraked at 1000 rpm, rear wheels get 300 and
		// front wheels 100.
		if(wheelBL.enabled) wheelBL.brakeTorque=breake_volume*max_torque+Mathf.Abs(wheelBL.rpm)*0.3f;
		if(wheelFL.enabled) wheelFL.brakeTorque=breake_volume*max_torque+Mathf.Abs(wheelFL.rpm)*0.1f;
		if(wheelBR.enabled) wheelBR.brakeTorque=breake_volume*max_torque+Mathf.Abs(wheelBR.rpm)*0.3f;
		if(wheelFR.enabled) wheelFR.brakeTorque=breake_volume*max_torque+Mathf.Abs(wheelFR.rpm)*0.1f;
		
		
		if(audio){
			if(wheelBL.enabled && wheelBR.enabled){
				// Both volume and pitch follow mean rear rpm over 2000; at 1000 rpm, pitch is 0.5.
				audio.volume=MSound.volume*Mathf.Abs((wheelBL.rpm+wheelBR.rpm)/2)/2000*Mathf.Abs(vertical_axis);
				audio.pitch=Mathf.Abs((wheelBL.rpm+wheelBR.rpm)/2)/2000;
			}else{ 
				audio.volume=0;
			}
		}
		if(wheelBL.enabled)wheelBL.motorTorque=max_torque*vertical_axis;
		if(wheelBR.enabled)wheelBR.motorTorque=max_torque*vertical_axis;
		
		
		float max_rota=25;
		
		if(wheelFR.enabled)wheelFR.transform.localEulerAngles=new Vector3(0,max_rota*horizontal_axis,0);
		if(wheelFL.enabled)wheelFL.transform.localEulerAngles=new Vector3(0,max_rota*horizontal_axis,0);
	}
	
	float bonus_time=3;
	float bt1;
	
	float bonus_torque=0;
	
	bool first_collision=false;
	
	void OnCollisionEnter(Collision c){
		// The first contact after spawning is skipped; only later ones make sparks or damage.
		if(first_collision)
		foreach(ContactPoint cc in c.contacts){	
			
			if(sparks) Instantiate(sparks,cc.point,new Quaternion());
			if(cc.thisCollider.GetComponent<CarJointBody>()){
				Vector3 vel=Vector3.zero;
				Rigidbody ob_rb=null;
				Transform t=cc.otherCollider.transform;
				// Walks up the other collider's parents to the first one with a Rigidbody.
				while(t){
					if(t.rigidbody){
						ob_rb=t.rigidbody;
						break;
					}
					t=t.parent;
				}
		
				if(ob_rb){
					vel=rigidbody.velocity-ob_rb.velocity;
				
					// Uses the smaller mass: 10 m/s relative speed with masses 1000 and 1500 gives
					// 10000, enough for damage but under the default detach_force of 20000.
					if(rigidbody.mass<ob_rb.mass){
						vel*=rigidbody.mass;
					}else{
						vel*=ob_rb.mass;
					}
				}else{
					vel=rigidbody.velocity*rigidbody.mass;
				}
				cc.thisCollider.GetComponent<CarJointBody>().MyOnCollision(vel);
			}
			
		}
		first_collision=true;
	}

	void Update () {
		
		// rpm/60*360 turns revolutions per minute into degrees per second.
		if(wheelFR.enabled)wheelFR.transform.FindChild("wheel").Rotate(wheelFR.rpm/60*360*Time.deltaTime, 0, 0); 
		if(wheelFL.enabled)wheelFL.transform.FindChild("wheel").Rotate(wheelFL.rpm/60*360*Time.deltaTime, 0, 0);
		if(wheelBR.enabled)wheelBR.transform.FindChild("wheel").Rotate(wheelBR.rpm/60*360*Time.deltaTime, 0, 0);
		if(wheelBL.enabled)wheelBL.transform.FindChild("wheel").Rotate(wheelBL.rpm/60*360*Time.deltaTime, 0, 0);
	}
}
