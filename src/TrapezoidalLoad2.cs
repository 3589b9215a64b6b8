/*
 * Describes, by its formulas, a triangular load that is zero at both supports and peaks at p at
 * distance a from the left end. Cal's two shear entries together carry pL/2. Each point method
 * uses one formula up to x = a and the mirrored formula, written with r_xf and r_af, beyond it.
 */
using System;

namespace SellaVia.ContinuousBeam
{
    public class TrapezoidalLoad2 : ConBeamLoad
    {
        private decimal _p;
        private decimal _a;

        public decimal p
        {
            get { return _p; }
        }

        public decimal a
        {
            get { return _a; }
        }

        protected TrapezoidalLoad2()
        {
        }

        public TrapezoidalLoad2(int Field, decimal p, decimal a)
            : this()
        {
            _Field = Field;
            this._p = p;
            this._a = a;
        }

        public override void Cal(decimal L)
        {
            // Example: p 6, L 4, a 1 give r_a 0.25 and _Q0 entries 7 and −5, summing to the load
            // 12; the two _M0 entries use the same expression with r_a and r_af swapped.
            decimal r_a = _a / L;
            decimal r_af=1-r_a;
            _Q0[0] = (1 + r_af) * _p * L / 6;
            _Q0[1] = -(1 + r_a) * _p * L / 6;

            _M0[0] = -(1 + r_af + r_af * r_af - 1.5m * r_af * r_af * r_af)
                    * _p * L * L / 30;
            _M0[1] = -(1 + r_a + r_a * r_a - 1.5m * r_a * r_a * r_a)
                    * _p * L * L / 30;
        }

        public override decimal Mx(decimal fieldLength, double x)
        {
            decimal r_x = (decimal)x / fieldLength;
            decimal r_xf = 1 - r_x;
            decimal r_a = a / fieldLength;
            decimal r_af=1-r_a;

            // The first branch divides by r_a and the second by r_af, so the branch taken needs a
            // above zero or below fieldLength respectively.
            if ((decimal)x <= a)
                return (1+r_af-r_x*r_x/r_a) * r_x / 6 * _p * (decimal)Math.Pow((double)fieldLength, 2);
            else
                return (1+r_a-r_xf*r_xf/r_af) * r_xf / 6 * _p * (decimal)Math.Pow((double)fieldLength, 2);
        }

        public override decimal Vx(decimal fieldLength, double x)
        {
            decimal r_x = (decimal)x / fieldLength;
            decimal r_xf = 1 - r_x;
            decimal r_a = a / fieldLength;
            decimal r_af = 1 - r_a;

            // The two branches meet at x = a: with the example above, each gives 4.
            if ((decimal)x <= a)
                return (1 + r_af - 3 * r_x * r_x / r_a) / 6 * _p * fieldLength;
            else
                return -(1 + r_a - 3 * r_xf * r_xf / r_af) / 6 * _p * fieldLength;
        }

        public override decimal w(decimal fieldLength, double x)
        {
            decimal r_x = (decimal)x / fieldLength;
            decimal r_xf = 1 - r_x;
            decimal r_a = a / fieldLength;
            decimal r_af = 1 - r_a;

            // Each branch vanishes at its own support end, and the result carries fieldLength⁴
            // with no stiffness term.
            if ((decimal)x <= a)
                return ((1 + r_af) * (7 - 3 * r_af * r_af - 10 * r_x * r_x)
                    + 3 / r_a * (decimal)Math.Pow((double)r_x, 4))
                    * r_x * _p * (decimal)Math.Pow((double)fieldLength, 4) / 360;
            else
                return ((1 + r_a) * (7 - 3 * r_a * r_a - 10 * r_xf * r_xf)
                    + 3 / r_af * (decimal)Math.Pow((double)r_xf, 4))
                    * r_xf * _p * (decimal)Math.Pow((double)fieldLength, 4) / 360;
        }
    }
}
