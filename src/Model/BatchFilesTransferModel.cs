/*
 * Pairs target devices with file paths for one batch transfer; the constructor stores both lists
 * as passed, without checks.
 */
using System.Collections.Generic;

namespace ValvaTo.Model
{
    public class BatchFilesTransferModel
    {
        public List<XTDevice> DeviceList { get; set; }
        public List<string> PathList { get; set; }
        public BatchFilesTransferModel(List<XTDevice> xTDeviceModels,List<string> pathList)
        {
            DeviceList = xTDeviceModels;
            PathList = pathList;
        }
    }
}
