using UnityEngine;

/// <summary>
/// An on-screen button: pressing it calls onDown and releasing it calls onClick.
/// </summary>
public class MButton : MonoBehaviour {
	
	public delegate void ButtonEvent(MButton b);
	
	public ButtonEvent onDown;
	public ButtonEvent onClick;
	
	void OnMouseDown(){
		if(onDown!=null) onDown(this);
	}
	
	void OnMouseUp(){
		if(onClick!=null) onClick(this);
	}
}
