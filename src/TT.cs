/// <summary>
/// Text tints in NGUI colour markup.
/// </summary>
public static class TT
{
	public static string green(string text)
	{
		return "[00ff00]" + text + "[-]";
	}
	
	public static string blue(string text)
	{
		return "[0080ff]" + text + "[-]";
	}
}
