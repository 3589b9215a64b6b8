/*
 * Solves a plane frame of N nodes and NS straight beams by the direct stiffness method, with three
 * displacements per node and six per beam. Callers set N, then NS, then the coordinates, beam end
 * nodes, supports, section values and the P table, and then call Calculation. Calculation numbers
 * the free degrees of freedom into _FS and builds the banded stiffness matrix _G and the load
 * vector _QL. It then runs the AddLoads delegate and solves _G·d = _QL in place. Last, it turns
 * the displacements into beam end forces (_M) and node reactions (_AR); _E and _VE are scratch
 * arrays that each beam overwrites.
 */
using System;
using System.Diagnostics;

namespace SellaVia.ContinuousBeam
{
	public class PlaneBeamStructure
	{
		/// <summary>
		/// Per node the directions are x, y and rotation. A beam's six entries are its start node
		/// (0–2) followed by its end node (3–5), so entry j*_FK+i is direction i at end j.
		/// </summary>
		private const int _FK = 3;
		private const int _NE = 2 * _FK;
		private const int _KE = _FK - 1;

		private int _N = 0;
		private int _NS = 0;
		private decimal _EModul = 210000;
		private int _NG = 0;
		private int _NZ = 0;
		/// <summary>
		/// _F counts degrees of freedom; DegreeOfFreedom starts it at 0 on each Calculation.
		/// </summary>
		private int _F = 0;
		private int _B = 0;
		private int _NR = 0;

		private decimal[] _X;
		private decimal[] _Y;
		/// <summary>
		/// Nodes listed by SetSupport in call order; _NR counts them.
		/// </summary>
		private int[] _IR;
		/// <summary>
		/// Per node and direction, a nonzero value means free and 0 means supported; initNS sets
		/// every value to 1.
		/// </summary>
		private int[,] _R;
		private decimal[,] _Q;
		private decimal[,] _ZW;
		private decimal[,] _E;
		private int[] _I;
		/// <summary>
		/// Reactions per direction and node, read by Vx, Vz and M.
		/// </summary>
		private decimal[,] _AR;
		/// <summary>
		/// Global degree-of-freedom number for each of a beam's six entries, counted from 1; 0
		/// marks a supported entry.
		/// </summary>
		private int[,] _FS;
		private decimal[,] _FG;
		/// <summary>
		/// Upper band of the symmetric stiffness matrix: _G[r, k] holds the entry at row r, column
		/// r+k. After EquationToYield it holds the pivots in column 0 and the multipliers
		/// elsewhere.
		/// </summary>
		private decimal[,] _G;
		/// <summary>
		/// Load vector indexed by degree-of-freedom number minus one; after the solve it holds the
		/// displacements.
		/// </summary>
		private decimal[] _QL;
		private decimal[,] _V;
		private decimal[] _VE;
		/// <summary>
		/// Fixed-end forces per beam in element-entry order, summed over every load on that beam.
		/// </summary>
		private decimal[,] _QP;
		private decimal[,] _QT;
		private decimal[,] _M;
		private int[,] _S;
		private decimal[] _a;
		private decimal[] _TY;
		private decimal[,] _P;
		private decimal[] _L;
		private decimal[] _TS;
		private decimal[] _TC;

		/// <summary>
		/// 4×NS table read by DistributedLoad; the NS setter allocates it.
		/// </summary>
		public decimal[,] P
		{
			get{return this._P;}
			set{this._P = value;}
		}

		public int N
		{
			get{return this._N;}
			set
			{
				this._N = value;
				// Reallocates every node array and resets _NR, so coordinates and supports set
				// earlier are lost. _E and _I are allocated here too, so N must be set before any
				// stiffness is built.
				this.init();
			}
		}

		public int NS
		{
			get
			{return this._NS;}
			set
			{
				this._NS = value;
				// initNS writes _R for all N nodes, so N must be set first. It also resets every
				// node to free, so supports must be set after this.
				this.initNS();}
		}

		public decimal[] X
		{
			get{return this._X;}
			set{this._X = value;}
		}

		public decimal[] Y
		{
			get
			{	return this._Y;
			}
			set
			{	this._Y = value;
			}
		}

		public int[,] S
		{
			get
			{	return this._S;
			}
			set
			{	this._S = value;
			}
		}

		public decimal[] TY
		{
			get
			{	return this._TY;
			}
			set
			{	this._TY = value;
			}
		}

		public decimal[] A
		{
			get
			{	return this._a;
			}
			set
			{	this._a = value;
			}
		}

		public decimal EModul
		{
			get{return this._EModul;}
			set{this._EModul = value;}
		}


