/*
 * Describes a constant load p over the whole span. Cal stores values equal to the standard
 * fixed-end results, and the point methods give the simple-span moment, shear and deflection
 * shape.
 */
using System;

namespace SellaVia.ContinuousBeam
{
    public class UniformlyDistributedLoad : ConBeamLoad
    {
        private decimal _p;

        public decimal p
        {
            get { return _p; }
        }

        protected UniformlyDistributedLoad()
        {
        }

        public UniformlyDistributedLoad(int Field, decimal p)
            : this()
        {
            _Field = Field;
            this._p = p;
        }

        public override void Cal(decimal L)
        {
            // Example: p 10 and L 6 give −30 for both _M0 entries and 30 and −30 for _Q0.
            _M0[0] = -_p * (decimal)Math.Pow((double)L, 2) / 12;
            _M0[1] = _M0[0];
            _Q0[0] = _p * L / 2;
            _Q0[1] = -_Q0[0];
        }

        public override decimal Mx(decimal fieldLength, double x)
        {
            decimal r_x = (decimal)x / fieldLength;
            decimal r_xf = 1 - r_x;
            return r_x * r_xf / 2 * _p * fieldLength * fieldLength;
        }

        public override decimal Vx(decimal fieldLength, double x)
        {
            decimal r_x = (decimal)x / fieldLength;
            decimal r_xf = 1 - r_x;
            return (r_xf - r_x) / 2 * _p * fieldLength;
        }

        public override decimal w(decimal fieldLength, double x)
        {
            decimal r_x = (decimal)x / fieldLength;
            decimal r_xf = 1 - r_x;
            // At mid-span this equals 5pL⁴/384, with no stiffness dividing it.
            return (1 + r_x * r_xf) / 24 * r_x * r_xf * _p
                * (decimal)Math.Pow((double)fieldLength, 4);
        }
    }
}
