using System;
using System.Collections.Generic;
using System.Numerics;
using MathNet.Numerics.Transformations;

namespace Lib.Common.FourierTransformation
{
    public class FourierHelper
    {
        /// <summary>
        /// Samples exactly one period from 0 up to, but not including, 2π; samples = 4 gives x = 0,
        /// π/2, π, 3π/2. Only the f2 component carries a phase.
        /// </summary>
        public static void CreateTestSignal(int samples, double constantComponent, double f1, double mag1, double f2, double mag2, double phi2, out double[] xValues, out double[] result)
        {
            result = new double[samples];
            xValues = new double[samples];
            for (int i = 0; i < samples; i++)
            {
                double x = 2 * Math.PI * ((double)i / samples);
                xValues[i] = x;
                double f1res = mag1 * Math.Cos(f1 * x);
                double f2res = mag2 * Math.Cos(f2 * x + phi2);
                result[i] = constantComponent + f1res + f2res;
            }
        }

        public static FourierResult_FFT AnalyseFft(double[] signal, int maxFreqFactor)
        {
            if (!IsPowerOfTwo(signal.Length))
                throw new ArgumentException("Number of values must be a power of 2 !", nameof(signal));
            // Caps the factor at half the length. For example, n = 8 with a request of 10 gives 4,
            // so factors 0..3 are produced.
            maxFreqFactor = Math.Min(maxFreqFactor, signal.Length / 2); // half of total length

            double[] real, imag;
            // NoScaling leaves the raw sums, which is why the magnitudes below are divided by
            // signal.Length.
            RealFourierTransformation fft_method = new RealFourierTransformation(TransformationConvention.NoScaling);
            fft_method.TransformForward(signal, out real, out imag);

            FourierResult_FFT result = new FourierResult_FFT();

            result.Harmonics.Add(new FourierResultHarmonic(
                0,
                Math.Sqrt(real[0] * real[0]) + imag[0] * imag[0] / signal.Length, // magnitude is the sum of values (not the complex amplitude)
                Math.Atan2(imag[0], real[0]) * 180 / Math.PI));

            // take into account that dft symmetry around nyquist frequency (fs/2)
            // beyond half of signal we mirrored the values
            // => idx -> (n - idx)
            for (int idx = 1; idx < maxFreqFactor; idx++)
            {
                // For a real signal, the energy is split between bin idx and its mirror n-idx;
                // doubling folds it into one amplitude. A cosine of amplitude 3 with n = 8 gives
                // real = 12, then 24/8 = 3.
                double real_val = real[idx] * 2; // multiply by 2, to get the magnitude
                double imag_val = imag[idx] * 2; // multiply by 2, to get the magnitude
                // Only the ratio matters to Atan2, so doubling the imaginary part does not change
                // the phase.
                double phase = Math.Atan2(2 * imag[idx], real_val) * 180 / Math.PI;

                result.Harmonics.Add(new FourierResultHarmonic(
                    idx,
                    Math.Sqrt(real_val * real_val + imag_val * imag_val) / signal.Length,
                    phase));
            }
            return result;
        }

        public static bool IsPowerOfTwo(int number)
        {
            // Clears the lowest set bit. 0 and int.MinValue also return true.
            return (number & (number - 1)) == 0;
        }

        public static int GetNextPowerOf2(int startValue)
        {
            if (IsPowerOfTwo(startValue))
            {
                // if already a power of two, than return the number, "nothing to do"
                return startValue;
            }

            // determin the eponent for the next higher power of two
            int exponent = (int)Math.Log(startValue, 2);
            exponent++;
            return (int)Math.Pow(2, exponent);
        }

        public static void GetPlotValuesForApproximation(IEnumerable<FourierResultHarmonic> selectedHarmonics, double[] xValues, out double[] yValues)
        {
            yValues = new double[xValues.Length];
            for (int i = 0; i < xValues.Length; i++)
            {
                double result = 0;
                foreach (var harmonic in selectedHarmonics)
                {
                    // Uses sine with the phase in degrees, matching the atan(cos/sin) phases and
                    // the 90° constant term of Old_FourierAnalyzer.
                    result += harmonic.Magnitude * Math.Sin(harmonic.FreqFactor * xValues[i] + harmonic.Phase * Math.PI / 180);
                }
                yValues[i] = result;
            }
        }
    }
}
