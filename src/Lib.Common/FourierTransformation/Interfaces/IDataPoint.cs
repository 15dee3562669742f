namespace Lib.Common.FourierTransformation.Interfaces
{
    /// <summary>
    /// Represents data point (value at specific position)
    /// </summary>
    public interface IDataPoint
    {
        /// <summary>
        /// X is the position and Y is the value measured there.
        /// </summary>
        double X { get; set; }
        double Y { get; set; }
    }
}
