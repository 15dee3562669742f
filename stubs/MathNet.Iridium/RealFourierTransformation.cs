// Stand-in for Math.NET Iridium (namespace MathNet.Numerics.Transformations), which no registry here serves.
// Only the members FourierHelper calls; the transform itself is handed on to MathNet.Numerics 5.0.0.
using System.Linq;
using System.Numerics;
using MathNet.Numerics.IntegralTransforms;

namespace MathNet.Numerics.Transformations
{
    public enum TransformationConvention
    {
        NoScaling
    }

    public class RealFourierTransformation
    {
        /// <summary>
        /// Unlike Iridium, this stub ignores the convention and never scales.
        /// </summary>
        public RealFourierTransformation(TransformationConvention convention)
        {
        }

        /// <summary>
        /// Unscaled forward transform of the samples: real and imaginary parts, n values each
        /// </summary>
        public void TransformForward(double[] samples, out double[] fftReal, out double[] fftImag)
        {
            Complex[] values = samples.Select(s => new Complex(s, 0)).ToArray();
            Fourier.Forward(values, FourierOptions.NoScaling);
            fftReal = values.Select(c => c.Real).ToArray();
            fftImag = values.Select(c => c.Imaginary).ToArray();
        }
    }
}
