using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A mark of the track. A car that enters its next mark, or that has none yet, counts this mark and
/// takes the one that follows it as its next.
/// </summary>
public class Track : MonoBehaviour {
	
	public static int loop_count=3;
	public static List<int> bots_type=new List<int>();
	static int car_count=0;
	
	public float recomended_speed=1;
	public Transform next_mark;
	
	public static int InitCarNum(){
		return ++car_count;
	}
	
	void OnTriggerEnter(Collider other){
		CarOnTheTrack car=other.transform.root.GetComponent<CarOnTheTrack>();
		if(car && (!car.GetNextMark() || car.GetNextMark()==transform)){
			car.SetLastMark(transform);
			car.SetNextMark(next_mark);
		}
	}
}
