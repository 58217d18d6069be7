/*
 * Describes one advertisement: its image, link targets, display window and banner kind, plus a
 * native title and description. The explicit properties only wrap backing fields, so
 * NATIVEUrlTitle is the only one that starts non-null.
 */
using Newtonsoft.Json;
using System;

namespace ValvaTo.Model
{
    public class BannerAD
    {
        /// <summary>
        /// Default title used until one is assigned; setting null replaces it with null.
        /// </summary>
        private string nATIVEUrlTitle = "点击查看详情";
        private string nATIVEUrlDes;
        private string sPLASHUrl;

        public string ADUrl { get; set; }
        public string ADImagePath { get; set; }
        public string JumpUrl { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public BannerType BannerType { get; set; }

        public string NATIVEUrlTitle {
            get {
                return nATIVEUrlTitle;
            }
            set {
                nATIVEUrlTitle = value;
            }
        }

        public string NATIVEUrlDes { 
            get
            {
                return nATIVEUrlDes;
            }
            set {
                nATIVEUrlDes = value;
            } }

        /// <summary>
        /// 存在广告简述
        /// </summary>
        public bool VisibilityNATIVEUrlDes {
            get {
                // Null and empty both count as no description, so a bound element hides in either
                // case.
                return !String.IsNullOrEmpty(this.NATIVEUrlDes);
            }
        }

        public string SPLASHUrl { get {
                return sPLASHUrl;
            }
            set {
                sPLASHUrl = value;
            } }
        public string NATIVEUrl { get; set; }
    }
}
