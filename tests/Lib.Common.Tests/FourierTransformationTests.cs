/*
 * Checks the Fourier library against synthetic signals whose harmonics are fixed in advance.
 * Degree-based and rho-based point sets feed the two analyzers, a sampled cosine sum feeds the FFT
 * helper, and generated cogging curves feed the rho segment search and the filter. The helpers
 * build these inputs, and each test compares the recovered factors, magnitudes and phases with the
 * constants used to generate them, within a stated tolerance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lib.Common.FourierTransformation;
using Lib.Common.FourierTransformation.Cogging;
using Lib.Common.FourierTransformation.Implementations;
using Lib.Common.FourierTransformation.Interfaces;
using Xunit;

namespace Lib.Common.Tests
{
    public class FourierTransformationTests
    {
        // 1 + 2·sin(3x° + 30°) at x
        private static IDataPoint DegreePoint(double x) => new DataPoint(x, 1 + 2 * Math.Sin((3 * x + 30) * Math.PI / 180));

        // x = i mod 360, two periods and the closing point
        private static List<IDataPoint> DegreePoints() => Enumerable.Range(0, 721).Select(i => DegreePoint(i % 360)).ToList();

        // the angle Old_FourierAnalyzer.AnalyzeFourier makes of a rho value in 16-bit units
        private static double RhoAngle(double rho) => ((rho > 0 ? rho : rho + 65536) * Math.PI * 2) / 65536;

        // 1 + 2·sin(3ρ + 30°) over two periods of 256 rho values
        private static List<IDataPoint> RhoPoints() => Enumerable.Range(0, 512)
            .Select(i => (i % 256) * 256.0 - 32768)
            .Select(x => (IDataPoint)new DataPoint(x, 1 + 2 * Math.Sin(3 * RhoAngle(x) + Math.PI / 6))).ToList();

        /// <summary>
        /// Uses the same offset, cosine terms and 45° phase as the demo; only the sample count
        /// varies between tests.
        /// </summary>
        private static double[] TestSignal(int samples)
        {
            FourierHelper.CreateTestSignal(samples, 2.0, 3, 1.5, 5, 0.5, Math.PI / 4, out _, out double[] signal);
            return signal;
        }

        /// <summary>
        /// Yields 350 entries; the third value, i·0.1, is 5 at index 50, which the filter test
        /// expects as the first torque value.
        /// </summary>
        private static CoggingMeasurementCurveList Curves(Func<int, double> rho) => new Old_FourierAnalyzer().CreateSignalFromDataPoints(
            Enumerable.Range(0, 350).Select(i => new CoggingMeasurementEntry(1000 + i, rho(i), i * 0.1)).ToList());

        [Fact]
        public void Analyze_FindsHarmonicsOfPointsInEitherDirection()
        {
            IFourierAnalyzer analyzer = new FourierAnalyzer();
            List<IDataPoint> points = DegreePoints();
            // For 1 + 2·sin(3x + 30°), factor 0 should give the offset 1, factor 1 should give
            // nothing and factor 3 should give amplitude 2 with a sine phase of 30°.
            var harmonics = analyzer.Analyze(points, new List<int> { 0, 1, 3 }, 2, 360).Harmonics;
            Assert.Equal(new[] { 0, 1, 3 }, harmonics.Select(h => h.FrequencyFactor));
            Assert.Equal(1, harmonics[0].Magnitude, 0.02);
            Assert.Equal(0, harmonics[1].Magnitude, 0.02);
            Assert.Equal(2, harmonics[2].Magnitude, 0.02);
            Assert.Equal(30, harmonics[2].Phase_Deg, 1.0);

            // Reversing the points makes x run downwards; the magnitude of factor 3 must not
            // depend on the order of the points.
            points.Reverse();
            Assert.Equal(2, analyzer.Analyze(points, new List<int> { 3 }, 2, 360).Harmonics[0].Magnitude, 0.02);

            // every 10° from -180° to 180°: the positions pass zero between -10° and 10°, in either direction
            List<IDataPoint> coarse = Enumerable.Range(-18, 37).Select(i => DegreePoint(i * 10)).ToList();
            // The for-increment reverses the list after each pass, so pass 0 runs in ascending
            // order and pass 1 in descending order.
            for (int pass = 0; pass < 2; pass++, coarse.Reverse())
            {
                harmonics = analyzer.Analyze(coarse, new List<int> { 0, 3 }, 1, 360).Harmonics;
                Assert.Equal(1, harmonics[0].Magnitude, 1e-9);
                Assert.Equal(30, harmonics[1].Phase_Deg, 1e-9);
            }
        }

        [Fact]
        public void OldAnalyze_ComputesHighestRequestedFactor()
        {
            IFourierAnalyzer analyzer = new Old_FourierAnalyzer();
            // RhoAngle maps -32768 to π and 0 to 2π, so the 256 rho steps span one full turn and
            // the two repeats give two periods.
            var harmonics = analyzer.Analyze(RhoPoints(), new List<int> { 1, 3 }, 2, 360).Harmonics;
            Assert.Equal(new[] { 1, 3 }, harmonics.Select(h => h.FrequencyFactor));
            Assert.Equal(0, harmonics[0].Magnitude, 0.02);
            Assert.Equal(2, harmonics[1].Magnitude, 0.02);
            Assert.Equal(30, harmonics[1].Phase_Deg, 1.0);
        }

        /// <summary>
        /// Supplies both implementations to the theory, so each must reject the same bad arguments.
        /// </summary>
        public static IEnumerable<object[]> Analyzers() => new[] { new object[] { new FourierAnalyzer() }, new object[] { new Old_FourierAnalyzer() } };

        [Theory]
        [MemberData(nameof(Analyzers))]
        public void Analyze_RejectsInvalidArguments(IFourierAnalyzer analyzer)
        {
            List<IDataPoint> points = DegreePoints();
            var factors = new List<int> { 1 };
            Assert.Throws<ArgumentException>(() => analyzer.Analyze(new List<IDataPoint>(), factors, 1, 360));
            Assert.Throws<ArgumentException>(() => analyzer.Analyze(points, new List<int>(), 1, 360));
            // A count of 0 and a last argument of 0.5 must both raise the out-of-range exception,
            // not the plain argument exception.
            Assert.Throws<ArgumentOutOfRangeException>(() => analyzer.Analyze(points, factors, 0, 360));
            Assert.Throws<ArgumentOutOfRangeException>(() => analyzer.Analyze(points, factors, 1, 0.5));
        }

        [Fact]
        public void CoggingPreparation_CutsSegmentsBetweenUpwardRhoCrossings()
        {
            var analyzer = new Old_FourierAnalyzer();
            // rho passes zero upwards at 50, 150, 250 (at exactly 0 there)
            CoggingMeasurementCurveList curves = Curves(i => Math.Round(Math.Sin(2 * Math.PI * (i - 50) / 100), 6));
            // The rounding to 6 decimals makes rho exactly 0 at 50, 150 and 250; unrounded sine
            // values there are not exactly zero in floating point. Only the spans between two
            // crossings come back, so the crossing at 250 ends the second segment and opens no
            // third one.
            IList<RhoPeriod> segments = analyzer.FindRhoSegments(curves);
            Assert.Equal(new[] { new RhoPeriod(50, 149), new RhoPeriod(150, 249) }, segments);

            CoggingMeasurementCurveList filtered = analyzer.FilterSignal(curves, segments);
            // The filtered curve begins at segment start 50: its position reads 0, its torque is
            // 50·0.1 = 5, and its rho is copied unchanged.
            Assert.Equal(0, filtered.PositionValues[0]);
            Assert.Equal(5, filtered.TorqueValues[0], 1e-9);
            Assert.Equal(curves.RhoValues[50], filtered.RhoValues[0]);
        }

        [Fact]
        public void FindRhoSegments_FallsBackToDownwardCrossingsAndFailsWithoutAny()
        {
            var analyzer = new Old_FourierAnalyzer();
            // rho goes up through two zeros (no upward transit) and down at 50, 150, 250
            CoggingMeasurementCurveList curves = Curves(i => i % 100 < 50 ? 1 : i % 100 < 98 ? -1 : 0);
            Assert.Equal(new[] { new RhoPeriod(50, 149), new RhoPeriod(150, 249) }, analyzer.FindRhoSegments(curves));

            // A constant rho never crosses zero, so neither search direction finds a segment.
            Assert.Throws<InvalidDataException>(() => analyzer.FindRhoSegments(Curves(i => 1)));
        }

        [Fact]
        public void AnalyseFft_FindsHarmonicsOfTestSignal()
        {
            FourierResult_FFT result = FourierHelper.AnalyseFft(TestSignal(64), 8);
            Assert.Equal(8, result.Harmonics.Count);
            // The DC entry is 2.0 · 64 samples = 128, while the cosine terms come back at their
            // amplitudes 1.5 and 0.5.
            Assert.Equal(128, result.Harmonics[0].Magnitude, 1e-9);
            Assert.Equal(1.5, result.Harmonics[3].Magnitude, 1e-9);
            Assert.Equal(0.5, result.Harmonics[5].Magnitude, 1e-9);
            Assert.Equal(45, result.Harmonics[5].Phase, 1e-6);
            Assert.All(new[] { 1, 2, 4, 6, 7 }, k => Assert.Equal(0, result.Harmonics[k].Magnitude, 1e-9));

            // Asking for 100 harmonics from 64 samples yields only 64 / 2 = 32.
            Assert.Equal(32, FourierHelper.AnalyseFft(TestSignal(64), 100).Harmonics.Count);
            // 100 samples is not a power of two, so the call is rejected.
            Assert.Throws<ArgumentException>(() => FourierHelper.AnalyseFft(new double[100], 8));
        }

        [Fact]
        public void GetPlotValuesForApproximation_RebuildsTorqueFromAnalyzedHarmonics()
        {
            List<IDataPoint> points = RhoPoints();
            double[] torque = points.Select(p => p.Y).ToArray(), rho = points.Select(p => p.X).ToArray();
            FourierResult_FFT result = new Old_FourierAnalyzer().AnalyzeFourier(torque, 5, new List<RhoPeriod> { new RhoPeriod(0, 255), new RhoPeriod(256, 511) }, rho);

            // Skipping the first harmonic drops the offset of 1, which is why each rebuilt value
            // is compared with torque − 1.
            FourierHelper.GetPlotValuesForApproximation(result.Harmonics.Skip(1), rho.Select(RhoAngle).ToArray(), out double[] approximation);
            for (int i = 0; i < torque.Length; i++)
            {
                Assert.Equal(torque[i] - 1, approximation[i], 0.03);
            }
        }

        [Fact]
        public void GetNextPowerOf2_RoundsUpToPowerOfTwo()
        {
            Assert.False(FourierHelper.IsPowerOfTwo(100));
            Assert.Equal(128, FourierHelper.GetNextPowerOf2(100));
            Assert.Equal(64, FourierHelper.GetNextPowerOf2(64));
        }

        [Fact]
        public void SpectrumViews_ListFactorsMagnitudesAndMainHarmonics()
        {
            FourierResult_FFT result = FourierHelper.AnalyseFft(TestSignal(64), 8);
            Assert.Equal(new[] { 3, 5 }, result.GetMainHarmonics(2).Select(h => h.FreqFactor));
            // Only 7 of the 8 harmonics are listed even though 10 were asked for, so factor 0 is
            // not among the main harmonics.
            Assert.Equal(7, result.GetMainHarmonics(10).Count);
            Assert.Equal(new double[] { 0, 1, 2, 3, 4, 5, 6, 7 }, result.GetFreqValues());
            double[] magnitudes = result.GetMagnitudeValues(false);
            // With false the DC entry reads 0; with true it keeps the 128.
            Assert.Equal(0, magnitudes[0]);
            Assert.Equal(1.5, magnitudes[3], 1e-9);
            Assert.Equal(128, result.GetMagnitudeValues(true)[0], 1e-9);
        }
    }
}
