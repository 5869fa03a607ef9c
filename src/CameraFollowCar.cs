/*
 * Keeps the camera trailing a target rigidbody, driven from FixedUpdate by a smoothed copy of the
 * target's position and velocity, and writes the target's speed in km/h to the "CurrentSpeed" text
 * each frame. Start sets the initial direction and position from the target. In cinema mode it
 * also switches the target's control from PlayerControl to CarBotAI and hides "UICamera". C then
 * jumps to a random MoveCar, and the camera orbits slowly.
 */
using UnityEngine;

public class CameraFollowCar : MonoBehaviour {

	public Rigidbody target;
	Transform speed_text;
	public float dist = 20f;
	Vector3 look_pos = Vector3.zero; // look pos
	Vector3 look_vel = Vector3.zero; // look velocity
	Vector3 v_norm; // vector norm
	/// <summary>
	/// Each physics step the look values close camera_speed_kof*dt of their gap to the target, e.g.
	/// 2*0.02 = 4% per step.
	/// </summary>
	float camera_speed_kof = 2f; // const which is used for slowing the change in the camera for the changes in the target object

	
	public static CameraFollowCar this_cam_inst;
	public bool cinima_mode=false; 
	Vector3 def_p;
	public bool scrShoote_mode=false; 
	
	void screenShoote()
	{	
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{	
			string returnvalue=Application.persistentDataPath+"/screen"+Time.time.ToString()+".png";
			Application.CaptureScreenshot(returnvalue);
			Debug.Log(returnvalue);
			// Invoke reschedules this method, so captures repeat every 3 seconds while running in
			// the editor.
			Invoke("screenShoote", 3);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		speed_text=GameObject.Find("CurrentSpeed").transform;
		this_cam_inst=GetComponent<CameraFollowCar>();
		if(scrShoote_mode==true) screenShoote();
		RenderSettings.fog=true;
		v_norm = Vector3.forward; 
		if(target) {
			v_norm = target.transform.forward; 			
			look_pos = target.transform.position; 
			if(cinima_mode==true) { 
				target.GetComponent<PlayerControl>().enabled=false;  
				target.GetComponent<CarBotAI>().enabled=true; 
				GameObject.Find("UICamera").SetActive(false);
			}
		} 
		if(target.audio) target.audio.dopplerLevel=0;
		
	}
	
	
	// Update is called once per frame
	void Update () 
	{	
		// velocity is in m/s and 3.6 converts it to km/h, e.g. 25 m/s shows 90; the int cast
		// truncates.
		speed_text.GetComponent<TextMesh>().text=((int)(target.velocity.magnitude*3.6f)).ToString()+MyLocalizator.innst.GetText(" KM/H");
		if(cinima_mode==true)// switcher in random between cars
		{
			if(Input.GetKeyDown(KeyCode.C))
			{
				target=(FindObjectsOfType(typeof(MoveCar)) as MoveCar[])[Random.Range(0,(FindObjectsOfType(typeof(MoveCar)) as MoveCar[]).Length)].rigidbody;
			}
		};
	}
	
	
	void FixedUpdate()
	{
		if(!target) return;
		
		look_vel += (target.velocity-look_vel)*camera_speed_kof*Time.deltaTime;
		look_pos += (target.transform.position-look_pos)*camera_speed_kof*Time.deltaTime;		
		if(cinima_mode==true)
		{
			// Orbits the smoothed point at 10 degrees per second, 2 units above it.
			v_norm=Quaternion.Euler(0f, 10f*Time.deltaTime, 0f)*v_norm;			
			transform.position = look_pos+look_vel/2 - v_norm * dist + Vector3.up * 2;    			
    		transform.LookAt(look_pos+look_vel/2);
		}
		else
		{
			// The velocity's direction is used only when it is fast enough and not purely
			// vertical; otherwise the direction drifts at 5 degrees per second.
			if(look_vel.magnitude > 1.1f && (look_vel.x!=0 || look_vel.z!=0))
    			v_norm = look_vel.normalized;
			else 
				v_norm = Quaternion.Euler(0f, 5f*Time.deltaTime, 0f)*v_norm;			
			// The camera sits dist behind along v_norm, dist/4 up (5 for 20), and is shifted ahead
			// by look_vel/camera_speed_kof.
			transform.position = look_pos+look_vel/camera_speed_kof - v_norm * dist + Vector3.up * dist/4;    			
    		transform.LookAt(look_pos+look_vel*4);
		}
	}
}
