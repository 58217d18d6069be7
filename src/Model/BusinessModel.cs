/*
 * Common envelope for business messages: type codes and sender device details, with the generic
 * subclass adding a typed payload. Only devOS has an explicit JSON name.
 */
using Newtonsoft.Json;

namespace ValvaTo.Model;
public class BusinessModel
{
    public MsgType msgType { get; set; }
    public BizType bizType { get; set; }
    public BusinessModelDevType devType { get; set; }
    [JsonProperty("devOS")]
    public BusinessDeviceOS devOS { get; set; }
    public string devId { get; set; }
    public string devMac { get; set; }
    public string devName { get; set; }
    public string devModel { get; set; }
    public string devManufactor { get; set; }
    public int verCode { get; set; }
    public string taskId { get; set; }
}

public class BusinessModel<T> : BusinessModel
{
    public T payload { get; set; }
}
