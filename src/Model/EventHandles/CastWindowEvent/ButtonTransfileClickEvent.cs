/*
 * Carries one FileType index, which stays zero unless set.
 */
namespace ValvaTo.Model.EventHandles.CastWindowEvent
{
    public class ButtonTransfileClickEvent
    {
        /// <summary>
        /// 0 1 2 代表菜单菜单索引 3：code码文件投送
        /// </summary>
        public int FileType = 0;
    }
}
