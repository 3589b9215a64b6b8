/*
 * Evaluates bending moment, shear and deflection inside one field of either beam model, reading
 * support moments, self-weight, loads and lengths through IContinuousBeam. Each value adds the
 * simple-span result for G and for every load in that field to the share of the two support
 * moments. exM and exW search one field for the largest magnitude on a refining grid, and
 * GetAbsMax_w repeats the deflection search over all fields.
 */
using System;

namespace SellaVia.ContinuousBeam
{
	internal class InternalForcesContinuoseBeam
	{

		private readonly IContinuousBeam _continuousBeam;


		public InternalForcesContinuoseBeam(IContinuousBeam continuousBeam)
		{
            _continuousBeam = continuousBeam;
        }


		/// <summary>
		/// x as a fraction of the span length. The upper bound is 1.00001, so x may pass the span
		/// length by a relative 1e-5 before rounding makes it throw; any negative x throws.
		/// </summary>
		private decimal RelativePosition(int index, double x)
		{
			decimal xi = (decimal)x / _continuousBeam.GetL(index);
			if (xi < 0 || xi > 1.00001m)
			{
				throw new Exception("x - out of range");
			}
			return xi;
		}

		public decimal M(int index, double x)
		{
			decimal xi = RelativePosition(index, x);
			decimal xiPrime = 1 - xi;
			decimal momentLeft = _continuousBeam.M[index];
			decimal momentRight = _continuousBeam.M[index + 1];
			decimal moment = momentLeft * xiPrime + momentRight * xi;
			if (_continuousBeam.G != 0)
			{
				// (ξ' − ξ'³ + ξ − ξ³) equals 3ξξ', so this adds G·L²·ξξ'/2; at midspan with G = 3
				// and L = 2 it adds 1.5, which is G·L²/8.
				moment += ((xiPrime - (decimal)Math.Pow((double)xiPrime, 3.0)) * _continuousBeam.G + (xi - (decimal)Math.Pow((double)xi, 3.0)) * _continuousBeam.G) * (decimal)Math.Pow((double)_continuousBeam.GetL(index), 2.0) / 6;
			}
			for (int i = 0; i < _continuousBeam.Loads.Count; i++)
			{
				if (_continuousBeam.Loads[i].Field == index)
				{
					// Loads receive the absolute x, not ξ.
					moment += _continuousBeam.Loads[i].Mx(_continuousBeam.GetL(index), x);
				}
			}
			return moment;
		}

		/// <summary>
		/// Shear force V = dM/dx at x, built like M from the support moments, self-weight and loads.
		/// </summary>
		public decimal V(int index, double x)
		{
			decimal xi = RelativePosition(index, x);
			decimal xiPrime = 1 - xi;
			decimal shear = (_continuousBeam.M[index + 1] - _continuousBeam.M[index]) / _continuousBeam.GetL(index);
			if (_continuousBeam.G != 0)
			{
				// Gives G·L/2 at the left support, zero at midspan and −G·L/2 at the right
				// support.
				shear += (xiPrime - xi) / 2 * _continuousBeam.G * _continuousBeam.GetL(index);
			}
			for (int i = 0; i < _continuousBeam.Loads.Count; i++)
			{
				if (_continuousBeam.Loads[i].Field == index)
				{
					shear += _continuousBeam.Loads[i].Vx(_continuousBeam.GetL(index), x);
				}
			}
			return shear;
		}

		/// <summary>
		/// Grid search refined around the best point. A 5 m field is first sampled in 50 steps of
		/// 0.1, both ends included. The window then shrinks to one step either side of the best x,
		/// clamped to [0, L], until it is no wider than 1e-4. Only a strictly larger |M| replaces
		/// the best, so x stays 0 if the left end wins.
		/// </summary>
		public decimal exM(int index, out double x)
		{
			decimal l = _continuousBeam.GetL(index);
			decimal lower = 0;
			decimal upper = l;
			x = 0.0;
			decimal result = M(index, x);
			int numberOfSteps;
			decimal stepLength;
			do
			{
				numberOfSteps = Math.Max(10, (int)((upper - lower) / 0.1m));
				stepLength = (upper - lower) / numberOfSteps;
				for (int i = 0; i <= numberOfSteps; i++)
				{
					decimal value = M(index, (double)(lower + i * stepLength));
					if (Math.Abs(value) > Math.Abs(result))
					{
						result = value;
						x = (double)(lower + i * stepLength);
					}
				}
				lower = (decimal)Math.Max(0.0, x - (double)stepLength);
				upper = (decimal)Math.Min((double)l, x + (double)stepLength);
			}
			while (upper - lower > 1E-4m);
			return result;
		}


		public decimal w(int index, double x)
		{
			decimal xi = RelativePosition(index, x);
			decimal xiPrime = 1 - xi;
			decimal momentLeft = _continuousBeam.M[index];
			decimal momentRight = _continuousBeam.M[index + 1];
			decimal deflection = ((xiPrime - (decimal)Math.Pow((double)xiPrime, 3.0)) * momentLeft + (xi - (decimal)Math.Pow((double)xi, 3.0)) * momentRight) * (decimal)Math.Pow((double)_continuousBeam.GetL(index), 2.0) / 6;
			if (_continuousBeam.G != 0)
			{
				// The self-weight factor (ξξ' + 1)ξξ'/24 equals 5/384 at midspan.
				deflection += (xi * xiPrime + 1) / 24 * xi * xiPrime * _continuousBeam.G * (decimal)Math.Pow((double)_continuousBeam.GetL(index), 4.0);
			}
			for (int i = 0; i < _continuousBeam.Loads.Count; i++)
			{
				if (_continuousBeam.Loads[i].Field == index)
				{
					deflection += _continuousBeam.Loads[i].w(_continuousBeam.GetL(index), x);
				}
			}
			// All terms are summed as EI·w and divided once at the end.
			return deflection / (_continuousBeam.EModul * _continuousBeam.Iy);
		}

		public decimal exW(int index, out double x)
		{
			decimal l = _continuousBeam.GetL(index);
			decimal lower = 0;
			decimal upper = l;
			x = 0.0;
			decimal result = w(index, x);
			int numberOfSteps;
			decimal stepLength;
			do
			{
				numberOfSteps = Math.Max(10, (int)((upper - lower) / 0.1m));
				stepLength = (upper - lower) / numberOfSteps;
				for (int i = 0; i <= numberOfSteps; i++)
				{
					decimal value = w(index, (double)(lower + i * stepLength));
					if (Math.Abs(value) > Math.Abs(result))
					{
						result = value;
						x = (double)(lower + i * stepLength);
					}
				}
				lower = (decimal)Math.Max(0.0, x - (double)stepLength);
				upper = (decimal)Math.Min((double)l, x + (double)stepLength);
			}
			while (upper - lower > 1E-4m);
			return result;
		}

		/// <summary>
		/// The first field is always taken; later fields replace it only with a strictly larger
		/// |w|. With N = 0 the method returns 0 and fieldIndex −1.
		/// </summary>
		public decimal GetAbsMax_w(out int fieldIndex, out double x)
		{
			x = 0.0;
			fieldIndex = -1;
			decimal maxValue = 0;
			for (int i = 0; i < _continuousBeam.N; i++)
			{
				double xField;
				decimal value = exW(i, out xField);
				if (fieldIndex < 0 || Math.Abs(value) > Math.Abs(maxValue))
				{
					fieldIndex = i;
					maxValue = value;
					x = xField;
				}
			}
			return maxValue;
		}
	}
}
