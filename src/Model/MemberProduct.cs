/*
 * Groups membership plans under one product category with its name and description.
 */
using System.Collections.Generic;

namespace ValvaTo.Model
{
    public class MemberProduct
    {
        public string productCategory { get; set; }
        public string productCategoryName { get; set; }

        public string productDesc { get; set; }
        public List<MemberDto> products { get; set;}
    }
}
