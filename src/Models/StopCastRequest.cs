/*
 * Stop-cast message carrying only a command number and result state.
 */
namespace ValvaTo.Models
{
    public class StopCastRequest
    {
        /*cmd*/
        public int cmd { get; set; }
        /*result*/
        public int state { get; set; }
    }
}
