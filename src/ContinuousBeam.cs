/*
 * Models a continuous beam of N fields on N+1 supports by building a plane frame in
 * PlaneBeamStructure and reading the results back. Calculation validates the input, places the
 * nodes along the x axis, solves the frame, and copies support reactions and support moments into
 * Vz and M. Loads reach the frame only through SetLoads, which Init hooks to the frame's AddLoads
 * event. Values between supports come from InternalForcesContinuoseBeam, which reads M, G, Loads
 * and the lengths back through IContinuousBeam.
 */
using System;
using System.Collections.Generic;

namespace SellaVia.ContinuousBeam
{
	public class ContinuousBeam : IContinuousBeam
	{
		private bool fixationLeft;

		private bool fixationRight;


		private int _N;

		private decimal _G;

		/// <summary>
		/// One reaction per node (N+1 entries), with the sign of the frame's Vz value flipped.
		/// </summary>
		private decimal[] _Vz;

		/// <summary>
		/// One support moment per node (N+1 entries); the field evaluators interpolate between
		/// entries index and index+1.
		/// </summary>
		private decimal[] _M;

		/// <summary>
		/// Init leaves every length zero, so SetL is needed for each field before Calculation, or
		/// the check throws.
		/// </summary>
		private decimal[] _L;

		private List<ConBeamLoad> _LoadList = new List<ConBeamLoad>();

		/// <summary>
		/// With the default EI of 1, deflections come out as EI·w; Init keeps EModul and Iy.
		/// </summary>
		private decimal _EModul = 1;

		private decimal _Iy = 1;

		private PlaneBeamStructure pbs;

		private InternalForcesContinuoseBeam InternalForces;

        public bool FixationLeft
		{
			get
			{
				return fixationLeft;
			}
			set
			{
				fixationLeft = value;
			}
		}

		public bool FixationRight
		{
			get
			{
				return fixationRight;
			}
			set
			{
				fixationRight = value;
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
				return _M;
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

		protected ContinuousBeam()
		{
			InternalForces = new InternalForcesContinuoseBeam(this);
		}

		public ContinuousBeam(int n)
			: this()
		{
			Init(n);
		}

		/// <summary>
		/// Replaces the frame, re-hooks SetLoads, and clears lengths, loads, fixations and G, so
		/// one object can be reused for another field count.
		/// </summary>
		public void Init(int n)
		{
			pbs = new PlaneBeamStructure();
			pbs.AddLoads += SetLoads;
			_N = n;
			_L = new decimal[_N];
			_LoadList.Clear();
			fixationLeft = false;
			fixationRight = false;
			_G = 0;
			_Vz = new decimal[_N + 1];
			_M = new decimal[_N + 1];
		}



		/// <summary>
		/// Nodes lie on y = 0 at running sums of the lengths: lengths 4 and 6 give x = 0, 4, 10.
		/// Beam j joins nodes j and j+1.
		/// </summary>
		private void SystemToAssemble()
		{
			pbs.N = _N + 1;
			decimal position = 0;
			for (int i = 0; i < _N; i++)
			{
				pbs.X[i] = position;
				pbs.Y[i] = 0;
				position += _L[i];
			}
			pbs.X[_N] = position;
			pbs.Y[_N] = 0;
			pbs.NS = _N;
			for (int j = 0; j < _N; j++)
			{
				pbs.SetBeamNumbers(j, j, j + 1);
			}
			// The left node takes a different second argument from every other node, and a fixed
			// end differs from a hinged one only in the last argument.
			if (fixationLeft)
			{
				pbs.SetSupport(0, 0, 0, 0);
			}
			else
			{
				pbs.SetSupport(0, 0, 0, 1);
			}
			for (int k = 1; k < pbs.N - 1; k++)
			{
				pbs.SetSupport(k, 1, 0, 1);
			}
			if (fixationRight)
			{
				pbs.SetSupport(pbs.N - 1, 1, 0, 0);
			}
			else
			{
				pbs.SetSupport(pbs.N - 1, 1, 0, 1);
			}
		}

		public void AddLoad(ConBeamLoad Load)
		{
			_LoadList.Add(Load);
		}

		/// <summary>
		/// Only upper bounds are checked. The position a may pass the field length by 1e-4, so with
		/// L = 5 a = 5.00005 passes and a = 5.0002 throws. Uniform and type-1 trapezoidal loads get
		/// only the field-index check.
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

		/// <summary>
		/// The frame must be assembled before it is solved, and the reactions exist only after
		/// pbs.Calculation.
		/// </summary>
		public void Calculation()
		{
			CheckInputValues();
			SystemToAssemble();
			pbs.Calculation();
			SetSupportReactions();
		}

		/// <summary>
		/// Runs whenever pbs raises AddLoads. G goes onto every field as a uniform load; each
		/// listed load is then forwarded by its type, and other ConBeamLoad types are passed over.
		/// </summary>
		private void SetLoads()
		{
			if (_G != 0)
			{
				for (int i = 0; i < _N; i++)
				{
					pbs.AddUniformlyDistributedLoad(i, _G);
				}
			}
			for (int j = 0; j < _LoadList.Count; j++)
			{
				if (_LoadList[j] is PointLoad pointLoad)
				{
					pbs.AddPointLoad(pointLoad.Field, pointLoad.F, pointLoad.a);
				}
				else if (_LoadList[j] is UniformlyDistributedLoad uniformlyDistributedLoad)
				{
					pbs.AddUniformlyDistributedLoad(uniformlyDistributedLoad.Field, uniformlyDistributedLoad.p);
				}
				else if (_LoadList[j] is MomentLoad momentLoad)
				{
					pbs.AddMomentLoad(momentLoad.Field, momentLoad.M, momentLoad.a);
				}
				else if (_LoadList[j] is TrapezoidalLoad1 trapezoidalLoad)
				{
					pbs.AddBeamTrapezoidalLoad1(trapezoidalLoad.Field, trapezoidalLoad.pli, trapezoidalLoad.pre);
				}
				else if (_LoadList[j] is TrapezoidalLoad2 trapezoidalLoad2)
				{
					pbs.AddBeamTrapezoidalLoad2(trapezoidalLoad2.Field, trapezoidalLoad2.p, trapezoidalLoad2.a);
				}
				else if (_LoadList[j] is PartTrapezoidalLoad partTrapezoidalLoad)
				{
					pbs.AddPartTrapezoidalLoad(partTrapezoidalLoad.Field, partTrapezoidalLoad.pli, partTrapezoidalLoad.pre, partTrapezoidalLoad.a, partTrapezoidalLoad.lp);
				}
			}
		}

		/// <summary>
		/// Node moments come from row 4 of the beam that starts at that node. The last node has no
		/// such beam and uses row 5 of the last beam.
		/// </summary>
		private void SetSupportReactions()
		{
			for (int i = 0; i < pbs.N; i++)
			{
				_Vz[i] = -pbs.Vz(i);
			}
			decimal[,] beamForces = pbs.BeamForces();
			for (int j = 0; j < pbs.N - 1; j++)
			{
				_M[j] = beamForces[4, j];
			}
			_M[pbs.N - 1] = beamForces[5, pbs.N - 2];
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