		/// <summary>
		/// Valid after Calculation; nodeNumber counts from 0.
		/// </summary>
		public decimal Vx(int nodeNumber)
		{return this._AR[0, nodeNumber];}

		public decimal Vz(int nodeNumber)
		{return this._AR[1, nodeNumber];}

		public decimal M(int nodeNumber)
		{return this._AR[2, nodeNumber];}

		/// <summary>
		/// Returns the live array, so the caller sees it change on the next Calculation.
		/// </summary>
		public decimal[,] BeamForces()
		{return this._M;}


		private void init()
		{
			this._NR = 0;
			this._X = new decimal[this._N];
			this._Y = new decimal[this._N];
			this._IR = new int[this._N + 1];
			this._R = new int[_FK, this._N];
			this._Q = new decimal[_FK, this._N];
			this._ZW = new decimal[_FK, this._N];
			this._E = new decimal[_NE, _NE];
			this._I = new int[_NE];
			this._AR = new decimal[_FK, this._N];
		}

		private void initNS()
		{
			this._S = new int[2, this._NS];
			this._a = new decimal[this._NS];
			this._TY = new decimal[this._NS];
			this._P = new decimal[4, this._NS];
			this._QP = new decimal[_NE, this._NS];
			this._QT = new decimal[_NE, this._NS];
			this._FS = new int[_NE, NS];
			this._V = new decimal[_NE, this._NS];
			this._VE = new decimal[_NE];
			this._M = new decimal[_NE, this._NS];
			this._L = new decimal[this._NS];
			this._TS = new decimal[this._NS];
			this._TC = new decimal[this._NS];
			this._FG = new decimal[_NE, this._NS];

			for(int i=0; i<this._N; i++)
			{
				for(int j=0; j<_FK; j++)
				{
					// Each direction stays free until SetSupport changes it.
					this._R[j, i] = 1;
				}
			}

			for(int i=0; i<this._NS; i++)
			{
				this._a[i] = 1;
				this._TY[i] = 1;
			}
		}

		#region Methods ========================================================
		/// <summary>
		/// Setzen der Stabzahlen
		/// </summary>
		/// <param name="beamNumber">Stabnummer</param>
		/// <param name="startNode">Knoten am Stabanfang</param>
		/// <param name="endNode">Knoten am Stabende</param>
		public void SetBeamNumbers(int beamNumber, int startNode, int endNode)
		{
			// There is no range check: beamNumber must lie in 0..NS-1 and both nodes in 0..N-1.
			this._S[0, beamNumber] = startNode;
			this._S[1, beamNumber] = endNode;
		}

		/// <summary>
		/// Lagerbedingung eines Knotens
		/// </summary>
		public void SetSupport(int nodeNumber, int xSup,int ySup, int phiSup)
		{
			this._R[0,nodeNumber] = xSup;
			this._R[1,nodeNumber] = ySup;
			this._R[2,nodeNumber] = phiSup;

			// Each call appends the node, so a node set twice is listed twice, and more than N+1
			// calls overflow _IR.
			this._IR[this._NR] = nodeNumber;
			this._NR++;
		}

		private void DegreeOfFreedom()
		{
			// Free directions get the numbers 1, 2, 3, … in node order, so a beam's band width
			// grows with the gap between its two node numbers. Example: node 0 fixed and node 1
			// free in all three directions give beam 0→1 the entries {0,0,0,1,2,3}.
			_F = 0;

			//	Setzen der Freiheitsgrade auf 0.	

			for (int i = 0; i < this._NS; i++)
				for (int j = 0; j < _NE; j++)
					this._FS[j, i] = 0;

			//	Setzten der Freiheitsgrade an den Knoten.
	
			for (int Knoten = 0; Knoten < N; Knoten++)
				for (int i = 0; i < _FK; i++)
					if (_R[i, Knoten] != 0)
					{
						// In diesem Falle wird ein neuer Freiheitsgrad angelegt.
						_F++;

						//	Setzen der Stabfreiheitsgrad-Nummern.

						for (int j = 0; j < 2; j++)
						{
							// Every beam whose end j is this node gets the same number, which
							// joins the beams at the node.
							int	SFG = j * _FK + i;

							for (int SN = 0; SN < NS; SN++)
								if (S[j, SN] == Knoten)
									_FS[SFG, SN] = _F;
						}
			
						//	Behandlung starrer Feder.

						if (_NG != 0)
							for (int j = 0; j < 2; j++)
							{
								int	SFG = j * _FK + i;

								for (int SN = 0; SN < NS; SN++)
									if (S[j, SN] == Knoten)
										if (_FG[SFG, SN] ==1)
										{
											_F++;
											_FS[SFG, SN] = _F;
										}
							}

					}

			//	Setzen der Nummern der Freiheitsgrade an den
			//	gelenkig gelagerten Stabenden.
	
			if (_NZ != 0)
			{
				int FB = 0; 

				for (int Knoten = 0; Knoten < N; Knoten++)	// Knotenschleife
					for (int SN = 0; SN < this._NS; SN++)	// Stabschleife
						for (int j = 0; j < 2; j++)		// Schleife am Stabanfg-/endknoten
							if (this._S[j, SN] == Knoten)
							{
								int iF = FB;
								for (int i = 0; i < _FK; i++)
								{
									int SFG = j * _FK + i;
									if (_ZW[i, Knoten] != 0)
									{
										iF--;
										_FS[SFG, SN] = iF;
									}
								}
							}
			}
		}

