// Stand-in for the Unity engine: time, input, the application and the player loop that Unity runs
// and the host calls here. No physics engine: no gravity, and no collisions or triggers are
// detected; the host sends them with SendMessage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {

public static class Time {
	public static float time, deltaTime, fixedDeltaTime=0.02f, timeScale=1;
}

/// <summary>
/// The host sets the axes and the keys pressed; a key pressed holds for one frame.
/// </summary>
public static class Input {
	public static Dictionary<string,float> axes=new Dictionary<string,float>();
	public static HashSet<KeyCode> keysDown=new HashSet<KeyCode>();

	public static float GetAxis(string name){
		float v;
		axes.TryGetValue(name,out v);
		return v;
	}

	public static bool GetKeyDown(KeyCode key){ return keysDown.Contains(key); }
}

public enum KeyCode { C }

public enum RuntimePlatform { LinuxPlayer, WindowsEditor, Android }

public static class Application {
	public static RuntimePlatform platform=RuntimePlatform.LinuxPlayer;
	public static string persistentDataPath=Path.GetTempPath();

	/// <summary>
	/// There is no renderer, so the file is a blank 1x1 image.
	/// </summary>
	public static void CaptureScreenshot(string path){
		File.WriteAllBytes(path,Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR42mNgAAAAAgAB5Sfe/AAAAABJRU5ErkJggg=="));
	}
}

public static class RenderSettings {
	public static bool fog;
}

public static class Debug {
	public static void Log(object message){ Console.WriteLine(message); }
}

public static class PlayerLoop {
	internal static List<GameObject> objects=new List<GameObject>();
	static List<KeyValuePair<float,Action>> timers=new List<KeyValuePair<float,Action>>();
	static float fixed_left;

	/// <summary>
	/// Empties the scene and resets time and input, so that a scene can be loaded again.
	/// </summary>
	public static void Clear(){
		foreach(GameObject go in objects.ToArray()) go.Kill();
		timers.Clear();
		Time.time=0;
		Time.timeScale=1;
		fixed_left=0;
		Input.axes.Clear();
		Input.keysDown.Clear();
	}

	/// <summary>
	/// One frame of that many real seconds: the fixed steps that its game time holds, Update, then
	/// the Invokes and Destroys that are due.
	/// </summary>
	public static void Frame(float seconds){
		float game=seconds*Time.timeScale;
		for(fixed_left+=game; fixed_left>=Time.fixedDeltaTime-1e-5f; fixed_left-=Time.fixedDeltaTime){
			Time.deltaTime=Time.fixedDeltaTime;
			Each("FixedUpdate");
			foreach(Rigidbody rb in Object.FindObjectsOfType(typeof(Rigidbody))) rb.position+=rb.velocity*Time.fixedDeltaTime;
		}
		Time.deltaTime=game;
		Time.time+=game;
		Each("Update");
		List<KeyValuePair<float,Action>> due=timers.FindAll(t => t.Key<=Time.time);
		timers.RemoveAll(t => t.Key<=Time.time);
		foreach(KeyValuePair<float,Action> t in due) t.Value();
		Input.keysDown.Clear();
	}

	internal static void Later(float delay, Action action){
		timers.Add(new KeyValuePair<float,Action>(Time.time+delay,action));
	}

	static List<MonoBehaviour> Running(){
		List<MonoBehaviour> found=new List<MonoBehaviour>();
		foreach(GameObject go in objects)
			if(go.activeInHierarchy) foreach(Component c in go.components) if(c is MonoBehaviour && ((MonoBehaviour)c).enabled) found.Add((MonoBehaviour)c);
		return found;
	}

	/// <summary>
	/// Start runs once on each enabled component before its first step; what a Start makes is
	/// started in the same pass.
	/// </summary>
	static void Each(string method){
		List<MonoBehaviour> running=null;
		for(bool again=true; again;){
			again=false;
			running=Running();
			foreach(MonoBehaviour mb in running) if(!mb.started){
				mb.started=true;
				again=true;
				Call(mb,"Start",null);
			}
		}
		foreach(MonoBehaviour mb in running) if(mb && mb.enabled) Call(mb,method,null);
	}

	internal static void Call(Component c, string method, object arg){
		MethodInfo m=c.GetType().GetMethod(method,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
		if(m!=null) m.Invoke(c,BindingFlags.DoNotWrapExceptions,null,m.GetParameters().Length==0 ? null : new object[]{ arg },null);
	}
}

}
