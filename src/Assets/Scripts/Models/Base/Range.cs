/*
 * Pair of integer bounds with no check that Min is at most Max.
 */
namespace Assets.Scripts.Models.Base
{
    public class Range
    {
        public int Min { get; set; }
        public int Max { get; set; }
    }
}
