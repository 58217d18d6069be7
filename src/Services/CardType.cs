/*
 * Network card kinds; Wireless is 0, so it is the default.
 */
namespace ValvaTo.Services
{
    public enum CardType
    {
        Wireless = 0,
        Physical = 1,
        Virtual = 2,
        Unkown = 3,
    }
}
