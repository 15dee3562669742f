/*
 * Contract for turning positional data points into harmonics for the requested frequency factors.
 */
using System.Collections.Generic;

namespace Lib.Common.FourierTransformation.Interfaces
{
    public interface IFourierAnalyzer
    {
        IFourierResult Analyze(IList<IDataPoint> dataPoints, IList<int> frequenciesToAnalyze,int periodsCount, double periodsLength);
    }
}
