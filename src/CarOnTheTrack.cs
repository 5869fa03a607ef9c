/*
 * Tracks one car's race progress. Each SetLastMark call bumps marks_summary, which both place
 * methods rank cars by, and a pass through the mark named "Start" counts a lap. When the lap count
 * exceeds Track.loop_count, the car is locked, and the player's car ends the game the first time.
 * It wins only if the place text starts with "1". After InitCars.is_start, Update samples the
 * position every ai_interval seconds and sends a car that has stayed stuck longer than reset_time
 * back to its last mark.
 */
using UnityEngine;

public class CarOnTheTrack : MonoBehaviour {

	public int marks_summary;
	
	int loop_num=0;
	
	public int car_num;
	
	float reset_time=5.0f;
	Transform last_mark;
	Transform next_mark;
	
	float t_res=0;
	
	float t_ai=0;
	float ai_interval=0.3f;
		
	Vector3 prev_pos;
	
	/// <summary>
	/// Static, so it is shared by every car; once the player finishes, no car counts further marks.
	/// </summary>
	static bool game_end=false;
	
	void Start () {
		game_end=false;
		car_num=Track.InitCarNum();
	}
	
	void Update () {
		
		if(loop_num>Track.loop_count){
			GetComponent<MoveCar>().lock_interface=true;
			if(GetComponent<PlayerControl>().enabled){
				if(!game_end){
					game_end=true;
					if(GameObject.Find("CurrentPlace").GetComponent<TextMesh>().text.Split(' ')[0].Equals("1")){
						MySounds.tracks.Play("Win");
						FindObjectOfType<Game>().Complete(true,3);
					}else{
						MySounds.tracks.Play("GameOver");
						FindObjectOfType<Game>().Complete(false,0);
					}
				}
				GetComponent<PlayerControl>().enabled=false;
			}			
		}
		
		if(!InitCars.is_start) return;
		
		t_ai+=Time.deltaTime;
		if(t_ai>ai_interval){
			// Movement under 2 units per 0.3 s sample counts as stuck; about 17 such samples in a
			// row (over 5 s) trigger a reset.
			if((prev_pos-transform.position).magnitude<2){
				t_res+=t_ai;
			}else{
				t_res=0;
			}
			if(t_res>reset_time){
				t_res=0;
				ResetToMark();
			}
			prev_pos=transform.position;
			t_ai=0;
		}
	}
	
	public void SetLastMark(Transform mark){
		if(loop_num>Track.loop_count) return;
		if(mark.name.Equals("Start")){
			loop_num++;
			if(loop_num==Track.loop_count && GetComponent<PlayerControl>().enabled){
				MySounds.tracks.Play("Track_end");
			}
		}
		last_mark=mark;
		if(!game_end){
			marks_summary++;
			if(GetComponent<PlayerControl>() && GetComponent<PlayerControl>().enabled){
				if(loop_num<=Track.loop_count){
					GameObject.Find("CurrentLap").GetComponent<TextMesh>().text=""+loop_num+"/"+Track.loop_count;
				}
				GameObject.Find("CurrentPlace").GetComponent<TextMesh>().text=""+GetPlayerPlace()+" "+MyLocalizator.innst.GetText("th");
			}
		}
	}
	
	/// <summary>
	/// Place is 1 plus the enabled bots whose mark count is at least the player's, so ties go
	/// against the player; bots at 12, 10 and 8 against a player at 10 give place 3.
	/// </summary>
	int GetPlayerPlace(){
		int place=1;
		int compare_val=0;
		foreach(CarOnTheTrack c in FindObjectsOfType(typeof(CarOnTheTrack))){
			if(c.GetComponent<PlayerControl>().enabled){
				compare_val=c.marks_summary;
			}
		}
		
		foreach(CarBotAI c in FindObjectsOfType(typeof(CarBotAI))){
			if(c.enabled && c.transform.GetComponent<CarOnTheTrack>().marks_summary>=compare_val) place++;
		}
		return place;
	}
	
	/// <summary>
	/// Counts only cars with strictly more marks, so tied cars share a place; MoveCar uses this for
	/// its catch-up torque.
	/// </summary>
	public int GetPlace(){
		
		int my_sum=0;
		foreach(CarOnTheTrack c in FindObjectsOfType(typeof(CarOnTheTrack))){
			if(c.GetInstanceID()==GetInstanceID()){
				my_sum=c.marks_summary;
			}
		}
		
		int place=1;
		foreach(CarOnTheTrack c in FindObjectsOfType(typeof(CarOnTheTrack))){
			if(my_sum<c.marks_summary && c.GetInstanceID()!=GetInstanceID()) place++;
		}
		
		return place;
	}
	
	public void SetNextMark(Transform mark){
		next_mark=mark;
	}
	
	public Transform GetLastMark(){
		return last_mark;
	}
	
	public Transform GetNextMark(){
		return next_mark;
	}
	
	public void ResetToMark(){
		if(!last_mark) return;
		
		// A crushed car is never moved back; the player only sees the message.
		if(GetComponent<MoveCar>() && GetComponent<MoveCar>().IsCruhed()){
			if(transform.root.GetComponent<PlayerControl>() && transform.root.GetComponent<PlayerControl>().enabled){
				MyCenterText.Show(MyLocalizator.innst.GetText("Crushed!!!"),10);
			}
			return;
		}
		if(loop_num>Track.loop_count) return;
		// Places the car up to 10 units either side along the mark's right axis and clears both
		// velocities, so it restarts from rest.
		transform.position=last_mark.position+last_mark.right*Random.Range(-10f,10f);
		transform.rotation=last_mark.rotation;
		rigidbody.velocity=Vector3.zero;
		rigidbody.angularVelocity=Vector3.zero;
	}
}
