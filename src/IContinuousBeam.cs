/*
 * Declares the contract for a continuous beam: end fixation flags, span lengths read and written
 * by index, loads, result arrays, and evaluations within one span at a position x. As an interface
 * it holds no state and enforces no order of calls.
 */
using System.Collections.Generic;
namespace SellaVia.ContinuousBeam
{
    public interface IContinuousBeam
    {
        bool FixationLeft { get; set; }
        bool FixationRight { get; set; }
        int N { get; }
        decimal G { get; set; }
        decimal EModul { get; set; }
        decimal Iy { get; set; }
        List<ConBeamLoad> Loads { get; }
        decimal[] Vz { get; }
        decimal[] M { get; }
        void SetL(int index, decimal L);
        decimal GetL(int index);
        decimal SumVz { get; }
        void Init(int n);
        void Calculation();
        void AddLoad(ConBeamLoad Load);
        void CheckInputValues(); 
        decimal FieldM(int index, double x);
        /// <summary>
        /// Returns a value and also passes back a position through the out parameter x.
        /// </summary>
        decimal exM(int index, out double x);
        decimal FieldV(int index, double x);
        decimal Field_w(int index, double x);
        decimal exW(int index, out double x);
        decimal GetAbsMax_w(out int fieldIndex, out double x);
    }
}
