// Local stand-in of the vendor's web server: its state and the rules that answer from it. A QR
// code is signed in only when ScanQrCode is called (the phone's part, done by tests), and a user
// is a member only while a paid order of theirs lasts.
namespace BusinessServer
{
    public partial class ServerState
    {
        private const int NotFound = 404;
        private const int Unauthorized = 401;

        /// <summary>
        /// Seconds a login QR code stays valid.
        /// </summary>
        public int QrCodeValidity { get; set; } = 120;

        private readonly object sync = new object();
        private readonly Dictionary<string, User> users = new Dictionary<string, User>();
        private readonly Dictionary<string, QrCode> qrCodes = new Dictionary<string, QrCode>();

        private class User
        {
            public string UserId;
            public string UserToken;
            public string UserName;
            public string EvritraUserId;
            public bool SignedOut;
            /// <summary>
            /// Product category to the last day of membership.
            /// </summary>
            public Dictionary<string, DateTime> Memberships = new Dictionary<string, DateTime>();
        }

        private class QrCode
        {
            public DateTime Created;
            public string UserId;
        }

        private static string NewId() => Guid.NewGuid().ToString("N");

        public Answer GenerateQrCode()
        {
            lock (sync)
            {
                string id = NewId();
                qrCodes[id] = new QrCode { Created = DateTime.Now };
                return Answer.Ok(new { qrCodeId = id, qrcodeContent = "valvato://login?qrcodeId=" + id, validity = QrCodeValidity });
            }
        }

        /// <summary>
        /// The phone's part of a QR sign-in: the user named scans the code. Returns the user's id.
        /// </summary>
        public string ScanQrCode(string qrcodeId, string userName)
        {
            lock (sync)
            {
                var user = users.Values.FirstOrDefault(u => u.UserName == userName) ?? AddUser(userName, null);
                user.UserToken = NewId();
                user.SignedOut = false;
                qrCodes[qrcodeId].UserId = user.UserId;
                return user.UserId;
            }
        }

        public Answer VerifyQrCode(string qrcodeId)
        {
            lock (sync)
            {
                if (qrcodeId == null || !qrCodes.TryGetValue(qrcodeId, out var code))
                {
                    return Answer.Fail(NotFound, "二维码不存在");
                }
                if (code.UserId != null)
                {
                    var user = users[code.UserId];
                    return Answer.Ok(new { qrcodeId, state = 2, userId = user.UserId, userToken = user.UserToken, userName = user.UserName, alias = user.UserName, avatar = "", phone = (string)null, wechatOpenId = "", wechatUserId = "" });
                }
                int state = (DateTime.Now - code.Created).TotalSeconds > QrCodeValidity ? 4 : 0;
                return Answer.Ok(new { qrcodeId, state });
            }
        }

        /// <summary>
        /// A user who signed up on the phone. Returns the user's id.
        /// </summary>
        public string CreateUser(string userName)
        {
            lock (sync)
            {
                return AddUser(userName, null).UserId;
            }
        }

        private User AddUser(string userName, string evritraUserId)
        {
            var user = new User { UserId = NewId(), UserToken = NewId(), UserName = userName, EvritraUserId = evritraUserId };
            users[user.UserId] = user;
            return user;
        }

        public Answer Register(string evritraUserId, string userName)
        {
            lock (sync)
            {
                var user = users.Values.FirstOrDefault(u => evritraUserId != null && u.EvritraUserId == evritraUserId) ?? AddUser(userName, evritraUserId);
                return Answer.Ok(new { userId = user.UserId, userToken = user.UserToken, userName = user.UserName, isMember = 0 });
            }
        }

        public Answer MemberInfo(string userId)
        {
            lock (sync)
            {
                if (userId == null || !users.TryGetValue(userId, out var user))
                {
                    return Answer.Fail(Unauthorized, "用户不存在");
                }
                var members = user.Memberships.Where(m => m.Value >= DateTime.Today).Select(m => new
                {
                    productCategory = m.Key,
                    productCategoryName = m.Key == "product_tv" ? "TV会员" : "PC会员",
                    productDesc = "",
                    memberExpirationDate = m.Value.ToString("yyyy-MM-dd"),
                    memberOpenDate = "",
                }).ToList();
                return Answer.Ok(new
                {
                    userId = user.UserId,
                    userName = user.UserName,
                    alias = user.UserName,
                    avatar = "",
                    isMember = members.Count > 0 ? 1 : 0,
                    memberExpirationDate = members.Select(m => m.memberExpirationDate).DefaultIfEmpty().Max(),
                    members,
                });
            }
        }

        public Answer Logout(string userId)
        {
            lock (sync)
            {
                if (userId == null || !users.TryGetValue(userId, out var user))
                {
                    return Answer.Fail(Unauthorized, "用户不存在");
                }
                user.UserToken = NewId();
                user.SignedOut = true;
                return Answer.Ok(null);
            }
        }

        /// <summary>
        /// Whether the user's last sign-in ended with a sign-out.
        /// </summary>
        public bool IsSignedOut(string userId)
        {
            lock (sync)
            {
                return users[userId].SignedOut;
            }
        }
    }
}
