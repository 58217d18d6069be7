/*
 * String constants naming two action kinds, "show" and "click".
 */
namespace ValvaTo.Enums
{
    public class ActionType
    {
        public const string SHOW = "show";
        public const string CLICK = "click";
    }
}
