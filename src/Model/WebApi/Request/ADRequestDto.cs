/*
 * Ad request naming one AdType, a type declared in the response namespace.
 */
using ValvaTo.Model.WebApi.Response;

namespace ValvaTo.Model.WebApi.Request
{
    public class ADRequestDto
    {
        public AdType adType;
    }
}
