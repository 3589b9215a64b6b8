/*
 * Describes a load that grows linearly from pli to pre over a stretch of length lp starting at
 * distance a from the left end of a span. Cal fills two entries each of the inherited _M0 and _Q0
 * arrays for a given span length. Mx, Vx and w give the simple-span moment, shear and deflection
 * shape at a point x. The point methods use only the stored fields, not what Cal wrote, so the
 * calls can come in any order.
 */
using System;

namespace SellaVia.ContinuousBeam
{
    public class PartTrapezoidalLoad : ConBeamLoad
    {
        private decimal _pli;
        private decimal _pre;
        private decimal _a;
        private decimal _lp;

        public decimal pli
        {
            get { return _pli; }
        }

        public decimal pre
        {
            get { return _pre; }
        }

        public decimal a
        {
            get { return _a; }
        }

        public decimal lp
        {
            get { return _lp; }
        }

        protected PartTrapezoidalLoad()
        {
        }

        /// <summary>
        /// The argument l becomes lp, the loaded length; each method receives the span length
        /// separately.
        /// </summary>
        public PartTrapezoidalLoad(int Field, decimal pli, decimal pre, decimal a, decimal l)
            : this()
        {
            _Field = Field;
            _pli = pli;
            _pre = pre;
            _a = a;
            _lp = l;
        }

        public override void Cal(decimal L)
        {
            // lp must be nonzero, since it divides in the next lines.
            decimal a = _a;
            decimal l_p = _lp;
            decimal d = a + l_p;
            // Cal splits the load into three parts: a ramp from zero at the left support up to p2
            // at d, minus that ramp's part up to a (height p there), plus a uniform block p1 over
            // the stretch, where p1 is the ramp's intercept at x = 0. Example: pli 2, pre 5, a 2,
            // lp 3 give p 2, p1 0, p2 5, so the ramp reads 2 at a and 5 at d.
            decimal p = a / l_p * (_pre - _pli);
            decimal p1 = _pli - p;
            decimal p2 = _pre - p1;
            // r_a places the uniform block's centre, a + lp/2, as a fraction of L.
            decimal r_a = (_a + _lp / 2) / L;
            decimal r_af = 1 - r_a;

            _M0[0] = -p2 * d * d / 3 * (1 - 1.5m*d/L + 0.6m*d*d/L/L);
            _M0[0] += p*a*a/3 * (1 - 1.5m * a / L + 0.6m * a * a / L / L);
            _M0[0] += -p1 * l_p
                * (L * r_a * r_af * r_af
                    + (decimal)Math.Pow((double)l_p, 2) / 12 * (1 - 3 * r_af) / L);

            _M0[1] = -p2 * d * d * d / 4 / L * (1 - 0.8m * d / L);
            _M0[1] += p * a * a * a / 4 / L * (1 - 0.8m * a / L);
            _M0[1] += -p1 * l_p
                * (L * r_a * r_a * r_af
                    + (decimal)Math.Pow((double)l_p, 2) / 12 * (1 - 3 * r_a) / L);

            // With the values above and L 6 the entries come to 4 and −6.5; their magnitudes sum
            // to the total load 10.5, and Vx returns the same 4 for x ≤ a.
            _Q0[0] = p2 * d / 6 * (3 - 2 * d / L)
                    - p * a / 6 * (3 - 2 * a / L)
                    + p1 * l_p * r_af;

            _Q0[1] = -p2 * d * d / 3 / L + p*a*a / 3 / L - p1 * l_p * r_a;
        }

        public override decimal Mx(decimal fieldLength, double x)
        {
            decimal r_x = (decimal)x / fieldLength;
            decimal r_xf = 1 - r_x;
            decimal r_a = a / fieldLength;
            decimal r_af = 1 - r_a;
            decimal r_lp = _lp / fieldLength;
            // The point methods split the load differently: a uniform block pli·lp (M1) centred at
            // r_d and a triangle (pre − pli)·lp/2 (M2) whose resultant sits two thirds along the
            // stretch at r_d1.
            decimal r_d = r_a + r_lp / 2;
            decimal r_d1 = r_a + r_lp / 1.5m;
            decimal r_df = 1 - r_d;
            decimal r_d1f = 1 - r_d1;
            decimal M1 = _pli * _lp;
            decimal M2 = (_pre - _pli) * _lp / 2;

            // Left of the load the moment is the left reaction times x, and right of it the right
            // reaction times (L − x). Inside, the passed share of each block is taken off, with
            // powers computed in double.
            if ((decimal)x <= a)
                return r_d1f * r_x * M2 * fieldLength + r_df * r_x * M1 * fieldLength;
            else if ((decimal)x <= _a + _lp)
                return (r_d1f * r_x - (decimal)Math.Pow((double)(r_x - r_a), 3) / (3 * r_lp * r_lp)) * M2 * fieldLength
                        + (r_df * r_x - (decimal)Math.Pow((double)(r_x - r_a), 2) / (2 * r_lp)) * M1 * fieldLength;
            else
                return r_d1 * r_xf * M2 * fieldLength + r_d * r_xf * M1 * fieldLength; 
        }

