/*
 * Checks single loads on a span of 6 through Cal, which is called before M0, Q0 and Mx are read.
 * It then checks the middle support moment each load gives on two equal spans, in both solvers.
 */
namespace SellaVia.ContinuousBeam.Tests
{
	public class LoadTests
	{
		private const double Tolerance = 1e-4;

		/// <summary>
		/// M0 gives the two fixed-end moments, and Q0 gives the simply supported end shears, with
		/// the right one negative.
		/// </summary>
		private static void AssertEnds(ConBeamLoad load, double m0, double m1, double q0, double q1)
		{
			load.Cal(6);
			Assert.Equal(m0, (double)load.M0(0), Tolerance);
			Assert.Equal(m1, (double)load.M0(1), Tolerance);
			Assert.Equal(q0, (double)load.Q0(0), Tolerance);
			Assert.Equal(q1, (double)load.Q0(1), Tolerance);
		}

		[Fact]
		public void EachLoad_GivesItsFixedEndMomentsShearsAndSimplySupportedMoment()
		{
			PointLoad point = new PointLoad(0, 10, 2);
			// Point load of 10 at a = 2, b = 4: -Pab²/L² = -80/9 and -Pa²b/L² = -40/9, shears Pb/L
			// = 20/3 and -Pa/L = -10/3, and Pab/L = 40/3 under the load.
			AssertEnds(point, -80.0 / 9, -40.0 / 9, 20.0 / 3, -10.0 / 3);
			Assert.Equal(40.0 / 3, (double)point.Mx(6, 2), Tolerance);

			MomentLoad couple = new MomentLoad(0, 10, 2);
			AssertEnds(couple, 0, -10.0 / 3, -5.0 / 3, -5.0 / 3);
			// A couple of 10 at 2 gives a shear of -10/6 throughout: -5/3·1.5 = -2.5 before it,
			// and -5/3·2.5 + 10 = 35/6 after it.
			Assert.Equal(-2.5, (double)couple.Mx(6, 1.5), Tolerance);
			Assert.Equal(35.0 / 6, (double)couple.Mx(6, 2.5), Tolerance);

			// Linear load from 4 to 10: the uniform part 4 gives 12 at each end, and the rising
			// triangle gives 7.2 and 10.8, hence 19.2 and 22.8; the reactions are 12 + 6 and 12 +
			// 12.
			AssertEnds(new TrapezoidalLoad1(0, 4, 10), -19.2, -22.8, 18, -24);

			TrapezoidalLoad2 triangle = new TrapezoidalLoad2(0, 10, 2);
			triangle.Cal(6);
			Assert.Equal(50.0 / 3, (double)triangle.Q0(0), Tolerance);
			Assert.Equal(-40.0 / 3, (double)triangle.Q0(1), Tolerance);

			// A partial trapezoid that spans 0 to 6 must equal the full trapezoid.
			AssertEnds(new PartTrapezoidalLoad(0, 5, 10, 0, 6), -21, -24, 20, -25);
			AssertEnds(new TrapezoidalLoad1(0, 5, 10), -21, -24, 20, -25);
		}

		/// <summary>
		/// For example, a uniform load of 10 on one of two spans of 6 gives -qL²/16 = -22.5 at the
		/// middle support.
		/// </summary>
		public static TheoryData<ConBeamLoad, double> LoadsOnSpanZero => new TheoryData<ConBeamLoad, double>
		{
			{ new PointLoad(0, 10, 2), -40.0 / 9 },
			{ new MomentLoad(0, 10, 2), -5.0 / 3 },
			{ new UniformlyDistributedLoad(0, 10), -22.5 },
			{ new TrapezoidalLoad1(0, 0, 10), -12 },
			{ new TrapezoidalLoad2(0, 10, 2), -40.0 / 3 },
			{ new PartTrapezoidalLoad(0, 5, 10, 1, 3), -11.15625 },
		};

		[Theory]
		[MemberData(nameof(LoadsOnSpanZero))]
		public void BothSolvers_AgreeOnTheSupportMoment_ForEachLoadType(ConBeamLoad load, double supportMoment)
		{
			foreach (bool transferMatrix in new[] { false, true })
			{
				IContinuousBeam beam = ContinuousBeamTests.Beam(transferMatrix, 6, 6);
				beam.AddLoad(load);
				beam.Calculation();
				Assert.Equal(supportMoment, (double)beam.M[1], 1e-6);
			}
		}
	}
}
