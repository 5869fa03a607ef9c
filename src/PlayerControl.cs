using UnityEngine;

/// <summary>
/// The player's steering, from the horizontal axis or the on-screen buttons that CarUI sets. The
/// throttle is CarUI's.
/// </summary>
public class PlayerControl : MonoBehaviour {
	
	public bool is_btn_right_pressed;
	public bool is_btn_left_pressed;
	
	void FixedUpdate () {
		float h=Input.GetAxis("Horizontal");
		if(is_btn_right_pressed) h=1;
		if(is_btn_left_pressed) h=-1;
		GetComponent<MoveCar>().horizontal_axis=h;
	}
}
