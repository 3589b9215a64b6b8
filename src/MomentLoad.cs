/*
 * Represents a concentrated couple M at distance a from the start of its field. Cal supplies the
 * end values used by the transfer method, and Mx, Vx and w give its simple-span moment, shear and
 * deflection term before division by EI.
 */
using System;

namespace SellaVia.ContinuousBeam
{
	public class MomentLoad : ConBeamLoad
	{
		private decimal _M;

		private decimal _a;

		public decimal M
		{
			get
			{
				return _M;
			}
		}

		public decimal a
		{
			get
			{
				return _a;
			}
		}

		protected MomentLoad()
		{
		}

		public MomentLoad(int Field, decimal M, decimal a)
			: this()
		{
			_Field = Field;
			_M = M;
			_a = a;
		}

		public override void Cal(decimal L)
		{
			decimal alpha = _a / L;
			decimal beta = 1 - alpha;
			_M0[0] = _M * beta * (3 * alpha - 1);
			_M0[1] = -_M * alpha * (3 * beta - 1);
			_Q0[0] = -_M / L;
			_Q0[1] = _Q0[0];
		}

		public override decimal Mx(decimal fieldLength, double x)
		{
			decimal xi = (decimal)x / fieldLength;
			decimal xiPrime = 1 - xi;
			decimal alpha = a / fieldLength;
			// The moment line jumps by M at a. With M = 10, L = 4 and a = 1 it is −2.5 just left
			// of a and 7.5 just right of it; x = a itself takes the left value.
			if (xi <= alpha)
			{
				return -xi * _M;
			}
			return xiPrime * _M;
		}

		public override decimal Vx(decimal fieldLength, double x)
		{
			// The couple shifts the moment line at a but leaves its slope the same on both sides.
			return -_M / fieldLength;
		}

		public override decimal w(decimal fieldLength, double x)
		{
			decimal xi = (decimal)x / fieldLength;
			decimal xiPrime = 1 - xi;
			decimal alpha = a / fieldLength;
			decimal beta = 1 - alpha;
			if (xi <= alpha)
			{
				return (-(1 - 3 * beta * beta - xi * xi) * xi * _M * (decimal)Math.Pow((double)fieldLength, 2.0) / 6);
			}
			return (1 - 3 * alpha * alpha - xiPrime * xiPrime) * xiPrime * _M * (decimal)Math.Pow((double)fieldLength, 2.0) / 6;
		}
	}
}
