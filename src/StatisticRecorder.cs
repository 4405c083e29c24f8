/// <summary> Records statistics of play. </summary>
public class StatisticRecorder
{
	/// <summary> A content item acquired in a round. </summary>
	public class ContentItemStat
	{
	}
}
