/*
 * Index range into a sampled signal; the code that builds these treats EndIndex as inclusive.
 */
namespace Lib.Common.FourierTransformation
{
    public struct RhoPeriod
    {
        public RhoPeriod(int startIdx, int endIdx)
        : this()
        {
            StartIndex = startIdx;
            EndIndex = endIdx;
        }

        public int StartIndex;
        public int EndIndex;
    }
}
