/*
 * Maps a login type to a new service instance; any value outside the two listed cases makes the
 * switch expression throw.
 */
using ValvaTo.Enums;
using ValvaTo.Interfaces;

namespace ValvaTo.Services.Login
{
    public static class LoginServiceFactory
    {
        public static ILoginService CreateService(LoginType type)
        {
            return type switch
            {

                LoginType.GALRORA => new GALRORALoginService(),
                LoginType.EVRITRA => new LoginService(),
            };
        }
    }
}
