/// <summary> Something in a level that can be broken. </summary>
public class Breakable
{
	/// <summary> One break of a breakable in a round. </summary>
	public class BreakableBreak
	{
	}
}
