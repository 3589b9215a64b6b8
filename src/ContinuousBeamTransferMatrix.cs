/*
 * Solves the same continuous beam as ContinuousBeam with a transfer method that needs no external
 * solver. Calculation checks the input, then InternalForcesBearing carries a moment and a
 * rotation-like value field by field from the left support to the right, adding each load's Cal
 * end values. CalVz then turns the field-end shears into support reactions. Support moments end up
 * in _M3, exposed as M, and the field evaluators read them through IContinuousBeam.
 */
using System;
using System.Collections.Generic;

namespace SellaVia.ContinuousBeam
{
    [Obsolete("Dieser Durchlaufträger solle nur zu Testzwecken verwendung finden. Ab 30 Feldern kann es zu numerischer Instabilität kommen.")]
	public class ContinuousBeamTransferMatrix : IContinuousBeam
	{
		private int _N;

        private bool _FixationLeft = false;
		private bool _FixationRight = false;

		private decimal[] _L;

		/// <summary>
		/// Init sets every factor to 1, and each pass sets _SK[i] = 2/L[i]·S[i].
		/// </summary>
		private decimal[] _S;

		private decimal[] _SK;

		private decimal _G = 0;

		private decimal _TA = 0;

		/// <summary>
		/// _M1/_P1 carry the unloaded chain, _M2/_P2 the loaded trial chain, and _M3/_P3 the final
		/// chain, each at the N+1 supports.
		/// </summary>
		private decimal[] _M1;

		private decimal[] _M2;

		private decimal[] _M3;

		private decimal[] _P1;

		private decimal[] _P2;

		private decimal[] _P3;

		/// <summary>
		/// _Q1[i] is the shear just left of support i and _Q2[i] the shear just right of it. _Q1[0]
		/// and _Q2[N] are never written and stay zero.
		/// </summary>
		private decimal[] _Q1;

		private decimal[] _Q2;

		private decimal[] _Vz;

		private readonly List<ConBeamLoad> _LoadList = new List<ConBeamLoad>();

		private decimal _EModul = 1;

		private decimal _Iy = 1;

		private InternalForcesContinuoseBeam InternalForces;

        public bool FixationLeft
		{
			get
			{
                return _FixationLeft;
			}
			set
			{
                _FixationLeft = value;
			}
		}

		public bool FixationRight
		{
			get
			{
                return _FixationRight;
            }
			set
			{
                _FixationRight = value;
			}
		}

		public int N
		{
			get
			{
				return _N;
			}
		}

		public decimal G
		{
			get
			{
                return _G;
			}
			set
			{
                _G = value;
			}
		}

		public List<ConBeamLoad> Loads
		{
			get
			{
				return _LoadList;
			}
		}

		public decimal[] Vz
		{
			get
			{
				return _Vz;
			}
		}

		public decimal[] M
		{
			get
			{
				return _M3;
			}
		}

		public void SetL(int index, decimal L)
		{
            _L[index] = L;
		}

		public decimal GetL(int index)
		{
			return _L[index];
		}

		public decimal SumVz
		{
			get
			{
				decimal result = 0;
				for (int i = 0; i <= _Vz.GetUpperBound(0); i++)
				{
					result += _Vz[i];
				}
				return result;
			}
		}

		protected ContinuousBeamTransferMatrix()
		{
			InternalForces = new InternalForcesContinuoseBeam(this);
		}

		public ContinuousBeamTransferMatrix(int n)
			: this()
		{
			Init(n);
		}

		public void Init(int n)
		{
			_N = n;
			int count = _N + 1;
			_L = new decimal[_N];
			_S = new decimal[_N];
			for (int i = 0; i < _N; i++)
			{
				_S[i] = 1;
			}
			_SK = new decimal[_N];
			_M1 = new decimal[count];
			_M2 = new decimal[count];
			_M3 = new decimal[count];
			_P1 = new decimal[count];
			_P2 = new decimal[count];
			_P3 = new decimal[count];
			_Q1 = new decimal[count];
			_Q2 = new decimal[count];
			_Vz = new decimal[count];
			_LoadList.Clear();
			_G = 0;
			_TA = 0;
			_FixationLeft = _FixationRight = false;
		}

