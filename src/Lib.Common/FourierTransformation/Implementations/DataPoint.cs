using Lib.Common.FourierTransformation.Interfaces;

namespace Lib.Common.FourierTransformation.Implementations
{
    /// <summary>
    /// Represents data point (value at specific <see cref="X"/> position)
    /// </summary>
    public class DataPoint : IDataPoint
    {
        /// <summary>
        /// Leaves X and Y at 0 so both can be assigned through the properties.
        /// </summary>
        public DataPoint()
        {
        }
        public DataPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }
}
