namespace ValvaTo.Model.WebApi.Response
{
    /// <summary>
    /// Request of the ad exchange's ad list.
    /// </summary>
    public class ADXSLRequest
    {
    }

    /// <summary>
    /// An ad of the ad exchange's list.
    /// </summary>
    public class ADXSLResponseDataItem
    {
    }

    /// <summary>
    /// Request of an ad from the account server.
    /// </summary>
    public class ADXEvritraRequest
    {
    }

    /// <summary>
    /// The account server's ad.
    /// </summary>
    public class ADXEvritraResponse
    {
    }
}
