/*
 * Holds the account data a login returns: profile fields, a top-level membership summary, and a
 * members list with one AccountMemberInfo per product category. AccountDto derives from
 * NotifyObject, but its auto-properties raise no change notice, so a bound view sees new values
 * only when the whole object is replaced or notified elsewhere.
 */
using ValvaTo.Models;
using System.Collections.Generic;

namespace ValvaTo.Model
{
    /// <summary>
    /// Account returned after login. It carries two tokens, userToken and evritraUserToken, which
    /// belong to different login types.
    /// </summary>
    public class AccountDto : NotifyObject
    {
        public string userId { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string gender { get; set; }
        public int isMember { get; set; }
        public string memberType { get; set; }
        public string memberTypeName { get; set; }
        public string memberExpirationDate { get; set; }
        public string memberOpenDate { get; set; }
        public string evritraUserId { get; set; }
        public string userName { get; set; }
        public string alias { get; set; }
        public string avatar { get; set; }
        public string evritraUserToken { get; set; }
        public string evritraAppId { get; set; }
        public string userToken { get; set; }
        public List<AccountMemberInfo> members { get; set; }
        public string wechatOpenId { get; set; }
        public string wechatUserId { get; set; }
    }

    public class AccountMemberInfo
    {
        public string productCategory { get; set; }
        public string productCategoryName { get; set; }
        public string productDesc { get; set; }
        public string memberExpirationDate { get; set; }
        public string memberOpenDate { get; set; }

        /// <summary>
        /// Joins the category name and expiry date around a fixed label; a null part becomes an
        /// empty string, so with no date the text ends at the colon.
        /// </summary>
        public string MemberDesc
        {
            get
            {
                return this.productCategoryName + " 有效期至：" + this.memberExpirationDate;
            }
        }

    }
}
