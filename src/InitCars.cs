/*
 * Builds the starting grid and runs the countdown. Start fills an empty Track.bots_type with 20
 * entries, spawns one bot per entry near the player, switches it from PlayerControl to CarBotAI,
 * repaints it, and locks every MoveCar. Update shows the seconds left and, after start_t, sets
 * is_start and unlocks all cars.
 */
using UnityEngine;

public class InitCars : MonoBehaviour {
	
	public Transform[] bot_car_types=new Transform[0];
	
	private Transform player;
	private Transform[] bots;
	
	public Material[] car_colors;
	
	public static bool is_start=false;
	
	void screenShoote(){

		Application.CaptureScreenshot(Application.persistentDataPath+"/screen"+Time.time.ToString()+".png");
		Invoke("screenShoote",5);
	}	
	
	float t1=0;
	float start_t=4.0f;
	
	void Start () {
		is_start=false;
		
		if(Track.bots_type.Count==0){
			Track.bots_type.Clear();
			for(int i=0;i<20;i++){
				Track.bots_type.Add(1);
			}
		}
		
		bots=new Transform[Track.bots_type.Count];
		
		player=FindObjectOfType(typeof(MoveCar)).transform;
		Vector3 bot_pos=Vector3.zero;
		// With up to 10 bots: bot 0 sits at right*15, bot 1 at forward*15, bot 2 at
		// forward*15+right*15, bot 3 at forward*30, giving rows of two.
		for(int i=0;i<Track.bots_type.Count;i++){
			if(Track.bots_type.Count<=10){
				bot_pos+=player.right*15;
				if((i+1)%2==0) bot_pos=player.forward*15*(i+1)/2;
			}else if(Track.bots_type.Count<=30){
				bot_pos+=player.right*8;
				if((i+1)%3==0) bot_pos=player.forward*12*(i+1)/3;
			}else{
				bot_pos+=player.right*3;
				if((i+1)%5==0) bot_pos=player.forward*10*(i+1)/5;
			}


			if(bot_car_types.Length==0){
				bots[i]=(Transform)Instantiate(player,player.position+bot_pos,player.rotation);
			}else
			bots[i]=(Transform)Instantiate(bot_car_types[Random.Range(0,bot_car_types.Length)],player.position+bot_pos,player.rotation);
			
			bots[i].GetComponent<PlayerControl>().enabled=false;
			bots[i].GetComponent<CarBotAI>().enabled=true;
			// Runs on every iteration and locks the player too, so nothing moves before the
			// countdown ends.
			foreach(MoveCar m in FindObjectsOfType(typeof(MoveCar))){
				m.lock_interface=true;
			}
			SetRandomColor(bots[i]);
			
		}
	}
	
	void SetRandomColor(Transform car){
		int n=Random.Range(0,car_colors.Length);
		foreach(Renderer obj in car.GetComponentsInChildren<Renderer>()){
			
			// Only renderers whose material instance is named after car_colors[0] are repainted,
			// so that entry must be the base paint on the prefabs.
			if(obj.material.name.Equals(car_colors[0].name+" (Instance)")){
				obj.material=car_colors[n];
			}
		}
	}
	
	void Update () {
		
		t1+=Time.deltaTime;
		
		if(is_start) return;
		if(t1>start_t){
			MyCenterText.Show(MyLocalizator.innst.GetText("GO!"),3);
			MySounds.tracks.Play("Track_go");
			is_start=true;
			print(FindObjectsOfType(typeof(MoveCar)).Length);
			foreach(MoveCar m in FindObjectsOfType(typeof(MoveCar))){
				m.lock_interface=false;
			}
			
		}else{
			// For t1=0.5 this shows (int)(4-0.5+1)=4, then 3, 2 and 1.
			MyCenterText.Show(""+(int)(start_t-t1+1),3);
		}
	}
}
