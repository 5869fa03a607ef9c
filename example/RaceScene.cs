/*
 * Builds a playable race scene in code and then runs it frame by frame. The scene has a player car
 * with four wheel colliders and a body, a square loop of four trigger marks, the HUD text objects,
 * a sound player with named clips, the race managers, a tree and a box. Load empties the running
 * scene first, so it can be called again, as the tests do. Main runs one frame so that every Start
 * has run, reports each car's entry into the Start mark by hand, and then prints the HUD texts
 * once per whole game second up to 10.
 */
using UnityEngine;

/// <summary>
/// The start: builds the race scene from the game's components, as a scene holds them, and runs the
/// stand-in's player loop in the host's place. There is no art: materials and clips are blank.
/// </summary>
public static class RaceScene {
	
	static GameObject Make(string name,Transform parent,float x,float y,float z){
		GameObject go=new GameObject(name);
		go.transform.parent=parent;
		go.transform.localPosition=new Vector3(x,y,z);
		return go;
	}
	
	static Renderer Paint(GameObject go,Material m){
		Renderer r=go.AddComponent<Renderer>();
		r.sharedMaterial=m;
		return r;
	}
	
	/// <summary>
	/// Nests the named object, then "wheel", then "Tyre", and the tests reach the tyre by those
	/// names. The WheelCollider sits on the outer object, so WheelFR's collider is the first
	/// Collider that GetComponentInChildren finds below the car.
	/// </summary>
	static WheelCollider Wheel(GameObject car,string name,float x,float z){
		GameObject wc=Make(name,car.transform,x,0,z);
		GameObject tyre=Make("Tyre",Make("wheel",wc.transform,0,0,0).transform,0,0,0);
		tyre.AddComponent<Collider>();
		tyre.AddComponent<CarJointBody>();
		return wc.AddComponent<WheelCollider>();
	}
	
	public static void Load(){
		PlayerLoop.Clear();
		Material[] colors={ new Material{ name="Red" }, new Material{ name="Blue" }, new Material{ name="Green" } };
		
		GameObject car=new GameObject("Car");
		car.AddComponent<Rigidbody>().mass=1000;
		car.AddComponent<AudioSource>();
		MoveCar move=car.AddComponent<MoveCar>();
		car.AddComponent<PlayerControl>();
		car.AddComponent<CarBotAI>().enabled=false;
		car.AddComponent<CarOnTheTrack>();
		move.wheelFR=Wheel(car,"WheelFR",1,1.5f);
		move.wheelFL=Wheel(car,"WheelFL",-1,1.5f);
		move.wheelBR=Wheel(car,"WheelBR",1,-1.5f);
		move.wheelBL=Wheel(car,"WheelBL",-1,-1.5f);
		GameObject body=Make("Body",car.transform,0,0.5f,0);
		Paint(body,colors[0]);
		body.AddComponent<Collider>();
		body.AddComponent<CarJointBody>();
		move.sparks=new GameObject("Sparks").transform;
		
		// A loop of four marks 200 apart; the car stands at "Start", facing "Mark1".
		string[] names={ "Start", "Mark1", "Mark2", "Mark3" };
		Track[] marks=new Track[names.Length];
		for(int i=0;i<marks.Length;i++){
			// i/2 is integer division, so x runs 0, 0, 200, 200 and z runs 0, 200, 200, 0 for
			// Start, Mark1, Mark2, Mark3: a square 200 wide.
			GameObject mark=Make(names[i],null,i/2*200,0,i%3==0 ? 0 : 200);
			mark.AddComponent<Collider>();
			marks[i]=mark.AddComponent<Track>();
		}
		// The modulo closes the loop, so Mark3's next mark is Start.
		for(int i=0;i<marks.Length;i++) marks[i].next_mark=marks[(i+1)%marks.Length].transform;
		
		foreach(string label in new string[]{ "CurrentSpeed", "CurrentLap", "CurrentPlace" }) new GameObject(label).AddComponent<TextMesh>();
		new GameObject("UICamera");
		GameObject center=new GameObject("CenterText");
		center.AddComponent<TextMesh>();
		center.AddComponent<MyCenterText>();
		GameObject sounds=new GameObject("Sounds");
		sounds.AddComponent<AudioSource>();
		MySounds player=sounds.AddComponent<MySounds>();
		string[] clips={ "Win", "GameOver", "Track_end", "Track_go", "Track_crush" };
		player.clips=new AudioClip[clips.Length];
		// MySounds.Play matches clips by name, so these names are the sounds the game can play.
		for(int i=0;i<clips.Length;i++) player.clips[i]=new AudioClip{ name=clips[i] };
		
		new GameObject("Musor").AddComponent<MusorCleaner>();
		new GameObject("Main Camera").AddComponent<CameraFollowCar>().target=car.rigidbody;
		new GameObject("InitCars").AddComponent<InitCars>().car_colors=colors;
		CarUI ui=new GameObject("UI").AddComponent<CarUI>();
		ui.player_car=car.transform;
		Make("MoveRight",ui.transform,1,0,0).AddComponent<MButton>();
		Make("MoveLeft",ui.transform,-1,0,0).AddComponent<MButton>();
		new GameObject("Game").AddComponent<Game>();
		
		GameObject tree=Make("Tree",null,50,0,50);
		tree.AddComponent<MyLod>();
		Material bark=new Material{ name="Bark" };
		Paint(Make("Trunk",tree.transform,0,0,0),bark);
		Make("Shadow",tree.transform,0,0,0).AddComponent<Projector>();
		Paint(Make("Lod_low",tree.transform,0,0,0),bark).enabled=false;
		
		GameObject box=Make("Box",null,-20,0,0);
		box.AddComponent<Rigidbody>();
		box.AddComponent<AddForce>();
	}
	
	public static string Text(string name){
		// Throws if no active object has that name or it has no TextMesh, because GameObject.Find
		// gives null.
		return GameObject.Find(name).GetComponent<TextMesh>().text;
	}
	
	static void Main(){
		Load();
		// The first frame runs every Start, and MySounds.tracks, read below, is only set there.
		PlayerLoop.Frame(0.02f);
		// The cars start inside the "Start" mark; with no physics engine the host reports it.
		Transform start=GameObject.Find("Start").transform;
		// Track looks up the root of the collider's transform, so any child collider of a car
		// counts for that car.
		foreach(MoveCar m in Object.FindObjectsOfType(typeof(MoveCar))) start.SendMessage("OnTriggerEnter",m.GetComponentInChildren<Collider>());
		AudioSource sounds=MySounds.tracks.audio;
		for(int s=0;s<=10;s++){
			while(Time.time<s) PlayerLoop.Frame(0.02f);
			System.Console.WriteLine(s+" s: centre '"+Text("CenterText")+"', "+Text("CurrentSpeed")+", lap "+Text("CurrentLap")+", place "+Text("CurrentPlace")+", sounds: "+string.Join(" ",sounds.played));
			// Clearing the list makes each printed line show only the sounds played since the line
			// before it.
			sounds.played.Clear();
		}
	}
}
