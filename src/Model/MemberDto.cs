/*
 * Describes one purchasable membership plan, with prices counted in hundredths and validity in
 * days, and derives a hot flag, a per-day price and a saving for display.
 */
using ValvaTo.Models;

namespace ValvaTo.Model
{
    public class MemberDto : NotifyObject
    {
        public string memberId { get; set; }
        public string memberType { get; set; }
        public string memberTypeName { get; set; }
        public int price { get; set; } 
        public int favorablePrice { get; set; }
        public int validity { get; set; }
        public string benefit { get; set; }
        private string _isRecommend;
        public string isRecommend{
            get
            {
                return _isRecommend;
            }
            set {
                // Raises both names only on a real change, because IsHot has no setter and learns
                // of its new value only here.
                if (this._isRecommend != value) {
                    this._isRecommend = value;
                    RaisePropertyChanged("isRecommend");
                    RaisePropertyChanged("IsHot");
                }
            } 
        }

        public bool IsHot
        {
            get
            {
               return this.isRecommend == "1";
            }
        }

        public string recommendLabel { get; set; } 
        public string MultiplyingPrice
        {
            get
            {
                // Example: favorablePrice 3000 and validity 30 give 1.00/天; validity 0 yields
                // infinity or NaN rather than throwing.
                return string.Format("{0:f2}/天", favorablePrice / 100f / validity);
            }
        }

        public double DifferencePrice {
            get {
                // Example: price 5000 and favorablePrice 3000 give 20.
                return (price - favorablePrice) / 100d;
            }
        }
    }
}