		private void Bandwidth()
		{
			// The minimum width of 1 keeps _G allocatable when no beam has a free entry.
			this._B = 1;
		
			for (int SN = 0; SN < this._NS; SN++)
			{
				// s2 starts high so that the first free entry replaces it. A beam without free
				// entries yields a negative width and is ignored.
				int s1 = 1, s2 = 10000;
				for (int k = 0; k < _NE; k++)
				{
					int SFGS = this._FS[k, SN];
					if (SFGS >= 1)
					{
						if (SFGS > s1) s1 = SFGS;
						if (SFGS < s2) s2 = SFGS;
					}
				}

				// Example: the entries {0,0,0,1,2,3} give 3 − 1 + 1 = 3.
				int b = s1 - s2 + 1;
				if (b > _B) this._B = b;
			}
		}

		private void ElementStiffnessMatrix(int beamNumber)
		{
			//	Beschreibung s. Peterssen-Bd.2

			int	SN = beamNumber;

			//	DX = X - Wert am Ende des Stabes minus X-Wert am Anfang des Stabes
			//	DY = Y-Wert am Ende des Stabes minus Y-Wert am Anfang des Stabes

			decimal	DX = this._X[this._S[1, SN]] - this._X[this._S[0, SN]];
			decimal	DY = this._Y[this._S[1, SN]] - this._Y[this._S[0, SN]];


			// The length goes through double for the square root. End nodes that coincide give L =
			// 0 and a DivideByZeroException in the decimal divisions below.
			decimal	L = (decimal)Math.Sqrt((double)(DX * DX + DY * DY));

			// TS and TC are the sine and cosine of the beam angle, stored with L for the load and
			// force routines.
			decimal	TS = DY / L;
			decimal	TC = DX / L;

			this._L[SN] = L;
			this._TS[SN] = TS;
			this._TC[SN] = TC;

			decimal	TSC = TS * TS;
			decimal	TCC = TC * TC;
			decimal	T12 = TC * TS;
			decimal	LL = L * L;
			// F1 scales the axial terms with _a[SN]; F2 scales the bending terms with _TY[SN].
			decimal	F1 = this._EModul * this._a[SN] / L;
			decimal	F2 = this._EModul * this._TY[SN] / L;

			// With IB = 2 and IS = 1, the bending terms come out as 4·F2 and 2·F2 for the
			// rotations, 6·F2/L for coupling and 12·F2/L² for translation.
			int	IB = 2;
			int	IS = 1;
			int	IBS = IB + IS;
			int	ISB = IBS;

			// Erstellen der Elementsteifigkeitsmatrix.
	
			this._E[0, 0] = F1 * TCC + (4 * ISB) * F2 / LL * TSC;
			// Only the upper triangle (row ≤ column) is written, so readers take E[min, max] or
			// mirror the matrix first.
			this._E[0, 1] = -F1 * T12 + (4 * ISB) * F2 / LL * T12;
			this._E[0, 2] = (2 * IBS) * F2 / L * TS;
			this._E[0, 3] = -this._E[0, 0];
			this._E[0, 4] = -this._E[0, 1];
			this._E[0, 5] = this._E[0, 2];
			this._E[1, 1] = F1 * TSC + (4 * ISB) * F2 / LL * TCC;
			this._E[1, 2] = (2 * IBS) * F2 / L * TC;
			this._E[1, 3] = -this._E[0, 1];
			this._E[1, 4] = -this._E[1, 1];
			this._E[1, 5] = this._E[1, 2];
			this._E[2, 2] = 2 * IB * F2;
			this._E[2, 3] = -this._E[0, 2];
			this._E[2, 4] = -this._E[1, 2];
			this._E[2, 5] = 2 * IS * F2;
			this._E[3, 3] = this._E[0, 0];
			this._E[3, 4] = this._E[0, 1];
			this._E[3, 5] = -this._E[0, 2];
			this._E[4, 4] = this._E[1, 1];
			this._E[4, 5] = -this._E[1, 5];
			this._E[5, 5] = this._E[2, 2];

		}

