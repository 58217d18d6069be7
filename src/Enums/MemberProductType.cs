/*
 * String constants that identify the PC and TV products.
 */
namespace ValvaTo.Enums
{
    public class MemberProductType
    {
        public const string PC = "product_pc";
        public const string TV = "product_tv";
    }
}
