/*
 * Holds one harmonic's factor, magnitude and phase in degrees, formats them for display and orders
 * harmonics for sorting.
 */
using System;
using System.Collections.Generic;

namespace Lib.Common.FourierTransformation
{
    public class FourierResultHarmonic:IComparable<FourierResultHarmonic>
    {
        public FourierResultHarmonic(int freqFactor, double magnitude, double phase)
        {
            FreqFactor = freqFactor;
            Magnitude = magnitude;
            Phase = phase;
        }

        public int FreqFactor { get; private set; }
        public double Magnitude { get; private set; }
        public double Phase { get; private set; }

        public override string ToString()
        {
            return $"{FreqFactor} :  {Magnitude:0.00} ∠ {Phase:0.0###}°";
        }

        public int CompareTo(FourierResultHarmonic other)
        {
            // If either magnitude is zero, sort by magnitude descending, so magnitude 0 against 2
            // gives 1 and the zero sorts last; otherwise sort by frequency factor ascending.
            if (Magnitude==0 || other.Magnitude==0)
            {
                return -1 * Comparer<double>.Default.Compare(Magnitude, other.Magnitude);
            }
            return Comparer<double>.Default.Compare(FreqFactor, other.FreqFactor);
        }
    }
}
