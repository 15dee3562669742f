/*
 * Read-only view of the harmonics an analyzer produced.
 */
using System.Collections.ObjectModel;

namespace Lib.Common.FourierTransformation.Interfaces
{
    public interface IFourierResult
    {
        ReadOnlyCollection<IFourierHarmonic> Harmonics { get; }
    }
}
