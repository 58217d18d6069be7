/*
 * Holds static, assignable text labels for invoking a screen cast, stopping it, and starting it on
 * a TV.
 */
namespace ValvaTo.Enums
{
    public class CastDescription
    {

		public CastDescription()
		{

		}
		public static string START_CAST = "唤起投屏";


		public static string STOP_CAST = "停止投屏";


		public static string START_CAST_TV = "开始投屏";
	}
}
