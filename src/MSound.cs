/// <summary>
/// The game's sound volume, from 0 to 1.
/// </summary>
public class MSound {
	
	public static float volume=1;
}
