/*
 * Drives a car toward the next mark given by CarOnTheTrack by writing MoveCar's steering, throttle
 * and brake. This happens only every ai_interval seconds of physics time. The values stay set in
 * between.
 */
using UnityEngine;

public class CarBotAI : MonoBehaviour {
	
	float ai_interval=0.2f; 
	/// <summary>
	/// Starting above ai_interval makes the first decision happen on the first physics step.
	/// </summary>
	float t_ai=1.4f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	
	
	void FixedUpdate() 
	{	
		t_ai+=Time.fixedDeltaTime;
		if(t_ai>ai_interval) 
		{
			if(transform.GetComponent<CarOnTheTrack>().GetNextMark())
			{
				// In local space, z > 0 means the mark is ahead and the sign of x tells right from
				// left.
				Vector3 vec=transform.InverseTransformPoint(transform.GetComponent<CarOnTheTrack>().GetNextMark().transform.position);				
				transform.GetComponent<MoveCar>().horizontal_axis=0;
				transform.GetComponent<MoveCar>().vertical_axis=0;
				transform.GetComponent<MoveCar>().breake_volume=0;				
				if(vec.z>0) // stupid stateless
				{
					transform.GetComponent<MoveCar>().vertical_axis=transform.GetComponent<CarOnTheTrack>().GetNextMark().GetComponent<Track>().recomended_speed;
					if(vec.normalized.x>0) 
					{
						// Steers only while the yaw rate is below 1.5 times the normalized
						// sideways offset, so turning eases off as it catches up.
						if(rigidbody.angularVelocity.y<vec.normalized.x*1.5f) 
						{
							transform.GetComponent<MoveCar>().horizontal_axis=vec.normalized.x;
						}						
					}
					if(vec.normalized.x<0) 
					{
						if(rigidbody.angularVelocity.y>vec.normalized.x*1.5f) 
						{
							transform.GetComponent<MoveCar>().horizontal_axis=vec.normalized.x;
						}
					}
				}
				else
				{
					// Mark behind: reverse, steering -1 when x > -0.1 and +1 otherwise.
					transform.GetComponent<MoveCar>().vertical_axis=-1;
					if(vec.normalized.x<1.1f) 
					{
						if(vec.normalized.x>-0.1f) 
						{	
							transform.GetComponent<MoveCar>().horizontal_axis=-1;
						}
						else
						{
							transform.GetComponent<MoveCar>().horizontal_axis=1;							
						}
					}
					else
					{
						transform.GetComponent<MoveCar>().horizontal_axis=1;
					}
						
				}
			}
			
			t_ai=0;
		}		
	}
}
