using System;
using System.Collections.Generic;
using System.Linq;
using Lib.Common.FourierTransformation.Interfaces;

namespace Lib.Common.FourierTransformation.Cogging
{
    /// <summary>
    /// Provides methods to convert/filter/smooth signal data into standardized formats or decoupled values
    /// </summary>
	public class Old_FourierAnalyzer : IFourierAnalyzer
	{
        /// <summary>
        /// Applies a simplified Fourier Analysis on the given data points and performs all neccessary convertions to compute correct results
        /// </summary>
        public IFourierResult Analyze(IList<IDataPoint> dataPoints, IList<int> frequenziesToAnalyze, int periodsCount, double periodsLength)
		{
			if (dataPoints == null || dataPoints.Count == 0)
			{
				throw new ArgumentException("dataPoints parameter must not be null or empty", nameof(dataPoints));
			}
			if (frequenziesToAnalyze == null || frequenziesToAnalyze.Count == 0)
			{
				throw new ArgumentException("frequenciesToAnalyze parameter must not be null or empty", nameof(frequenziesToAnalyze));
			}
			if (periodsCount < 1)
			{
				throw new ArgumentOutOfRangeException(nameof(periodsCount), "periodsCount parameter must greater than 1");
			}
			if (periodsLength < 1)
			{
				throw new ArgumentOutOfRangeException(nameof(periodsLength), "periodsLength parameter must greater than 1");
			}
			// first separate two periods from the measured signal by finding two transition points
			// result: 2 start and end points
			IList<RhoPeriod> rhoPeriods = new List<RhoPeriod>();
			// Integer division drops any remainder at the end; 1000 points with 3 periods give len
			// 333, so periods cover 0..332, 333..665 and 666..998, and index 999 is never
			// analysed.
			int len = dataPoints.Count / periodsCount;
			for(int i = 0; i < periodsCount; i++)
			{
				rhoPeriods.Add(new RhoPeriod { StartIndex = i * len, EndIndex = (i+1) * len - 1 });
			}
			// Factors run from 0 to maxFreqFactor-1, so the largest requested factor needs the +1;
			// the X values serve as the rho table.
			FourierResult_FFT fourierResult_FFT = AnalyzeFourier(
				dataPoints.Select(p => p.Y).ToArray(),
				frequenziesToAnalyze.Max() + 1,
				rhoPeriods,
				dataPoints.Select(p=>p.X).ToArray());
			// now convert harmonics to general interface format
			List<IFourierHarmonic> harmonics = new List<IFourierHarmonic>();
			foreach (var harmonic in fourierResult_FFT.Harmonics)
			{
				// Every factor up to the maximum is computed, but only the requested ones are
				// returned; duplicates in the request do not produce duplicate harmonics.
				if (frequenziesToAnalyze.Contains(harmonic.FreqFactor))
				{
					// AnalyzeFourier reports phases in degrees, while FromPolarCoordinates expects
					// radians.
					double angle = harmonic.Phase / 180 * Math.PI;
					harmonics.Add(new Implementations.FourierHarmonic(harmonic.FreqFactor, System.Numerics.Complex.FromPolarCoordinates(harmonic.Magnitude, angle)));
				}
			}
			return new Implementations.FourierResult(harmonics);
		}

