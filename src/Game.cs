using UnityEngine;

public class Game : MonoBehaviour {
	
	/// <summary>
	/// Ends the race for the player and shows the result: a win with its stars, or a loss.
	/// </summary>
	public void Complete(bool win,int stars){
		if(win){
			MyCenterText.Show(MyLocalizator.innst.GetText("You win!")+" "+new string('*',stars),100);
		}else{
			MyCenterText.Show(MyLocalizator.innst.GetText("You lose!"),100);
		}
	}
}
