using System;
using System.Numerics;
using Lib.Common.FourierTransformation.Interfaces;

namespace Lib.Common.FourierTransformation.Implementations
{
	/// <summary>
	/// Represents a calculated harmonic after the fourier analysis, defined by frequency factor, magnitude (amplitude) and phase
	/// </summary>
	public class FourierHarmonic : IFourierHarmonic
	{
		/// <summary>
		/// The phase comes from Complex.Phase, so Phase_Deg lies between -180 and 180.
		/// </summary>
		public FourierHarmonic(int frequencyFactor, Complex complexBase)
		{
			FrequencyFactor = frequencyFactor;
			Magnitude = complexBase.Magnitude;
			Phase_Deg = complexBase.Phase * 180 / Math.PI;
		}

		public int FrequencyFactor { get; private set; }
		public double Magnitude { get; private set; }
		public double Phase_Deg { get; private set; }
		public double Phase_Rad { get => Phase_Deg * Math.PI / 180; }

		public override string ToString()
		{
			return $"{FrequencyFactor:00}: {Magnitude:0.###} ∠{Phase_Deg:0.###}°";
		}
	}
}