		public FourierResult_FFT AnalyzeFourier(double[] torqueRawValues, int maxFreqFactor, IList<RhoPeriod> rhoSegments, double[] rhoTable)
		{
			double[] harmonics = new double[maxFreqFactor];
			double[] phi = new double[maxFreqFactor];
			double[] cosSum = new double[maxFreqFactor];
			double[] sinSum = new double[maxFreqFactor];
			System.Numerics.Complex[] complexAmps = new System.Numerics.Complex[maxFreqFactor];
			double torq = 0;
			// Inclusive count of samples from the first segment start to the last segment end,
			// used as the divisor for every average below.
			int div = (rhoSegments[rhoSegments.Count - 1].EndIndex - rhoSegments[0].StartIndex + 1);
			for (int i = rhoSegments[0].StartIndex; i < rhoSegments[rhoSegments.Count - 1].EndIndex; i++)
			{
				torq += torqueRawValues[i];  //calculate the value of the constant part
			}
			torq = torq / div;               //divides by the number of elements to make it an average
			harmonics[0] = torq;             //stores it in the 0th harmonic
			// With the sine-based phase convention used in GetPlotValuesForApproximation, 90°
			// makes sin(0·x + 90°) = 1, so the constant part plots at its full value.
			phi[0] = 90;                     //the 0th harmonic has always the phase of 90 degrees
			complexAmps[0] = System.Numerics.Complex.FromPolarCoordinates(torq, Math.PI / 2);
			//look at the winding and determine in what point the current has to increase and what point the current has to decrease periodically
			//change this depending in the count of the poles (define start indices) and turning directionss
			int incIndex = 1;
			for (int j = 0; j < rhoSegments.Count; j++)
			{
				// Each segment is walked incIndex samples past its end, and those extra indices
				// map back to StartIndex. Segment 0..332 with incIndex 1 therefore visits 0..332
				// and then 0 again, 334 samples in all.
				for (int i = rhoSegments[j].StartIndex; i <= rhoSegments[j].EndIndex + incIndex; i++)
				{
					int idx = i;
					if (i > rhoSegments[j].EndIndex)
					{
						idx = rhoSegments[j].StartIndex;
					}
					// Raw rho is treated as a 16-bit turn, with 65536 counts per full turn. Values
					// at or below zero are shifted up by one turn, so -16384 becomes 49152, which
					// is 3π/2.
					double angle = ((rhoTable[idx] > 0 ? rhoTable[idx] : rhoTable[idx] + 65536) * Math.PI * 2) / 65536;
					for (int k = 1; k < maxFreqFactor; k++)
					{
						complexAmps[k] += System.Numerics.Complex.FromPolarCoordinates(torqueRawValues[idx], angle * k);
						cosSum[k] = cosSum[k] + torqueRawValues[idx] * Math.Cos(angle * k);
						sinSum[k] = sinSum[k] + torqueRawValues[idx] * Math.Sin(angle * k);
					}
				}
			}
			for (int k = 1; k < maxFreqFactor; k++)
			{
				complexAmps[k] /= div;
				cosSum[k] = cosSum[k] / div;
				sinSum[k] = sinSum[k] / div;
			}
			for (int k = 1; k < maxFreqFactor; k++)
			{
				// A factor is only evaluated when the first segment has at least 2·k samples;
				// otherwise its magnitude and phase stay 0.
				if ((rhoSegments[0].EndIndex - rhoSegments[0].StartIndex + 1) >= (k * 2))
				{
					// The factor 2 turns the averaged one-sided sums into a peak amplitude.
					harmonics[k] = 2 * Math.Sqrt(cosSum[k] * cosSum[k] + sinSum[k] * sinSum[k]);
					//Calculates the phase (arctan(A/B) is used as a short form for the function atan2 which takes into acount in which quadrant the vector is pointing. As the quadrant calculation will need to be preformed later anyway
					//instead of preformin it twice the results will be reused and calculation of the phase will be changed to only once when needed.
					//The phase will be stored in the array phi
					// quadrant selection for arctan(B/A) for phase calculation such that -π < phi < π
					if (sinSum[k] >= 0)
					{
						// atan(cos/sin) measures the phase from the sine axis. When sinSum is 0,
						// the division gives ±infinity and the phase becomes ±90°; when both sums
						// are 0 it gives NaN.
						phi[k] = Math.Atan(cosSum[k] / sinSum[k]);
					}
					else if (sinSum[k] < 0 && cosSum[k] >= 0)
					{
						phi[k] = Math.Atan(cosSum[k] / sinSum[k]) + Math.PI;
					}
					else if (sinSum[k] < 0 && cosSum[k] < 0)
					{
						phi[k] = Math.Atan(cosSum[k] / sinSum[k]) - Math.PI;
					}
					//convert the phase to degrees for the eventual export
					phi[k] = phi[k] * 180 / Math.PI;
				}
			}
			// convert FT result into result DTO class
			var result = new FourierResult_FFT();
			result.Harmonics = new List<FourierResultHarmonic>();
			for (int i = 0; i < maxFreqFactor; i++)
			{
				// The list index equals the frequency factor, from 0 to maxFreqFactor-1.
				result.Harmonics.Add(new FourierResultHarmonic(i, harmonics[i], phi[i]));
			}
			return result;
		}

