/*
 * Tests the race on the start's scene with xUnit. Each test gets a fresh instance, and its
 * constructor reloads the scene. The test then plays the host for physics and the player: it steps
 * frames, writes input, velocities and wheel rpm, and sends trigger, collision and mouse messages.
 * The helpers find cars, marks and HUD state by the names RaceScene gives them. Parallel runs are
 * off because the scene, time, input and the games' static fields are shared by every test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization=true)]

// Each test loads the start's scene and plays the host: it steps the player loop, sets input,
// velocities and rpm, and sends the events that physics and the mouse would.
public class RaceTests {
	
	MoveCar player;
	
	/// <summary>
	/// Before any frame, the only MoveCar is the scene's own car, so this finds the player; the
	/// bots only appear once the first frame has run.
	/// </summary>
	public RaceTests(){
		RaceScene.Load();
		player=Object.FindObjectOfType<MoveCar>();
	}
	
	static void Run(float game_seconds){
		// Counts game time, which Frame advances by 0.02 times timeScale, so the same call takes
		// more frames under slow motion. It stops at the first frame that reaches end.
		for(float end=Time.time+game_seconds; Time.time<end;) PlayerLoop.Frame(0.02f);
	}
	
	static string Center { get{ return Object.FindObjectOfType<MyCenterText>().GetComponent<TextMesh>().text; } }
	/// <summary>
	/// MySounds.tracks is set in Start, so this needs a frame first; the list keeps every sound
	/// played since the load.
	/// </summary>
	static List<string> Played { get{ return MySounds.tracks.audio.played; } }
	static MoveCar[] Cars { get{ return (MoveCar[])Object.FindObjectsOfType(typeof(MoveCar)); } }
	/// <summary>
	/// Every car must carry PlayerControl. In cinema mode the player's is disabled too, and the
	/// player would then count as a bot.
	/// </summary>
	static MoveCar[] Bots { get{ return Cars.Where(m => !m.GetComponent<PlayerControl>().enabled).ToArray(); } }
	
	static void Enter(string mark,MoveCar car){
		GameObject.Find(mark).GetComponent<Track>().SendMessage("OnTriggerEnter",car.GetComponentInChildren<Collider>());
	}
	
	static void Lap(MoveCar car){
		// Follows the next_mark chain from Mark1 round to Start, which is four counted marks when
		// the car's next mark is Mark1.
		foreach(string mark in new[]{ "Mark1", "Mark2", "Mark3", "Start" }) Enter(mark,car);
	}
	
	// A hit on a part against a wall, at that speed.
	static void Hit(MoveCar car,Transform part,float speed){
		car.rigidbody.velocity=new Vector3(0,0,speed);
		// A new Wall object is left in the scene on every hit.
		ContactPoint contact=new ContactPoint{ point=part.position, thisCollider=part.GetComponent<Collider>(), otherCollider=new GameObject("Wall").AddComponent<Collider>() };
		car.SendMessage("OnCollisionEnter",new Collision{ contacts=new[]{ contact } });
	}
	
	Transform Tyre { get{ return player.wheelFR.transform.FindChild("wheel").FindChild("Tyre"); } }
	
	[Fact]
	public void RaceStartSpawnsPaintedBotsOnAGridCountsDownAndReleasesTheCars(){
		// One frame runs the Starts, which put 20 bots on the grid.
		PlayerLoop.Frame(0.02f);
		Assert.Equal(21,Cars.Length);
		Assert.Equal(20,Bots.Length);
		Material[] colors=Object.FindObjectOfType<InitCars>().car_colors;
		foreach(MoveCar bot in Bots){
			// In the player's frame, each bot stands level with it or ahead, and to its right,
			// more than 1 away.
			Vector3 p=player.transform.InverseTransformPoint(bot.transform.position);
			Assert.True(p.x>-0.01f && p.z>-0.01f && p.magnitude>1);
			Assert.Same(bot.transform,bot.wheelFR.transform.root);
			Assert.True(bot.GetComponent<CarBotAI>().enabled);
			Assert.Contains(bot.transform.FindChild("Body").GetComponent<Renderer>().material,colors);
			Assert.True(bot.lock_interface);
		}
		Assert.Equal(20,Bots.Select(b => b.transform.position).Distinct().Count());
		List<string> shown=new List<string>{ Center };
		while(!InitCars.is_start){
			PlayerLoop.Frame(0.02f);
			if(shown.Last()!=Center) shown.Add(Center);
		}
		Assert.Equal(new[]{ "4", "3", "2", "1", "GO!" },shown);
		Assert.Contains("Track_go",Played);
		Assert.All(Cars,m => Assert.False(m.lock_interface));
	}
	
	[Fact]
	public void DrivingSetsTorqueBrakesSteeringAndEngineSound(){
		player.wheelBL.rpm=player.wheelBR.rpm=1000;
		player.wheelFL.rpm=2000;
		player.wheelFR.rpm=3000;
		// One second is still inside the countdown, which other tests clear with 4.2 s.
		Run(1);
		Assert.Equal(0,player.wheelBL.motorTorque);
		Assert.Equal(800,player.wheelBL.brakeTorque,3);
		Run(3.5f);
		Input.axes["Horizontal"]=1;
		Quaternion spin=player.wheelBL.transform.FindChild("wheel").localRotation;
		Run(0.1f);
		Assert.Equal(500,player.wheelBL.motorTorque);
		Assert.Equal(0,player.wheelFL.motorTorque);
		Assert.Equal(300,player.wheelBL.brakeTorque,3);
		Assert.Equal(200,player.wheelFL.brakeTorque,3);
		Assert.Equal(300,player.wheelFR.brakeTorque,3);
		Assert.Equal(25,player.wheelFR.transform.localEulerAngles.y,3);
		Assert.Equal(0.5f,player.audio.volume,3);
		Assert.Equal(0.5f,player.audio.pitch,3);
		Assert.NotEqual(spin,player.wheelBL.transform.FindChild("wheel").localRotation);
		// A car not in first place gets 650 at its next check.
		Bots[0].GetComponent<CarOnTheTrack>().marks_summary=5;
		Run(3.1f);
		Assert.Equal(650,player.wheelBL.motorTorque);
	}
	
	[Fact]
	public void PlayerSteersWithTheAxisAndHeldButtons(){
		Input.axes["Horizontal"]=-1;
		Run(0.1f);
		Assert.Equal(-1,player.horizontal_axis);
		Assert.Equal(1,player.vertical_axis);
		Input.axes["Horizontal"]=0;
		Transform right=GameObject.Find("MoveRight").transform;
		right.SendMessage("OnMouseDown");
		Run(0.1f);
		Assert.Equal(1,player.horizontal_axis);
		right.SendMessage("OnMouseUp");
		Run(0.1f);
		Assert.Equal(0,player.horizontal_axis);
		GameObject.Find("MoveLeft").transform.SendMessage("OnMouseDown");
		Run(0.1f);
		Assert.Equal(-1,player.horizontal_axis);
	}
	
	[Fact]
	public void BotThrottlesTowardItsNextMarkAndReversesFromOneBehind(){
		Run(4.2f);
		MoveCar bot=Bots[0];
		GameObject.Find("Mark1").GetComponent<Track>().recomended_speed=0.7f;
		// Entering Start makes Mark1, at (0,0,200), the bot's next mark, and Mark1's 0.7 becomes
		// the throttle. The bots stand right of the player's x of 0, so the bot steers left.
		Enter("Start",bot);
		Run(0.3f);
		Assert.Equal(0.7f,bot.vertical_axis);
		Assert.True(bot.horizontal_axis<0);
		// At z 300 the bot has passed Mark1 at z 200, so the mark is behind it.
		bot.transform.position=new Vector3(8,0,300);
		Run(0.3f);
		Assert.Equal(-1,bot.vertical_axis);
		Assert.Equal(-1,bot.horizontal_axis);
	}
	
	[Fact]
	public void MarksCountLapsAndPlaceOnTheHud(){
		Run(0.1f);
		Enter("Start",player);
		Assert.Equal("1/3",RaceScene.Text("CurrentLap"));
		Assert.Equal("1 th",RaceScene.Text("CurrentPlace"));
		// After this lap the player has 5 marks, one short of the bot's 6, so it is second; the
		// next lap brings it to 9 and first.
		Bots[0].GetComponent<CarOnTheTrack>().marks_summary=6;
		Lap(player);
		Assert.Equal("2/3",RaceScene.Text("CurrentLap"));
		Assert.Equal("2 th",RaceScene.Text("CurrentPlace"));
		Assert.DoesNotContain("Track_end",Played);
		Lap(player);
		Assert.Equal("3/3",RaceScene.Text("CurrentLap"));
		Assert.Equal("1 th",RaceScene.Text("CurrentPlace"));
		Assert.Contains("Track_end",Played);
	}
	
	[Fact]
	public void FinishInFirstPlaceWinsAndBehindLoses(){
		Run(4.2f);
		// Start plus three laps makes 13 counted marks, which ends the race.
		Enter("Start",player);
		for(int i=0;i<3;i++) Lap(player);
		Run(0.1f);
		Assert.True(player.lock_interface);
		Assert.Contains("Win",Played);
		Assert.Equal("You win! ***",Center);
		
		RaceScene.Load();
		player=Object.FindObjectOfType<MoveCar>();
		Run(4.2f);
		Enter("Start",player);
		// A count of 100 keeps the bot ahead after the player's 13.
		Bots[0].GetComponent<CarOnTheTrack>().marks_summary=100;
		for(int i=0;i<3;i++) Lap(player);
		Run(0.1f);
		Assert.Contains("GameOver",Played);
		Assert.Equal("You lose!",Center);
	}
	
	[Fact]
	public void StuckCarGoesBackToItsLastMarkStopped(){
		Run(4.2f);
		Enter("Start",player);
		// Moved 80 past Start and crawling at 1 per second; within 6 s the car is put back on
		// Start and stopped.
		player.transform.position=new Vector3(0,0,80);
		player.rigidbody.velocity=new Vector3(0,0,1);
		Run(6);
		Assert.Equal(0,player.transform.position.z,3);
		Assert.Equal(0,player.rigidbody.velocity.magnitude);
	}
	
	[Fact]
	public void ChaseCameraShowsSpeedAndCinemaAndScreenshotModesWork(){
		// 25 per second is 90 km/h (25 × 3.6).
		player.rigidbody.velocity=new Vector3(0,0,25);
		Run(2);
		Assert.Equal("90 KM/H",RaceScene.Text("CurrentSpeed"));
		Vector3 cam=Object.FindObjectOfType<CameraFollowCar>().transform.position-player.transform.position;
		Assert.True(cam.z<-10 && cam.y>3);
		
		RaceScene.Load();
		player=Object.FindObjectOfType<MoveCar>();
		CameraFollowCar camera=Object.FindObjectOfType<CameraFollowCar>();
		camera.cinima_mode=camera.scrShoote_mode=true;
		// Application is static and Clear leaves it as it is, so the platform is set back below
		// for later tests.
		Application.platform=RuntimePlatform.WindowsEditor;
		Application.persistentDataPath=Directory.CreateTempSubdirectory().FullName;
		Run(0.1f);
		Assert.False(player.GetComponent<PlayerControl>().enabled);
		Assert.True(player.GetComponent<CarBotAI>().enabled);
		Assert.Null(GameObject.Find("UICamera"));
		for(int i=0;i<50 && camera.target==player.rigidbody;i++){
			// Frame clears pressed keys at its end, so C is pressed again on each frame, for up to
			// 50 frames.
			Input.keysDown.Add(KeyCode.C);
			PlayerLoop.Frame(0.02f);
		}
		Assert.NotSame(player.rigidbody,camera.target);
		Run(6.5f);
		Application.platform=RuntimePlatform.LinuxPlayer;
		Assert.Equal(3,Directory.GetFiles(Application.persistentDataPath).Length);
	}
	
	[Fact]
	public void HitsTiltPartsThenTearThemOffWithSlowMotionButNeverOnTheFirstContact(){
		Run(0.1f);
		Transform body=player.transform.FindChild("Body");
		Vector3 angles=body.localEulerAngles;
		// A first contact, even at 30, changes nothing.
		Hit(player,body,30);
		Assert.Same(player.transform,body.parent);
		Assert.Equal(angles,body.localEulerAngles);
		// Hits at 10 until the body tilts, five hits at most.
		for(int i=0;i<5 && angles.Equals(body.localEulerAngles);i++) Hit(player,body,10);
		Assert.NotEqual(angles,body.localEulerAngles);
		// At 25 the tilted body is torn off into Musor and time slows to 0.3.
		Hit(player,body,25);
		Assert.Same(GameObject.Find("Musor").transform,body.parent);
		Assert.Equal(0.3f,Time.timeScale);
		Run(1.1f);
		Assert.Equal(1,Time.timeScale);
		Run(4);
		// The torn body is destroyed later, and a destroyed Object tests false.
		Assert.False(body);
		Assert.False(player.IsCruhed());
		Hit(player,Tyre,25);
		Assert.True(player.IsCruhed());
		Assert.False(player.wheelFR.enabled);
		Assert.Equal("Crushed!!!",Center);
		Assert.Contains("Track_crush",Played);
	}
	
	[Fact]
	public void FarSceneryShowsItsLowDetailModel(){
		Transform tree=GameObject.Find("Tree").transform;
		Renderer trunk=tree.FindChild("Trunk").GetComponent<Renderer>();
		Renderer low=tree.FindChild("Lod_low").GetComponent<Renderer>();
		Projector shadow=tree.GetComponentInChildren<Projector>();
		tree.position=new Vector3(0,0,1000);
		Run(1.1f);
		Assert.True(!trunk.enabled && !shadow.enabled && low.enabled);
		tree.position=new Vector3(50,0,50);
		Run(1.1f);
		Assert.True(trunk.enabled && shadow.enabled && !low.enabled);
	}
	
	[Fact]
	public void VerticalAxisLiftsTheBody(){
		Transform box=GameObject.Find("Box").transform;
		Input.axes["Vertical"]=1;
		Run(0.5f);
		// No gravity acts on the box in this engine, so any upward push leaves both values
		// positive.
		Assert.True(box.rigidbody.velocity.y>0 && box.position.y>0);
	}
	
	[Fact]
	public void ATieIsBehindOnTheHudWhileGetPlaceSharesIt(){
		Run(0.1f);
		CarOnTheTrack bot=Bots[0].GetComponent<CarOnTheTrack>();
		bot.marks_summary=1;
		Enter("Start",player);
		Assert.Equal("2 th",RaceScene.Text("CurrentPlace"));
		Assert.Equal(1,player.GetComponent<CarOnTheTrack>().GetPlace());
		Assert.Equal(1,bot.GetPlace());
	}
	
	[Fact]
	public void AMarkOutOfOrderOrAgainAfterAResetCountsNothing(){
		Run(0.1f);
		CarOnTheTrack track=player.GetComponent<CarOnTheTrack>();
		Enter("Start",player);
		// Mark2 is not the next mark after Start, so it counts nothing.
		Enter("Mark2",player);
		Assert.Equal(1,track.marks_summary);
		track.ResetToMark();
		Enter("Start",player);
		Assert.Equal(1,track.marks_summary);
		Assert.Equal("1/3",RaceScene.Text("CurrentLap"));
	}
	
	[Fact]
	public void ACrushedCarIsNotResetAndShowsCrushed(){
		Run(4.2f);
		Enter("Start",player);
		// A first contact never tears anything, so the slow hit comes first and the hit at 25
		// crushes the tyre.
		Hit(player,Tyre,1);
		Hit(player,Tyre,25);
		player.rigidbody.velocity=Vector3.zero;
		player.transform.position=new Vector3(0,0,80);
		Run(6);
		// Unlike a stuck car, a crushed car is not put back and stays at z 80.
		Assert.Equal(80,player.transform.position.z,3);
		Assert.Equal("Crushed!!!",Center);
	}
}
