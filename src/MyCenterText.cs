using UnityEngine;

/// <summary>
/// The text in the middle of the screen, cleared once its seconds of game time have passed.
/// </summary>
public class MyCenterText : MonoBehaviour {
	
	static MyCenterText inst;
	float hide_time;
	
	void Start () {
		inst=this;
	}
	
	public static void Show(string text,float seconds){
		inst.GetComponent<TextMesh>().text=text;
		inst.hide_time=Time.time+seconds;
	}
	
	void Update () {
		if(Time.time>=hide_time) GetComponent<TextMesh>().text="";
	}
}