		private void SystemStiffnessMatrix()
		{

			// Each beam rebuilds _E and scatters it into _G. _G must start at zero, which
			// Calculation ensures by allocating it fresh.
			for (int SN = 0; SN < this._NS; SN++)
			{
				
				this.ElementStiffnessMatrix(SN);
				
				for (int i = 0; i < _NE; i++)
					this._I[i] = this._FS[i, SN];

				for(int z=0;z<_NE;z++)
				{
					if (this._I[z] > 0)
					{
						for(int l = 0;l<_NE;l++)
						{
							// j is the column offset inside the band. Supported entries (0) and
							// columns left of the diagonal give j < 0 and are skipped. Example:
							// entries numbered 2 and 5 add into _G[1, 3].
							int j = this._I[l] - this._I[z];
							if(this._I[l]>=0 && j>=0)
								this._G[this._I[z]-1 ,j] = this._G[this._I[z]-1,j]+ this._E[Math.Min(z, l), Math.Max(z, l)];
						}
					}
				}
			}

		}

		private void LoadVector()
		{
			for (int SN = 0; SN < this._NS; SN++)
				for (int k = 0; k < 2; k++)
					for (int i = 0; i < _FK; i++)
					{
					
						// Copies _Q of the end node by assignment, so a node shared by several
						// beams contributes its value once.
						int j = k * _FK + i;
						if (_FS[j, SN] > 0)
							this._QL[ _FS[j, SN] - 1 ] = _Q[i, S[k, SN]];
					}
		}

		/// <summary>
		/// Rows 0–1 of P are start and end intensities scaled by the horizontal projection PX; rows
		/// 2–3 are scaled by the vertical projection PZ.
		/// </summary>
		private void DistributedLoad()
		{

			for (int SN = 0; SN < this._NS; SN++)
			{
				//	Falls auf diesem Stab
				//	eine Streckenlast wirkt.

				for (int i = 0; i < 4; i++)
					if (P[i, SN] != 0)
					{
						// Ermittlung der FEM's
						// s. Peterssen-Bd.2 

						decimal	PX = this._L[SN] * this._TC[SN];
						decimal	PZ = this._L[SN] * this._TS[SN];
						// End moments of a linearly varying load. Equal intensities p give
						// p·PX²/12 and −p·PX²/12, since (1/2 + 1/3)/10 = 1/12.
						this._QP[2, SN] = PX * PX / 10 * (P[0, SN] / 2 + P[1, SN] / 3) *Math.Sign(PX);
						this._QP[2, SN] = this._QP[2, SN] + PZ * PZ /10 * (P[2, SN] / 2 + P[3, SN] / 3) *Math.Sign(PZ);
						this._QP[5, SN] = -PX * PX /10 * (P[0, SN] /3 + P[1, SN] / 2) *Math.Sign(PX);
						this._QP[5, SN] = this._QP[5, SN] - PZ * PZ / 10 * (P[2, SN] / 3 + P[3, SN] / 2) *Math.Sign(PZ);
						// q is the net end moment and is zero for a uniform load; it shifts the
						// end forces so they balance the moments. Example: P[0]=P[1]=p on a
						// horizontal beam gives _QP[1] = _QP[4] = p·L/2.
						decimal	q = this._QP[2, SN] + this._QP[5, SN];
						decimal	l2 = this._L[SN] * this._L[SN];
						this._QP[0, SN] = Math.Abs(PZ) / 6 * (2 * P[2, SN] + P[3, SN]) + q * PZ / l2;
						this._QP[1, SN] = Math.Abs(PX) / 6 * (2 * P[0, SN] + P[1, SN]) + q * PX / l2;
						this._QP[3, SN] = Math.Abs(PZ) / 6 * (P[2, SN] + 2 * P[3, SN]) - q * PZ / l2;
						this._QP[4, SN] = Math.Abs(PX) / 6 * (P[0, SN] + 2 * P[1, SN]) - q * PX / l2;

						// Addition der Einspannkräfte ud Momente 
						// zum Lastresultanten. 

						for (int j = 0; j < _NE; j++)
							if (_FS[j, SN] > 0)
								this._QL[_FS[j, SN] - 1] = _QL[_FS[j, SN] - 1] + _QP[j, SN];

						// Leaves the row loop, so each beam is processed once however many of its
						// four P values are nonzero. Here _QP is assigned, not added.
						break;
					}
			}
		}

