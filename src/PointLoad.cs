/*
 * Represents a single force F at distance a from the start of its field. Cal supplies end values
 * for the transfer method, and Mx, Vx and w give the simple-span moment, shear and deflection term
 * before division by EI.
 */
using System;

namespace SellaVia.ContinuousBeam
{
	public class PointLoad : ConBeamLoad
	{
		private decimal _F;

		private decimal _a;

		public decimal F
		{
			get
			{
				return _F;
			}
		}

		public decimal a
		{
			get
			{
				return _a;
			}
		}

		protected PointLoad()
		{
		}

		public PointLoad(int Field, decimal F, decimal a)
			: this()
		{
			_Field = Field;
			_F = F;
			_a = a;
		}

		public override void Cal(decimal L)
		{
			decimal alpha = _a / L;
			decimal beta = 1 - alpha;
			_M0[0] = -_F * alpha * beta * beta * L;
			_M0[1] = -_F * alpha * alpha * beta * L;
			// The end shears are the simple-span reactions: β·F on the left and −α·F on the right.
			_Q0[0] = _F * beta;
			_Q0[1] = -_F * alpha;
		}

		public override decimal Mx(decimal fieldLength, double x)
		{
			decimal xi = (decimal)x / fieldLength;
			decimal xiPrime = 1 - xi;
			decimal alpha = a / fieldLength;
			decimal beta = 1 - alpha;
			// The moment is a triangle peaking at a. With F = 10, L = 4 and a = 1 the peak is
			// 0.25·0.75·10·4 = 7.5; x = a uses the left branch.
			if (xi <= alpha)
			{
				return xi * beta * _F * fieldLength;
			}
			return xiPrime * alpha * _F * fieldLength;
		}

		public override decimal Vx(decimal fieldLength, double x)
		{
			decimal xi = (decimal)x / fieldLength;
			decimal alpha = a / fieldLength;
			decimal beta = 1 - alpha;
			if (xi <= alpha)
			{
				return beta * _F;
			}
			return -alpha * _F;
		}

		public override decimal w(decimal fieldLength, double x)
		{
			decimal xi = (decimal)x / fieldLength;
			decimal xiPrime = 1 - xi;
			decimal alpha = a / fieldLength;
			decimal beta = 1 - alpha;
			if (xi <= alpha)
			{
				return (1 - beta * beta - xi * xi) * beta * xi * _F * (decimal)Math.Pow((double)fieldLength, 3.0) / 6;
			}
			return (1 - alpha * alpha - xiPrime * xiPrime) * alpha * xiPrime * _F * (decimal)Math.Pow((double)fieldLength, 3.0) / 6;
		}
	}
}
