/*
 * Empty reply body for a start-cast request, with no fields.
 */
namespace ValvaTo.Models
{
    public class StartCastResponse
    {
    }
}