		/// <summary>
		/// Pass 0 runs the unloaded chain (M1, P1) and the loaded chain (M2, P2) from the same
		/// start value 1; only the loaded chain carries load terms. Because the recurrence is
		/// linear, the start value that meets the right-end condition is 1 − M2[N]/M1[N] for a
		/// hinged end (zero end moment) or 1 − P2[N]/P1[N] for a fixed end. Pass 1 reruns the
		/// loaded chain from that value into M3 and P3.
		/// </summary>
		private void InternalForcesBearing()
		{
			decimal scale = 1;
			for (int pass = 0; pass < 2; pass++)
			{
				// A hinged left end has zero moment and puts the unknown start value in P; a fixed
				// left end has zero P and puts the unknown in M.
				if (!_FixationLeft)
				{
					_M1[0] = 0;
					_M2[0] = 0;
					_M3[0] = 0;
					_P1[0] = scale;
					_P2[0] = scale;
					_P3[0] = scale;
				}
				else
				{
					_M1[0] = scale;
					_M2[0] = scale;
					_M3[0] = scale;
					_P1[0] = 0;
					_P2[0] = 0;
					_P3[0] = 0;
				}
				for (int i = 0; i < _N; i++)
				{
					decimal loadMoment = 0;
					decimal loadRotation = 0;
					decimal shearLeft = 0;
					decimal shearRight = 0;
					_SK[i] = 2 / _L[i] * _S[i];
					decimal lengthSquared12 = _L[i] * _L[i] / 12;
					for (int j = 0; j < _LoadList.Count; j++)
					{
						if (i == _LoadList[j].Field)
						{
							_LoadList[j].Cal(_L[i]);
							// Cal runs with this field's length on every pass and overwrites the
							// load's end values.
							loadMoment += 2 * _LoadList[j].M0(0) + _LoadList[j].M0(1);
							loadRotation -= _LoadList[j].M0(0) / _SK[i];
							shearLeft += _LoadList[j].Q0(0);
							shearRight += _LoadList[j].Q0(1);
						}
					}
					loadMoment -= 3 * _G * lengthSquared12 + 3 * _TA;
					loadRotation += _G * lengthSquared12 / _SK[i] + _TA / _SK[i];
					shearLeft += _G * _L[i] / 2;
					shearRight -= _G * _L[i] / 2;
					if (pass == 0)
					{
						_M1[i + 1] = -2 * _M1[i] + 3 * _SK[i] * _P1[i];
						_P1[i + 1] = _M1[i] / _SK[i] - 2 * _P1[i];
						_M2[i + 1] = loadMoment - 2 * _M2[i] + 3 * _SK[i] * _P2[i];
						_P2[i + 1] = loadRotation + _M2[i] / _SK[i] - 2 * _P2[i];
					}
					else
					{
						_M3[i + 1] = loadMoment - 2 * _M3[i] + 3 * _SK[i] * _P3[i];
						_P3[i + 1] = loadRotation + _M3[i] / _SK[i] - 2 * _P3[i];
						decimal shearFromMoments = (_M3[i + 1] - _M3[i]) / _L[i];
						_Q2[i] = shearLeft + shearFromMoments;
						_Q1[i + 1] = shearRight + shearFromMoments;
					}
				}
				// Example with one hinged field, L = 2 and G = 3: loadMoment = −3 and loadRotation
				// = 1. Pass 0 gives M1[1] = 3 and M2[1] = 0, so scale = 1. Pass 1 then yields M3 =
				// {0, 0}, Q2[0] = 3 and Q1[1] = −3.
				if (pass == 0)
				{
					if (!_FixationRight)
					{
						scale = -_M2[_N] / _M1[_N];
					}
					else
					{
						scale = -_P2[_N] / _P1[_N];
					}
					// Adds back the 1 that the loaded chain already started from.
					scale += 1;
				}
			}
			// A hinged right end should finish with zero moment, so a residual above 1% of the
			// largest support moment throws. A single field and a fixed right end are not checked.
			if (!_FixationRight && _N > 1)
			{
				decimal maxMoment = Math.Abs(_M3[0]);
				for (int k = 1; k <= _N; k++)
				{
					maxMoment = Math.Max(maxMoment, Math.Abs(_M3[k]));
				}
				if (maxMoment != 0)
				{
					decimal ratio = Math.Abs(_M3[_N]) / maxMoment;
					if (ratio * 100 > 1)
					{
						throw new Exception("Durchlaufträger nummerisch instabil!");
					}
				}
			}
		}