        public override decimal Vx(decimal fieldLength, double x)
        {
            decimal r_x = (decimal)x / fieldLength;
            decimal r_a = a / fieldLength;
            decimal r_lp = _lp / fieldLength;
            decimal r_d = r_a + r_lp / 2;
            decimal r_d1 = r_a + r_lp / 1.5m;
            decimal M1 = _pli * _lp;
            decimal M2 = (_pre - _pli) * _lp / 2;

            // Shear is the left reaction before the load and minus the right reaction after it;
            // inside, it drops by (ξ/lp)² of M2 and ξ/lp of M1, where ξ = x − a.
            if ((decimal)x <= a)
                return (1 - r_d1) * M2 + (1 - r_d) * M1;
            else if ((decimal)x <= _a + _lp)
                return (1 - r_d1 - (r_x - r_a) * (r_x - r_a) / (r_lp * r_lp)) * M2
                        + (1 - r_d - (r_x - r_a) / r_lp) * M1;
            else
                return -r_d1 * M2 - r_d * M1;
        }

        /// <summary>
        /// The result scales with fieldLength⁴ and is divided by no stiffness; the inner branch
        /// adds fifth- and fourth-power terms in (x − a) to the left-branch expression.
        /// </summary>
        public override decimal w(decimal fieldLength, double x)
        {
            decimal r_x = (decimal)x / fieldLength;
            decimal r_xf = 1 - r_x;
            decimal r_a = a / fieldLength;
            decimal r_af = 1 - r_a;
            decimal r_lp = _lp / fieldLength;
            decimal r_d = r_a + r_lp / 2;
            decimal r_d1 = r_a + r_lp / 1.5m;
            decimal df = 1 - r_d;
            decimal d1f = 1 - r_d1;
            decimal M1 = _pli * _lp;
            decimal M2 = (_pre - _pli) * _lp / 2;

            if ((decimal)x <= a)
                return ((1 - d1f * d1f - r_x * r_x) * d1f - (d1f / 6 + r_lp / 135) * r_lp * r_lp) * r_x * M2 * (decimal)Math.Pow((double)fieldLength, 3) / 6
                        + (1 - df * df - r_lp * r_lp / 4 - r_x * r_x) * df * r_x * M1 * (decimal)Math.Pow((double)fieldLength, 3) / 6;
            else if ((decimal)x <= _a + _lp)
                return ((1 - d1f * d1f - r_x * r_x) * d1f - (d1f / 6 + r_lp / 135) * r_lp * r_lp)
                            * r_x * M2 * (decimal)Math.Pow((double)fieldLength, 3) / 6
                            + (1 - df * df - r_lp * r_lp / 4 - r_x * r_x) * df * r_x * M1 * (decimal)Math.Pow((double)fieldLength, 3) / 6
                            + (decimal)Math.Pow((double)(r_x - r_a), 5) * M2 * (decimal)Math.Pow((double)fieldLength, 3) / r_lp / r_lp / 60
                            + (decimal)Math.Pow((double)(r_x - r_a), 4) * M1 * (decimal)Math.Pow((double)fieldLength, 3) / r_lp / 24;
            else
                return ((1 - r_d1 * r_d1 - r_xf * r_xf) * r_d1 - (r_d1 / 6 - r_lp / 135) * r_lp * r_lp) * r_xf * M2 * (decimal)Math.Pow((double)fieldLength, 3) / 6
                            + (1 - r_d * r_d - r_lp * r_lp / 4 - r_xf * r_xf) * r_d * r_xf * M1 * (decimal)Math.Pow((double)fieldLength, 3) / 6;
        }
    }
}
