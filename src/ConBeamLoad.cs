using System;

namespace SellaVia.ContinuousBeam
{
	/// <summary>
	/// Base for loads in one span; Cal(L) fills the fixed-end moments M0 and shears Q0 for both
	/// ends (index 0 left, 1 right) and must be called before reading them.
	/// </summary>
	public abstract class ConBeamLoad : IConBeamLoad
	{
		protected decimal[] _M0 = new decimal[2];

		protected decimal[] _Q0 = new decimal[2];

		protected int _Field = 0;

		protected decimal Zeta = 0;

		protected decimal Zeta2 = 0;

		protected ConBeamLoad()
		{
		}

		public abstract void Cal(decimal L);

		/// <summary>
		/// Index must be 0 or 1.
		/// </summary>
		public decimal M0(int index)
		{
			return _M0[index];
		}

		public decimal Q0(int index)
		{
			return _Q0[index];
		}

		public int Field
		{
			get
			{
				return _Field;
			}
		}

		/// <summary>
		/// Span-internal moment, shear and deflection are optional; types that do not override them
		/// throw when passed to the field evaluators.
		/// </summary>
		public virtual decimal Mx(decimal fieldLength, double x)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public virtual decimal Vx(decimal fieldLength, double x)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public virtual decimal w(decimal fieldLength, double x)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
