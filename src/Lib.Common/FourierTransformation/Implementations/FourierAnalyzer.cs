using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Lib.Common.FourierTransformation.Interfaces;

namespace Lib.Common.FourierTransformation.Implementations
{
    public class FourierAnalyzer : IFourierAnalyzer
    {
		/// <summary>
		/// Analyzes the given data points using a Fourier-Transformation
		/// </summary>
		/// <remarks>
		/// This implementation is offering a method to analyze any set of data points (in contrast to the FFT variant).
		/// FFT (fast Fourier transformation) only works on equidistant data (in terms of X-distances between points) and is limited to
		/// provide the frequencies within the same range given by data point count (n points result in n/2 frequencies possible).
		/// 
		/// This algorithm can analyze any amount of frequency factors given from a list.
		/// Further more, the number of periods for the given data points is not limited to 1.
		/// 
		/// References: 
		/// - https://en.wikipedia.org/wiki/Fourier_transform#Fourier_transform_in_other_notation
		/// - https://en.wikipedia.org/wiki/Complex_number
		/// - https://stackoverflow.com/questions/39365347/fft-of-complex-number
		/// </remarks>
		/// <param name="dataPoints">Provide positional data, such as from a valid measurement round</param>
		/// <param name="frequenciesToAnalyze">A list of frequency factors to calculate</param>
		/// <param name="periodsCount">Number of periods (e.g. valid pole changes count)</param>
		/// <param name="periodsLength">Periods length in positional degrees, e.g. 360 in a regular mechanical rotation or 180 in a pole pitch </param>
		public IFourierResult Analyze(IList<IDataPoint> dataPoints, IList<int> frequenciesToAnalyze, int periodsCount, double periodsLength)
		{
			if (dataPoints == null || dataPoints.Count == 0)
			{
				throw new ArgumentException("dataPoints parameter must not be null or empty", nameof(dataPoints));
			}
			if (frequenciesToAnalyze == null || frequenciesToAnalyze.Count == 0)
			{
				throw new ArgumentException("frequenciesToAnalyze parameter must not be null or empty", nameof(frequenciesToAnalyze));
			}
			if (periodsCount < 1)
			{
				throw new ArgumentOutOfRangeException(nameof(periodsCount), "periodsCount parameter must greater than 1");
			}
			if(periodsLength < 1)
			{
				throw new ArgumentOutOfRangeException(nameof(periodsLength), "periodsLength parameter must greater than 1");
			}
			Complex[] results = new Complex[frequenciesToAnalyze.Count];
			double overall_length = periodsLength * periodsCount;
			// Radians per positional unit; a periodsLength of 360 gives π/180.
			double rad = 2 * Math.PI / periodsLength; // calc rad for one period (only once instead of n times)
			int countRight = 0, countLeft = 0;
			// check direction (sample 8 values)
			int max = dataPoints.Count / periodsCount;  // determine the values within one period
			// Checks about 8 steps from the first period. max = 100 gives step 12 (i = 0, 12, …,
			// 96), and fewer than 8 values give step 1.
			int step = Math.Max(1, max / 8);
			for (int i = 0; i < max && i + 1 < dataPoints.Count; i += step)
			{
				double xdist = dataPoints[i + 1].X - dataPoints[i].X;
				if (xdist > 0)
				{
					countRight++;
				}
				else if (xdist < 0)
				{
					countLeft++;
				}
			}
			// A tie counts as rotating right.
			bool rotatingsRight = countRight >= countLeft;
			// analyze
			for (int i = 0; i < dataPoints.Count - 1; i++)
			{
				// Shifting by one period keeps the angle unchanged; 0 becomes periodsLength.
				double rot_pos1 = dataPoints[i].X > 0 ? dataPoints[i].X : dataPoints[i].X + periodsLength; // make all rho positions positive
				double rot_pos2 = dataPoints[i + 1].X > 0 ? dataPoints[i + 1].X : dataPoints[i + 1].X + periodsLength; // make all rho positions positive
				double delta_X = rotatingsRight ? rot_pos2 - rot_pos1 : rot_pos1 - rot_pos2;
				// Backward steps of up to 80% of a period are skipped, and larger ones are treated
				// as a wrap. With 360, positions 350 → 5 give delta -345, which becomes 15, with
				// rot_pos2 365 and a centre of 357.5.
				if (delta_X < 0 && Math.Abs(delta_X) <= periodsLength * 0.8)
				{
					continue; // do not consider backward movements in this approach (also rotating to left is not reasonable here)
				}
				else if (delta_X < 0)
				{
					delta_X += periodsLength; // smooth -> while passing over zero we must assume a complete turn
					rot_pos2 += rotatingsRight ? periodsLength : -periodsLength; // continue behind zero, so the center lies between both points
				}
				double xc = (rot_pos2 + rot_pos1) / 2;
				// Trapezoid area of the interval, placed at its centre angle.
				double ydelta = delta_X * (dataPoints[i].Y + dataPoints[i + 1].Y) / 2; // sum of values between two points
				double base_angle = xc * rad;
				for (int j = 0; j < frequenciesToAnalyze.Count; j++)
				{
					results[j] += Complex.FromPolarCoordinates(ydelta, frequenciesToAnalyze[j] * base_angle);
				}
			}

			List<IFourierHarmonic> harmonics = new List<IFourierHarmonic>();
			for (int i = 0; i < frequenciesToAnalyze.Count; i++)
			{
				// Non-zero factors are doubled for a one-sided amplitude, and all factors are
				// averaged over the total length.
				double scale = frequenciesToAnalyze[i] == 0 ? 1 : 2;
				Complex amp = results[i] / overall_length * scale;
				// Swapping the parts keeps the magnitude and turns a phase θ into 90°−θ, so the
				// phase is measured from the sine.
				Complex convertedAmp = new Complex(amp.Imaginary, amp.Real); // convert to sinus components (see wikipedia sinus/cosinus definitions)
				harmonics.Add(new FourierHarmonic(frequenciesToAnalyze[i], convertedAmp));
			}
			return new FourierResult(harmonics);
		}
    }
}
