namespace Lib.Common.FourierTransformation.Interfaces
{
    /// <summary>
    /// Represents a calculated harmonic after the fourier analysis, defined by frequency factor, magnitude (amplitude) and phase
    /// </summary>
    public interface IFourierHarmonic
    {
        /// <summary>
        /// Gets the frequency factor referring to the x unit of dataPoints in current analysis cycle
        /// </summary>
        int FrequencyFactor { get; }
        /// <summary>
        /// Gets the magnitude (amplitude) of the analysed harmonic
        /// </summary>
        double Magnitude { get; }
        /// <summary>
        /// Gets the phase [°]
        /// </summary>
        double Phase_Deg { get; }
        /// <summary>
        /// Gets the phase [rad]
        /// </summary>
        double Phase_Rad { get; }
    }
}
