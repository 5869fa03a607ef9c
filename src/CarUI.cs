/*
 * Runs the player's race UI. Every physics step it forces full throttle, the left and right
 * buttons set or clear the steering flags on PlayerControl, and bullet_time is counted down so
 * normal speed comes back after CarJointBody starts slow motion.
 */
using UnityEngine;

public class CarUI : MScene {
	
	public Transform player_car;
	
	/// <summary>
	/// The slow-motion scale that CarJointBody.Detach sets. Normal speed only comes back while the
	/// scale is still this one.
	/// </summary>
	public const float bulet_t_scale=0.3f;
	public static float bullet_time=0;
	
	/// <summary>
	/// Runs Start again; the button handlers are assigned, not added, so a second run replaces
	/// them.
	/// </summary>
	public void Init(){
		Start();
	}
	
	void Start () {
		player_car.GetComponent<MoveCar>().vertical_axis=1.0f;
		
		getButton("MoveRight").onDown=delegate(MButton a) {
			player_car.GetComponent<PlayerControl>().is_btn_right_pressed=true;
		};
		
		// onClick serves as the release event and clears the flag that onDown set.
		getButton("MoveRight").onClick=delegate(MButton a) {
			player_car.GetComponent<PlayerControl>().is_btn_right_pressed=false;
		};
		
		getButton("MoveLeft").onDown=delegate(MButton a) {
			player_car.GetComponent<PlayerControl>().is_btn_left_pressed=true;
		};
		
		getButton("MoveLeft").onClick=delegate(MButton a) {
			player_car.GetComponent<PlayerControl>().is_btn_left_pressed=false;
		};
	}
	
	void FixedUpdate () {
		player_car.GetComponent<MoveCar>().vertical_axis=1.0f;
		if(bullet_time>0){
			// Counts down in game time, so the 1 second set by Detach lasts about 3.3 real seconds
			// at 0.3 scale.
			bullet_time-=Time.fixedDeltaTime;
			if(bullet_time<=0 && Time.timeScale==bulet_t_scale){
				Time.timeScale=1.0f;
			}
		}
	}
}
