/*
 * Model holding a single integer, IsSet, that starts at zero.
 */
namespace ValvaTo
{
    public class OOBEModel
    {
        public int IsSet { get; set; } = 0;
    }
}
