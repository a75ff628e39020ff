// Stand-in for Troschuetz.Random's GammaDistribution; MathNet.Numerics draws the samples.
using MathNet.Numerics.Distributions;

namespace Troschuetz.Random
{
	public class GammaDistribution
	{
		private readonly System.Random m_generator = new System.Random();

		/// <summary>The shape.</summary>
		public double Alpha { get; set; } = 1.0;

		/// <summary>The scale.</summary>
		public double Theta { get; set; } = 1.0;

		public double NextDouble()
		{
			return Gamma.Sample(m_generator, Alpha, 1.0 / Theta);
		}
	}
}
