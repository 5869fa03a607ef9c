/// <summary>
/// The game's texts are English keys and English is the only language shipped, so a text comes
/// back as it is.
/// </summary>
public class MyLocalizator {
	
	public static MyLocalizator innst=new MyLocalizator();
	
	public string GetText(string text){
		return text;
	}
}
