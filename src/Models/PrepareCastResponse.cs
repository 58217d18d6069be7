/*
 * Reply to cast preparation, carrying only command number and state.
 */
namespace ValvaTo.Models
{
    public class PrepareCastResponse
    {
        public int cmd { get; set; }
        public int state { get; set; }
    }
}
