/*
 * Holds one cogging sample: an integer position with its torque and rho values, which
 * CreateSignalFromDataPoints copies into parallel arrays.
 */
namespace Lib.Common.FourierTransformation.Cogging
{
    public class CoggingMeasurementEntry
    {
        public CoggingMeasurementEntry(int position, double rho, double torque)
        {
            Rho = rho;
            Position = position;
            Torque = torque;
        }
        public int Position { get; set; }
        public double Rho { get; set; }
        public double Torque { get; set; }
    }
}
