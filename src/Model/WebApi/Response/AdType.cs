/*
 * Ad kinds are numbered from 1, so an unset value is no member.
 */
namespace ValvaTo.Model.WebApi.Response
{
    public enum AdType
    {
        SPLASH = 1,
        Banner = 2,
    }
}
