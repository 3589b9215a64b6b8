/*
 * Describes a load varying linearly across the whole span, from pli at the left end to pre at the
 * right. Cal fills the end values, and the point methods give the simple-span moment, shear and
 * deflection shape at x.
 */
using System;

namespace SellaVia.ContinuousBeam
{
    public class TrapezoidalLoad1 : ConBeamLoad
    {
        private decimal _pli;
        private decimal _pre;

        public decimal pli
        {
            get { return _pli; }
        }

        public decimal pre
        {
            get { return _pre; }
        }

        protected TrapezoidalLoad1()
        {
        }

        public TrapezoidalLoad1(int Field, decimal pli, decimal pre)
            : this()
        {
            _Field = Field;
            this._pli = pli;
            this._pre = pre;
        }

        public override void Cal(decimal L)
        {
            // The results are −L²(3pli + 2pre)/60 and −L²(2pli + 3pre)/60; with pli 0 and pre w
            // they reduce to the standard wL²/30 and wL²/20.
            decimal a = (decimal)Math.Pow((double)L, 2) / 12;
            _M0[0] = -a / 5 * (3 * _pli + 2 * _pre);
            _M0[1] = -a / 5 * (2 * _pli + 3 * _pre);
            // Example: pli 2, pre 8, L 3 give b 6 and entries 6 and −9, which equal Vx at x = 0
            // and x = L and together match the load 15.
            decimal b = (_pre - _pli) * L / 3;
            _Q0[0] = _pli * L / 2 + b / 2;
            _Q0[1] = -_pli * L / 2 - b;
        }

        public override decimal Mx(decimal fieldLength, double x)
        {
            decimal r_x = (decimal)x / fieldLength;
            decimal r_xf = 1 - r_x;
            return ((r_xf - (decimal)Math.Pow((double)r_xf, 3)) * _pli
             + (r_x - (decimal)Math.Pow((double)r_x, 3)) * _pre)
                * (decimal)Math.Pow((double)fieldLength, 2) / 6;
        }

        public override decimal Vx(decimal fieldLength, double x)
        {
            decimal r_x = (decimal)x / fieldLength;
            decimal r_xf = 1 - r_x;
            return ((3 * r_xf * r_xf - 1) * _pli + (1 - 3 * r_x * r_x) * _pre)
                * fieldLength / 6;
        }

        public override decimal w(decimal fieldLength, double x)
        {
            decimal r_x = (decimal)x / fieldLength;
            decimal r_xf = 1 - r_x;
            // Both terms vanish at x = 0 and x = L; no stiffness divides the result.
            return ((r_xf - (decimal)Math.Pow((double)r_xf, 3)) * (7 - 3 * r_xf * r_xf) * _pli
             + (r_x - (decimal)Math.Pow((double)r_x, 3)) * (7 - 3 * r_x * r_x) * _pre)
                * (decimal)Math.Pow((double)fieldLength, 4) / 360;
        }
    }
}
