namespace Lib.Common.FourierTransformation.Cogging
{
    /// <summary>
    /// Provides storage for measurement curves (positional related signal compound)
    /// </summary>
    public class CoggingMeasurementCurveList
    {
        /// <summary>
        /// x values / position values
        /// </summary>
        public double[] PositionValues { get; set; }
        /// <summary>
        /// y values / torque values
        /// </summary>
        public double[] TorqueValues { get; set; }
        /// <summary>
        /// y values of accociated rho signal
        /// </summary>
        public double[] RhoValues { get; set; }
    }
}
