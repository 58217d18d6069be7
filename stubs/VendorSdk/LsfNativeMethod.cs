// Stand-in for the vendor's account SDK (its native DLL is not named in the source): sign-in is
// not available here, so every call that would sign in, out or read the account refuses, and
// GetLastError says why.
using System;

namespace ValvaTo
{
    public static class LsfNativeMethod
    {
        private const int Refused = -1;
        private const string RefusedMessage = "The account SDK is not available on this PC.";

        public static int Init(string realm, LOGIN_CALLBACK loginCallback, LOGOUT_CALLBACK logoutCallback, BIND_CALLBACK bindCallback)
        {
            return Refused;
        }

        /// <summary>
        /// 1 means signed in; nobody is.
        /// </summary>
        public static int GetLoginStatus(string realm)
        {
            return 0;
        }

        public static int Login(string realm, IntPtr parentWindow, LOGIN_CALLBACK callback)
        {
            return Refused;
        }

        public static int Logout(string realm, LOGOUT_CALLBACK callback)
        {
            return Refused;
        }

        public static string GetLastError()
        {
            return RefusedMessage;
        }

        public static string GetUserId(string realm)
        {
            return null;
        }

        public static string GetUserName(string realm)
        {
            return null;
        }

        public static string GetST(string realm, bool useCache)
        {
            return null;
        }

        public static string GetHeadPortrait1(string realm, string st)
        {
            return null;
        }

        public static string GetNickName1(string realm, string st)
        {
            return null;
        }

        public static int OpenUserCenter()
        {
            return Refused;
        }
    }
}
