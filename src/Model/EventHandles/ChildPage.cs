/*
 * Child pages by number; None is 0 and so the default.
 */
namespace ValvaTo.Model.EventHandles
{
    public enum ChildPage
    {
        None = 0,
        Setting = 1,
        About = 2,
        Member = 3,
        Copypast = 4,
        HelpCenter = 5,
    }
}