		/// <summary>
		/// Reaction = shear right of the support minus shear left of it. In the one-field example
		/// Vz = {3, 3}, which sums to G·L = 6.
		/// </summary>
		private void CalVz()
		{
			for (int i = 0; i <= _N; i++)
			{
				_Vz[i] = -_Q1[i] + _Q2[i];
			}
		}

		public void Calculation()
		{
			CheckInputValues();
			InternalForcesBearing();
			CalVz();
		}

		public void AddLoad(ConBeamLoad Load)
		{
			_LoadList.Add(Load);
		}

		/// <summary>
		/// Same bounds checks and tolerance as ContinuousBeam.CheckInputValues.
		/// </summary>
		public void CheckInputValues()
		{
			decimal tolerance = 1e-4m;
			for (int i = 0; i < _N; i++)
			{
				if (_L[i] == 0)
				{
					throw new Exception($"Feld mit dem Index {i} hat die Länge NULL!");
				}
			}
			for (int j = 0; j < _LoadList.Count; j++)
			{
				ConBeamLoad conBeamLoad = _LoadList[j];
				if (conBeamLoad.Field >= _N)
				{
					throw new Exception("Last mit dem Index " + j + " liegt außerhalb des Durchlaufträges (Feldangabe zu groß)!");
				}
				if (_LoadList[j] is PointLoad pointLoad)
				{
					if (pointLoad.a - _L[pointLoad.Field] > tolerance)
					{
						throw new Exception("Einzellast mit dem Index " + j + " liegt außerhalb des Trägerabschnitts!");
					}
				}
				else if (_LoadList[j] is MomentLoad momentLoad)
				{
					if (momentLoad.a - _L[momentLoad.Field] > tolerance)
					{
						throw new Exception("Einzelmoment mit dem Index " + j + " liegt außerhalb des Trägerabschnitts!");
					}
				}
				else if (_LoadList[j] is TrapezoidalLoad2 trapezoidalLoad)
				{
					if (trapezoidalLoad.a - _L[trapezoidalLoad.Field] > tolerance)
					{
						throw new Exception("Trapezlast Typ 2 mit dem Index " + j + ": Angabe für a > als die Feldlänge!");
					}
				}
				else if (_LoadList[j] is PartTrapezoidalLoad partTrapezoidalLoad)
				{
					if (partTrapezoidalLoad.a + partTrapezoidalLoad.lp - _L[partTrapezoidalLoad.Field] > tolerance)
					{
						throw new Exception("Teiltrapezlast mit dem Index " + j + ": Last liegt ganz oder teilweiseaußerhalb des Feldes!");
					}
				}
			}
		}

		public decimal FieldM(int index, double x)
		{
			return InternalForces.M(index, x);
		}

		public decimal exM(int index, out double x)
		{
			return InternalForces.exM(index, out x);
		}

		public decimal FieldV(int index, double x)
		{
			return InternalForces.V(index, x);
		}

		public decimal Field_w(int index, double x)
		{
			return InternalForces.w(index, x);
		}

		public decimal exW(int index, out double x)
		{
			return InternalForces.exW(index, out x);
		}

		public decimal GetAbsMax_w(out int fieldIndex, out double x)
		{
			return InternalForces.GetAbsMax_w(out fieldIndex, out x);
		}

		public decimal EModul
		{
			get
			{
				return _EModul;
			}
			set
			{
				_EModul = value;
			}
		}

		public decimal Iy
		{
			get
			{
				return _Iy;
			}
			set
			{
				_Iy = value;
			}
		}
	}
}