		/// <summary>
		/// This method converts given coggingPoint list into structured array with simple datapoints
		/// </summary>
		public CoggingMeasurementCurveList CreateSignalFromDataPoints(IList<CoggingMeasurementEntry> data)
		{
			// The three arrays always have the same length as data and share its indices; null
			// data throws.
			CoggingMeasurementCurveList result = new CoggingMeasurementCurveList();
			result.TorqueValues = new double[data.Count];
			result.RhoValues = new double[data.Count];
			result.PositionValues = new double[data.Count];
			for (int i = 0; i < data.Count; i++)
			{
				result.TorqueValues[i] = data[i].Torque;
				result.PositionValues[i] = data[i].Position;
				result.RhoValues[i] = data[i].Rho;
			}
			return result;
		}

		private IList<RhoPeriod> findRhoSegments(CoggingMeasurementCurveList curveList, bool positiveTransit)
		{
			// search start & stop segments where initial rho signal is starting (with respect to signal length of one period)
			// these two signal segments will be excuted to determine the sinoidal behaviour of torque (torque idealy sins half periodic)
			List<RhoPeriod> result = new List<RhoPeriod>();
			// int.MinValue marks that no first transition has been seen yet.
			int begIndex = int.MinValue;
			// Starts at 1 because each step compares a sample with its predecessor.
			for (int i = 1; i < curveList.RhoValues.Length; i++)
			{
				// detect currents neutral zero transition
				double curr = curveList.RhoValues[i - 1],
					next = curveList.RhoValues[i];
				bool trans;
				// The second positive clause catches a crossing that lands exactly on 0. It needs
				// the following sample to be positive, and the bounds check prevents reading past
				// the array.
				if (positiveTransit)
				{
					// rho starts from negative side to positive side
					// last rho value is negative but next is positve, you are entering a new range
					trans =
					(curr < 0 && next > 0) || //value turns from negative to positive
					(curr < 0 && next >= 0 && (i < curveList.RhoValues.Length - 1 && curveList.RhoValues[i + 1] > 0)); // from negative to zero value following positive vals
				}
				else
				{
					// rho starts from positive side to negative side
					// rho is switch positive to negative, you are leaving a rho range
					trans = curr > 0 && next < 0;
				}
				if (trans)
				{
					// The first transition only opens a segment. Each later transition closes the
					// current segment at i-1 and opens the next at i, so the segments are
					// contiguous and at least two transitions are needed for one segment.
					if (begIndex == int.MinValue)
					{
						// begin first phase border
						begIndex = i;
					}
					else
					{
						// add second phase border (which is also the first of the next section)
						result.Add(new RhoPeriod() { StartIndex = begIndex, EndIndex = i - 1 });
						begIndex = i;
					}
				}
			}
			// Samples before the first transition and after the last one are not part of any
			// segment.
			return result;
		}
		public IList<RhoPeriod> FindRhoSegments(CoggingMeasurementCurveList curveList)
		{
			IList<RhoPeriod> result = findRhoSegments(curveList, true);
			if (result.Count == 0)
			{
				// Negative-going transitions are tried only when no positive-going segment was
				// found.
				result = findRhoSegments(curveList, false);
			}
			// Thrown when neither direction yields two transitions.
			if (result.Count == 0)
			{
				// last chance failed
				throw new System.IO.InvalidDataException();
			}
			return result;
		}

		/// <summary>
		/// Filters the valid segment within a <see cref="RhoPeriod"/>
		/// </summary>
		public CoggingMeasurementCurveList FilterSignal(CoggingMeasurementCurveList rawCurve, IList<RhoPeriod> rhoSegments)
		{
			int firstIdx = rhoSegments[0].StartIndex;
			// len stops one short of the last EndIndex. Segments 10..59 and 60..109 give len 99,
			// which copies indices 10..108.
			int len = rhoSegments[rhoSegments.Count - 1].EndIndex - firstIdx;
			double[] xvals = new double[len], values = new double[len], rho = new double [len];
			Array.Copy(rawCurve.PositionValues, firstIdx, xvals, 0, len);
			Array.Copy(rawCurve.TorqueValues, firstIdx, values, 0, len);
			Array.Copy(rawCurve.RhoValues, firstIdx, rho, 0, len);
			// remove offset from position values (to fadeout delta between value builing)
			double firstVal = xvals[0];
			for (int i = 0; i < xvals.Length; i++)
			{
				xvals[i] = xvals[i] - firstVal;
			}
			return new CoggingMeasurementCurveList() { PositionValues = xvals, RhoValues = rho, TorqueValues = values };
		}
	}
}
