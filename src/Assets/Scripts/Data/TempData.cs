/// <summary>
/// Per-session values that Load resets and Save never writes to disk.
/// </summary>
public class TempData
{
	public int FinalScore;
	public int CurrentLevel = 1;

}