		/// <summary>
		/// Aufbringen einer Streckenlast auf einen Balken = const.
		/// </summary>
		/// <param name="beamNumber">Stablastnummer</param>
		/// <param name="p">Lastintensität</param>
		public void AddUniformlyDistributedLoad(int beamNumber, decimal p)
		{
			// A uniform load is the trapezoid with equal end values.
			this.AddBeamTrapezoidalLoad1(beamNumber,p,p);
		}

		/// <summary>
		/// Aufbringen einer Streckenlast auf einem Balken
		/// </summary>
		/// <param name="beamNumber">Stabnummer</param>
		/// <param name="qli">Lastintensität links</param>
		/// <param name="qre">Lastintensität rechts</param>
		public void AddBeamTrapezoidalLoad1(int beamNumber, decimal qli, decimal qre)
		{
			// These Add methods read _L, _TS, _TC and _FS and add to _QL, so they work only
			// through AddLoads inside Calculation. Outside it, _QL is either not yet allocated or
			// rebuilt on the next run.
			int	SN =beamNumber;
			decimal		PXL = 0;
			decimal		PXR = 0;
			decimal[] FM	= new	decimal[_NE];

			decimal PX = this._L[SN]*this._TC[SN];
			decimal PZ = this._L[SN]*this._TS[SN];
			
			// Only the PX terms carry load. PXL and PXR stay 0, so the PZ terms enter only through
			// finv.
			FM[2] = PX*PX/10 *(qli/2 + qre/3)*Math.Sign(PX);
			FM[2] = FM[2] + PZ*PZ/10 *(PXL/2 + PXR/3)*Math.Sign(PZ);
			FM[5] = -PX*PX / 10 * (qli/3 + qre /2)*Math.Sign(PX);
			FM[5] = FM[5] - PZ*PZ / 10 * (PXL / 3 + PXR / 2)*Math.Sign(PZ);
			decimal finv = FM[2]+FM[5];
			decimal l2 = this._L[SN] * this._L[SN];
			
			// Example: qli=0 and qre=6 on a horizontal beam with L=10 give FM[2]=20, FM[5]=−30 and
			// finv=−10, then FM[1]=9 and FM[4]=21, which sum to the total load of 30.
			FM[0] = Math.Abs(PZ)/6*(2*PXL + PXR) + finv*PZ/l2;
			FM[1] = Math.Abs(PX)/6*(2*qli +qre)+finv*PX/l2;
			FM[3] = Math.Abs(PZ)/6*(PXL + 2*PXR) - finv*PZ/l2;
			FM[4] = Math.Abs(PX)/6*(qli + 2*qre)-finv*PX/l2;

			// Adding, not assigning, lets several loads on one beam sum in both _QP and _QL.
			for(int i=0;i<_NE;i++)
				this._QP[i,SN]= this._QP[i,SN] + FM[i];

			for(int i=0;i<_NE;i++)
				if(this._FS[i,SN]>0)
					this._QL[this._FS[i,SN]-1]=this._QL[this._FS[i,SN]-1]+FM[i];
		}

		/// <summary>
		/// Aufbringen einer Trapezlast mit q= konstant bis zum Ende
		/// </summary>
		/// <param name="beamNumber">Stabnummer</param>
		/// <param name="q">Lastintensität</param>
		/// <param name="a">Lastanfang</param>
		public void AddBeamTrapezoidalLoad2(int beamNumber, decimal q, decimal a)
		{
			int SN = beamNumber;
			decimal[] QQ = new decimal[_NE];

			// ad is a/L and bd = 1 − ad. Because ad + bd = 1, QQ[1] + QQ[4] works out to q·L/2 for
			// every a.
			decimal	ad = a / this._L[SN];
			decimal	bd = 1 - ad;
			QQ[0] = 0;
			// Uses the true length, not its projections, and leaves the axial entries 0 and 3 at
			// zero.
			QQ[1] = (1.5m * (1 + bd + bd * bd) - bd * bd * bd) * q * this._L[SN] / 10;
			QQ[2] = ( 1 + bd + bd * bd - 1.5m * bd * bd * bd)* q * this._L[SN] * this._L[SN] / 30;
			QQ[3] = 0;
			QQ[4] = (1.5m * (1 + ad + ad * ad) - ad * ad * ad) * q * this._L[SN] / 10;
			QQ[5] = -( 1 + ad + ad * ad - 1.5m * ad * ad * ad) * q * this._L[SN] * this._L[SN] / 30;

			for(int i=0;i<_NE;i++)
				this._QP[i,SN]=this._QP[i,SN]+QQ[i];

			for(int i=0;i<_NE;i++)
				if( this._FS[i,SN] > 0)
					this._QL[this._FS[i,SN]-1]=this._QL[this._FS[i,SN]-1]+QQ[i];
		}

