/*
 * Reply to a clipboard share, using only base status and description.
 */
namespace ValvaTo.Model
{
    public class CopyPastShartResponsePayload : BusinessResponseBasePayload
    {
    }
}
