// Stand-in for the parts of BestHTTP (an asset-store HTTP library) that the game names: its string extension
// ToInt32 and the LitJson namespace it imports.
namespace BestHTTP.Extensions
{
	public static class Extensions
	{
		/// <summary> The number the text holds, or the default when it holds none. </summary>
		public static int ToInt32(this string text, int default_value)
		{
			int parsed;
			return int.TryParse(text, out parsed) ? parsed : default_value;
		}
	}
}

namespace BestHTTP.JSON.LitJson { }
