/*
 * Integer codes for uploaded log entries: a zero MAC address and a failed or successful ID lookup.
 */
namespace ValvaTo.Enums
{
    public class UploadLogType
    {
		public const int MacZero= 7001; // mac为00000
		public const int P2PFail = 7101; //  ID检索失败
		public const int P2PSuccess = 7102; // ID检索成功
	}
}
