/*
 * Copies the given harmonics into a private list and exposes them only through a read-only wrapper
 * over that copy.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lib.Common.FourierTransformation.Interfaces;

namespace Lib.Common.FourierTransformation.Implementations
{
	/// <summary>
	/// Holds the harmonics calculated by a fourier analysis
	/// </summary>
	public class FourierResult : IFourierResult
	{
		private List<IFourierHarmonic> _harmonics;

		public FourierResult(IEnumerable<IFourierHarmonic> harmonics)
		{
			_harmonics = harmonics.ToList();
			Harmonics = _harmonics.AsReadOnly();
		}

		public ReadOnlyCollection<IFourierHarmonic> Harmonics { get; private set; }
	}
}
