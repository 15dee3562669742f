/*
 * Builds a sampled test signal with known harmonics and prints what two analysis paths recover
 * from it. The first path runs the FFT helper and prints its two main harmonics. The second path
 * pairs each sample with its x value in degrees and asks the point analyzer for factors 0, 3 and
 * 5.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lib.Common.FourierTransformation;
using Lib.Common.FourierTransformation.Implementations;
using Lib.Common.FourierTransformation.Interfaces;

// A test signal: 2 + 1.5·cos(3x) + 0.5·cos(5x + 45°), 1024 samples over one period
FourierHelper.CreateTestSignal(1024, 2.0, 3, 1.5, 5, 0.5, Math.PI / 4, out double[] xValues, out double[] signal);

Console.WriteLine("FFT, main harmonics (phase of the cosine):");
foreach (FourierResultHarmonic harmonic in FourierHelper.AnalyseFft(signal, 8).GetMainHarmonics(2))
{
    Console.WriteLine(harmonic);
}

Console.WriteLine("FourierAnalyzer, factors 0, 3, 5 (phase of the sine):");
IFourierAnalyzer analyzer = new FourierAnalyzer();
// Multiplying by 180/π turns the radian x values into degrees, so one signal period spans the 360
// passed on the next line.
IList<IDataPoint> points = xValues.Select((x, i) => (IDataPoint)new DataPoint(x * 180 / Math.PI, signal[i])).ToList();
foreach (IFourierHarmonic harmonic in analyzer.Analyze(points, new List<int> { 0, 3, 5 }, 1, 360).Harmonics)
{
    Console.WriteLine(harmonic);
}