		/// <summary>
		/// Aufbringen einer Trapezlast auf einem Abschnitt
		/// </summary>
		/// <param name="beamNumber">Stabnummer</param>
		/// <param name="pli">Lastintensität links</param>
		/// <param name="pre">Lastintensität rechts</param>
		/// <param name="a">Anfang der Teillast</param>
		/// <param name="l">Länge der Teillast</param>
		public void AddPartTrapezoidalLoad(int beamNumber, decimal pli, decimal pre,	decimal a, decimal l)
		{
			int SN = beamNumber;
			decimal[] FM = new decimal[_NE];
			// First pass: the uniform part pli·l, where g is the fractional position of its centre
			// and b = 1 − g.
			decimal P = pli*l;

			decimal f = a/this._L[SN];
			decimal s = l/this._L[SN];
			decimal g = f+s/2;
			decimal b = 1-g;

			FM[0] = 0;
			// Example: pli=pre=p, a=0 and l=L give g=b=0.5, so FM[1]=p·L/2 and FM[2]=p·L²/12; the
			// second pass then adds nothing.
			FM[1]= P*(b+(b-g)*(g*b-s*s/4));
			FM[2]=P*this._L[SN]*(g*b*b+(1m/3-b)*s*s/4);
			FM[3]= 0;
			FM[4]=P-FM[1];
			FM[5]=-P*this._L[SN]*(g*g*b+(1m/3-g)*s*s/4);

			// Second pass: the triangular excess (pre−pli)·l/2, centred two thirds of the loaded
			// length from its start (s/1.5).
			P=(pre-pli)*l/2;
			g=f+s/1.5m;
			b=1-g;

			FM[0] = 0;
			FM[1] = FM[1] + P*(b+(b-g)*(g*b-s*s/6)-2*s*s*s/135);
			FM[2] = FM[2] + P*this._L[SN]*(g*b*b-((3*b-1)/18+s/135)*s*s);
			FM[3]=0;
			FM[4] =FM[4]+P*(g-(b-g)*(g*b-s*s/6)+2*s*s*s/135);
			FM[5] = FM[5]-P*this._L[SN]*(g*g*b-((3*g-1)/18-s/135)*s*s);

			for(int i=0;i<_NE;i++)
				this._QP[i,SN]=this._QP[i,SN]+FM[i];

			for(int i=0;i<_NE;i++)
				if (this._FS[i,SN] > 0)
					this._QL[this._FS[i,SN]-1]=this._QL[this._FS[i,SN]-1]+FM[i];
		}

		/// <summary>
		/// Einprägung einer Einzelkraft
		/// </summary>
		/// <param name="beamNumber">Stabnummer</param>
		/// <param name="f">Krafteinprägung</param>
		/// <param name="a">Anfang bis Krafteinprägung</param>
		public void AddPointLoad(int beamNumber, decimal f, decimal a)
		{
			int	SN = beamNumber;
			decimal	B=this._L[SN]-a;
			decimal[] FM = new decimal[_NE];

			FM[0] = 0;
			// Fixed-end forces with B = L − a. Example: f=10, L=4 and a=1 give FM[1]=8.4375,
			// FM[4]=1.5625, FM[2]=5.625 and FM[5]=−1.875.
			FM[1] = f*B*B/(this._L[SN]*this._L[SN])*(1+2*a/this._L[SN]);
			FM[2] = f*a*B*B/(this._L[SN]*this._L[SN]);
			FM[3] = 0;
			FM[4] = f*a*a/(this._L[SN]*this._L[SN])*(1+2*B/this._L[SN]);
			FM[5] = -f*a*a*B/(this._L[SN]*this._L[SN]);

			for(int i=0;i<_NE;i++)
				this._QP[i,SN]=this._QP[i,SN]+FM[i];

			for(int i=0;i<_NE;i++)
				if(this._FS[i,SN] > 0)
					this._QL[this._FS[i,SN]-1]=this._QL[this._FS[i,SN]-1]+FM[i];
		}

