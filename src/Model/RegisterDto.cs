/*
 * Registration data for a user; userName is an int and alias a nullable int, unlike the string
 * fields of AccountDto.
 */
namespace ValvaTo.Model
{
    public class RegisterDto
    {
        public int userName { get; set; }
        public int? alias { get; set; }
        public string gender { get; set; }
        public string avatar { get; set; }
        public string evritraAppId { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string evritraUserId { get; set; }
        public string evritraUserToken { get; set; }
    }
}
