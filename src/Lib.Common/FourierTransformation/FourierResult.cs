/*
 * Keeps harmonics in a replaceable list and builds arrays and rankings from it, reading the list
 * in its current order so array indices match list indices.
 */
using System;
using System.Collections.Generic;

namespace Lib.Common.FourierTransformation
{
    public class FourierResult_FFT
    {
        private List<FourierResultHarmonic> _harmonics = new List<FourierResultHarmonic>();
        public List<FourierResultHarmonic> Harmonics
        {
            get => _harmonics;
            set => _harmonics = value;
        }

        public double[] GetFreqValues()
        {
            var result = new double[_harmonics.Count];
            for (int i = 0; i < _harmonics.Count; i++)
            {
                result[i] = _harmonics[i].FreqFactor;
            }
            return result;
        }


        public double[] GetMagnitudeValues(bool includeConstComponent)
        {
            double[] result = new double[_harmonics.Count];
            for (int i = 0; i < _harmonics.Count; i++)
            {
                // The constant part (factor 0) is written as zero instead of being skipped, so the
                // array length still equals the list count.
                if (!includeConstComponent && _harmonics[i].FreqFactor == 0)
                {
                    result[i] = 0;
                }
                else
                {
                    result[i] = _harmonics[i].Magnitude;
                }
            }
            return result;
        }

        public List<FourierResultHarmonic> GetMainHarmonics(int count)
        {
            // Drops the first entry and sorts the copy by magnitude, largest first. Count is
            // clamped to what remains, and an empty list makes GetRange throw.
            List<FourierResultHarmonic> result = _harmonics.GetRange(1, _harmonics.Count - 1);
            result.Sort((h1, h2) => Comparer<double>.Default.Compare(h2.Magnitude, h1.Magnitude));
            return result.GetRange(0, Math.Min(count, result.Count));
        }
    }
}