		/// <summary>
		/// Aufbringen eines Momentes auf einem Stab
		/// </summary>
		/// <param name="beamNumber">Stabnummer</param>
		/// <param name="m">Momentaufbringung</param>
		/// <param name="a">Anfang-Momentenaufbringung</param>
		public void AddMomentLoad(int beamNumber, decimal m, decimal a)
		{
			int	SN = beamNumber;
			decimal	A1=a/this._L[SN];
			decimal	B1=1-A1;
			decimal[] FM = new decimal[_NE];

			FM[0]=0;
			// The end forces are equal and opposite, so the moment adds no net force. Example: a =
			// L/2 gives FM[1] = −1.5·m/L and FM[2] = FM[5] = −0.25·m.
			FM[1]=-6*A1*B1*m/this._L[SN];
			FM[2]=(3*B1-2)*B1*m;
			FM[3]=0;
			FM[4]=-FM[1];
			FM[5]=(3*A1-2)*A1*m;

			for(int i=0;i<_NE;i++)
				this._QP[i,SN]=this._QP[i,SN]+FM[i];

			for(int i=0;i<_NE;i++)
			{
				if(this._FS[i,SN]>0)
					this._QL[this._FS[i,SN]-1]=this._QL[this._FS[i,SN]-1]+FM[i];

			}

		}

		/// <summary>
		/// Solves _G·d = _QL in band form in three passes: elimination on the symmetric band,
		/// forward substitution of the loads, then back substitution; the displacements end up in
		/// _QL.
		/// </summary>
		private void EquationToYield()
		{

			for (int iff = 0; iff <	this._F; iff++)
			{
				int	ik = iff;
				// ik is the row that lies iif rows below the pivot row. Zero band entries are
				// skipped, which also keeps ik within the F rows.
				for (int iif = 1; iif < this._B; iif++)
				{
					ik++;

					decimal	AUXI = this._G[iff, iif];

					// A pivot smaller than 0.00001 in magnitude stops the solve, for example when
					// the supports cannot hold the frame.
					if (Math.Abs(this._G[iff, 0]) < 0.00001m)
					{
						Debug.WriteLine("***Gls.ist singulär");
						throw new System.Exception("Gleichungssystem singulär");
					}

					if (AUXI != 0)
					{
						// By symmetry, _G[iff, iif] divided by the pivot is also the multiplier
						// for row ik. Row ik's band is therefore updated from offset 0, and the
						// multiplier is stored back for the substitutions.
						AUXI = AUXI / this._G[iff, 0];
						int	iq = -1;
						for (int j = iif; j < this._B; j++)
						{
							iq++;
							this._G[ik, iq] = this._G[ik, iq] - AUXI * this._G[iff, j];
						}

						this._G[iff, iif] = AUXI;

					}
				}
			}

			for (int iff = 0; iff <	this._F; iff++)
			{
				int	ik = iff;
				for (int iif = 1; iif < this._B; iif++)
				{
					ik++;
					decimal	AUXI = this._G[iff, iif];
					if (AUXI != 0)
						this._QL[ik] = this._QL[ik] - AUXI * this._QL[iff];
				}

				// Divides by the pivot only after the row has received all its forward updates.
				this._QL[iff] = this._QL[iff] / this._G[iff, 0];
			}

			//	Rückwärtseinsetzen: yield ergibt in QL.



			for (int ii = this._F; ii > 0; ii--)
			{
				// Runs from the last row upward, so every _QL[ik] used here is already final.
				int	ik = ii - 1;
				for (int iif = 1; iif < this._B; iif++)
				{
					ik++;
					decimal	AUXI = this._G[ii - 1, iif];
					if (AUXI !=	0)
						this._QL[ii - 1] = this._QL[ii - 1] - AUXI * this._QL[ik];
				}

			}

		}

