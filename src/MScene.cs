/*
 * Returns the first MButton on this object or below whose object has that name, else null.
 */
using UnityEngine;

public class MScene : MonoBehaviour {
	
	public MButton getButton(string name){
		foreach(MButton b in GetComponentsInChildren<MButton>()){
			if(b.name.Equals(name)) return b;
		}
		return null;
	}
}
