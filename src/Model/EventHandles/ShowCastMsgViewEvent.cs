/*
 * Event payload whose Show flag controls the cast code and QR view.
 */
namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 显示投射码及二维码(事件)
    /// </summary>
    /// <remarks>根据判断显示到那个UI上</remarks>
    public class ShowCastMsgViewEvent
    {
        public bool Show { get; set; }
    }
}