		private void InternalForces()
		{

			// Feststellen, ob der Knoten behindert ist.

			for (int SN = 0; SN < this._NS; SN++)
			{
				// V receives each beam's six end displacements, with 0 for supported entries.
				for (int i = 0; i < _NE; i++)
					this._V[i, SN] = 0;

				for (int i = 0; i < _NE; i++)
					if (_FS[i, SN] > 0)
						this._V[i, SN] = _QL[_FS[i, SN] - 1];
			}

			//	Sind die Knoten nicht behindert, so ermittle die Stabendkräfte.

			if (_NZ == 0)
				for (int SN = 0; SN < this._NS; SN++)
				{

					// Stabendkräfte in Stablängsachsenrichtung.

					decimal	L = this._L[SN];
					decimal	TS = this._TS[SN];
					decimal	TC = this._TC[SN];

					for (int i = 0; i < 4; i += 3)
					{
						// Rotates the global displacements of each end (i = 0 and i = 3) into the
						// beam axis using the stored cosine and sine.
						this._VE[i] = this._V[i, SN] * TC - this._V[i + 1, SN] * TS;
						this._VE[i + 1] = this._V[i, SN] * TS + this._V[i + 1, SN] * TC;
						this._VE[i + 2] = this._V[i + 2, SN];
					}

					decimal	F1 = this._EModul * this._a[SN] / L;
					decimal	F2 = this._EModul * this._TY[SN] / L;
					int	IB = 2;
					int	IS = 1;
					int	IBS = IB + IS;
					int	ISB = IBS;
	
					// Ermittlung von m.

					this._M[0, SN] = -F1 * (this._VE[0] - this._VE[3]);
					// Rows 0 and 1 share one F1 value and rows 2 and 3 share one F2 value; rows 4
					// and 5 are the moments at the two ends.
					this._M[1, SN] = this._M[0, SN];
					this._M[2, SN] = -2 * F2 / L * (IBS * (this._VE[2] + this._VE[5])+ (2 * ISB) / L * (this._VE[1] - this._VE[4]));
					this._M[3, SN] = this._M[2, SN];
					this._M[4, SN] = 2 * F2 * (IB * this._VE[2] + IS * this._VE[5]+ IBS * (this._VE[1] - this._VE[4]) / L);
					this._M[5, SN] = -2 * F2 * (IS * this._VE[2] + IB * this._VE[5]+ IBS * (this._VE[1] - this._VE[4]) / L);

					// Überlagerung mit FEM's.

					this._M[0, SN] = this._M[0,SN] + this._QP[0,SN]*TC-this._QP[1,SN]*TS	;
					// Adds the fixed-end forces, turned with the same cosine and sine, so that
					// loads between the nodes appear in the result.
					this._M[1, SN] = this._M[1, SN] - this._QP[3, SN] * TC + this._QP[4, SN] * TS;
					this._M[2, SN] = this._M[2, SN] + this._QP[0, SN] * TS + this._QP[1, SN] * TC;
					this._M[3, SN] = this._M[3, SN] - this._QP[3, SN] * TS - this._QP[4, SN] * TC;
					this._M[4, SN] = this._M[4, SN] - this._QP[2, SN];
					this._M[5, SN] = this._M[5, SN] + this._QP[5, SN];

				}
		}

		/// <summary>
		/// Reactions are summed only for supported directions. For each beam end at the node, the
		/// sum adds row jj of E times V, minus the fixed-end forces.
		/// </summary>
		private void SupportReaction()
		{
			for (int i = 0; i < _FK; i++)
				for (int Knoten = 0; Knoten < N; Knoten++)
					this._AR[i, Knoten] = 0;

			for (int Knoten = 0; Knoten < N; Knoten++)
				for (int i = 0; i < _FK; i++)
					if (_R[i, Knoten] == 0)
						for (int j = 0; j < 2; j++)
						{
							int	jj = j * _FK + i;
							for(int SN = 0; SN < this._NS; SN++)
								if (S[j, SN] == Knoten)
								{
									// _E still holds the last beam built, so it is rebuilt for
									// this beam.
									this.ElementStiffnessMatrix(SN);
									decimal	aux = 0;
									for (int k = 0; k < _NE; k++)
									{
										// Fills the lower half of row jj from the upper triangle
										// before the dot product.
										if (jj > k)
											this._E[jj, k] = this._E[k, jj];

										aux = aux + _E[jj, k] * _V[k, SN];
									}
									_AR[i, Knoten] = _AR[i, Knoten] + aux - _QP[jj, SN] - _QT[jj, SN];
								}
						}

			// Subtracts _Q at the supported directions of the nodes in _IR; a node listed there
			// twice is subtracted twice.
			for (int i = 0; i < _FK; i++)
				for (int Knoten = 0; Knoten < _NR; Knoten++)
					if (_Q[i, _IR[Knoten]] != 0 && _R[i, _IR[Knoten]] == 0)
						_AR[i, _IR[Knoten]] = _AR[i, _IR[Knoten]] - _Q[i, _IR[Knoten]];

		}

		public delegate void AddLoadsMethode();

		/// <summary>
		/// Calculation calls this after numbering and the P-table loads and before the solve; the
		/// Add…Load methods belong here.
		/// </summary>
		public AddLoadsMethode AddLoads;

		/// <summary>
		/// Ausführung der Berechnung
		/// </summary>
		public void Calculation()
		{
			this.DegreeOfFreedom();
			this.Bandwidth();

			// Fresh arrays zero _G, _QL and _QP on each run, so loads from an earlier run are
			// dropped. F = 0 gives empty arrays and a solve that does nothing.
			this._G = new decimal[this._F,this._B];
			this._QL= new decimal[this._F];
			this._QP = new decimal[_NE, this._NS];

			this.SystemStiffnessMatrix();
			this.LoadVector();

			// DistributedLoad assigns _QP for beams with P values, so it must run before AddLoads,
			// whose methods add on top.
			this.DistributedLoad();
			if(AddLoads!=null)AddLoads();

			this.EquationToYield();
			this.InternalForces();
			this.SupportReaction();
		}

#endregion


	}
}
