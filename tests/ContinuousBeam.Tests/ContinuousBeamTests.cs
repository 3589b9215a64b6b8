/*
 * Checks the continuous-beam solvers against hand results from elementary beam theory. Most cases
 * are built through Beam, which creates either ContinuousBeam or ContinuousBeamTransferMatrix
 * behind IContinuousBeam and sets the span lengths, so the same input can be run through both
 * solvers. Each test adds loads and end fixations, calls Calculation, and then compares the
 * support reactions Vz and moments M, or the field values FieldM, FieldV and Field_w and their
 * extremes. The last test calls Calculation again on the same object, and again after Init, and
 * expects the results to match a freshly built beam.
 */
namespace SellaVia.ContinuousBeam.Tests
{
	public class ContinuousBeamTests
	{
		private const double Tolerance = 1e-6;

		/// <summary>
		/// Makes one span per entry of lengths; InputCheckTests and LoadTests also call it, so
		/// their cases run unchanged on either solver.
		/// </summary>
		internal static IContinuousBeam Beam(bool transferMatrix, params decimal[] lengths)
		{
			IContinuousBeam beam = transferMatrix
				? new ContinuousBeamTransferMatrix(lengths.Length)
				: new ContinuousBeam(lengths.Length);
			for (int i = 0; i < lengths.Length; i++)
			{
				beam.SetL(i, lengths[i]);
			}
			return beam;
		}

		/// <summary>
		/// Compares support by support for as many entries as vz has, so m must be at least as
		/// long.
		/// </summary>
		private static void AssertNear(IContinuousBeam beam, double[] vz, double[] m)
		{
			for (int i = 0; i < vz.Length; i++)
			{
				Assert.Equal(vz[i], (double)beam.Vz[i], Tolerance);
				Assert.Equal(m[i], (double)beam.M[i], Tolerance);
			}
		}

		private static IContinuousBeam TwoSpansUniform(bool transferMatrix, bool selfWeight)
		{
			IContinuousBeam beam = Beam(transferMatrix, 4, 4);
			// A self-weight G of 10 and an explicit uniform load of 10 on both spans are expected
			// to give the same result.
			if (selfWeight)
			{
				beam.G = 10;
			}
			else
			{
				beam.AddLoad(new UniformlyDistributedLoad(0, 10));
				beam.AddLoad(new UniformlyDistributedLoad(1, 10));
			}
			beam.Calculation();
			return beam;
		}

		[Theory]
		[InlineData(false, false)]
		[InlineData(false, true)]
		[InlineData(true, false)]
		[InlineData(true, true)]
		public void BothSolvers_TwoSpansUniform_GiveReactionsAndSupportMoments(bool transferMatrix, bool selfWeight)
		{
			IContinuousBeam beam = TwoSpansUniform(transferMatrix, selfWeight);

			// Two equal spans of 4 under 10: the middle moment is -qL²/8 = -20, the end reactions
			// are 3/8·40 = 15, the middle reaction is 5/4·40 = 50, and all three sum to the total
			// load of 80.
			AssertNear(beam, new double[] { 15, 50, 15 }, new double[] { 0, -20, 0 });
			Assert.Equal(80, (double)beam.SumVz, Tolerance);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void EndFixations_ClampTheEnds(bool transferMatrix)
		{
			IContinuousBeam bothFixed = Beam(transferMatrix, 8);
			bothFixed.FixationLeft = true;
			bothFixed.FixationRight = true;
			bothFixed.AddLoad(new PointLoad(0, 10, 2));
			bothFixed.Calculation();
			// Span 8 fixed at both ends, load 10 at a = 2, b = 6: the end moments are -Pab²/L² =
			// -11.25 and -Pa²b/L² = -3.75, and the left reaction is 7.5 + (11.25 - 3.75)/8 =
			// 8.4375.
			AssertNear(bothFixed, new[] { 8.4375, 1.5625 }, new[] { -11.25, -3.75 });

			IContinuousBeam leftFixed = Beam(transferMatrix, 6);
			leftFixed.FixationLeft = true;
			leftFixed.AddLoad(new UniformlyDistributedLoad(0, 10));
			leftFixed.Calculation();
			// Only the left end is clamped: the clamp moment is -qL²/8 = -45, and the reactions
			// are 5/8 and 3/8 of 60.
			AssertNear(leftFixed, new[] { 37.5, 22.5 }, new[] { -45.0, 0 });
		}

		[Fact]
		public void FieldMoment_AndItsExtreme()
		{
			IContinuousBeam uniform = Beam(false, 6);
			uniform.AddLoad(new UniformlyDistributedLoad(0, 10));
			uniform.Calculation();
			// Simply supported span of 6 under 10: qL²/8 = 45 at midspan, which is also where exM
			// reports the extreme.
			Assert.Equal(45, (double)uniform.FieldM(0, 3), Tolerance);
			Assert.Equal(45, (double)uniform.exM(0, out double x), Tolerance);
			Assert.Equal(3, x, 1e-4);

			IContinuousBeam point = Beam(false, 8);
			point.AddLoad(new PointLoad(0, 10, 2));
			point.Calculation();
			// A point load of 10 at 2 on span 8 peaks under the load at Pab/L = 10·2·6/8 = 15.
			Assert.Equal(15, (double)point.exM(0, out x), Tolerance);
			Assert.Equal(2, x, 1e-4);
		}

		[Fact]
		public void FieldDeflection_IsDividedByStiffness_AndItsMaximumFound()
		{
			IContinuousBeam beam = Beam(false, 6);
			beam.AddLoad(new UniformlyDistributedLoad(0, 10));
			beam.Calculation();
			// 5qL⁴/384 = 5·10·1296/384 = 168.75 at midspan before EModul and Iy are set; setting
			// them to 2 and 3 divides the result by EI = 6, giving 28.125.
			Assert.Equal(168.75, (double)beam.Field_w(0, 3), Tolerance);
			Assert.Equal(168.75, (double)beam.exW(0, out double x), Tolerance);
			Assert.Equal(3, x, 1e-4);
			beam.EModul = 2;
			beam.Iy = 3;
			Assert.Equal(28.125, (double)beam.Field_w(0, 3), Tolerance);

			IContinuousBeam twoSpans = TwoSpansUniform(false, false);
			// Each span of the two-span case behaves like a propped cantilever, whose largest
			// deflection lies at 0.4215·L = 1.686 from the pinned end, so the maximum is found off
			// midspan and exceeds Field_w(0, 2).
			decimal max = twoSpans.GetAbsMax_w(out int field, out x);
			Assert.Equal(0, field);
			Assert.Equal(1.686, x, 1e-3);
			Assert.True(max > twoSpans.Field_w(0, 2));
		}

		[Fact]
		public void FieldShear_IsTheSlopeOfTheMomentLine()
		{
			IContinuousBeam beam = TwoSpansUniform(false, false);

			// Shear starts at the reaction 15, falls by qL = 40 to -25 over span 0, then jumps by
			// the middle reaction 50 to 25.
			Assert.Equal(15, (double)beam.FieldV(0, 0), Tolerance);
			Assert.Equal(-25, (double)beam.FieldV(0, 4), Tolerance);
			Assert.Equal(25, (double)beam.FieldV(1, 0), Tolerance);
			Assert.Equal(-15, (double)beam.FieldV(1, 4), Tolerance);
		}

		/// <summary>
		/// Each x lies away from the point where a point load or couple acts, so the moment line is
		/// smooth there and a central difference holds.
		/// </summary>
		public static TheoryData<ConBeamLoad, double> LoadsOnOneSpan => new TheoryData<ConBeamLoad, double>
		{
			{ new PointLoad(0, 10, 2), 3 },
			{ new MomentLoad(0, 10, 2), 1 },
			{ new UniformlyDistributedLoad(0, 10), 1.5 },
			{ new TrapezoidalLoad1(0, 4, 10), 2.5 },
			{ new TrapezoidalLoad2(0, 10, 2), 4 },
			{ new PartTrapezoidalLoad(0, 5, 10, 1, 3), 2.5 },
		};

		[Theory]
		[MemberData(nameof(LoadsOnOneSpan))]
		public void FieldShear_OfEachLoadType_MatchesTheSlopeOfFieldM(ConBeamLoad load, double x)
		{
			IContinuousBeam beam = Beam(false, 6);
			// Clamping the left end adds a support moment, so the slope also checks the statically
			// indeterminate part.
			beam.FixationLeft = true;
			beam.AddLoad(load);
			beam.Calculation();

			const double h = 1e-4;
			double slope = (double)(beam.FieldM(0, x + h) - beam.FieldM(0, x - h)) / (2 * h);
			Assert.Equal(slope, (double)beam.FieldV(0, x), 1e-5);
		}

		[Fact]
		public void SecondCalculation_AfterAddingALoad_MatchesAFreshBeam()
		{
			IContinuousBeam beam = Beam(false, 4, 4);
			beam.AddLoad(new UniformlyDistributedLoad(0, 10));
			beam.Calculation();
			// Three-moment equation: 2·M1·(4 + 4) = -qL³/4 = -160 gives M1 = -10.
			Assert.Equal(-10, (double)beam.M[1], Tolerance);

			beam.AddLoad(new PointLoad(1, 10, 2));
			beam.Calculation();

			IContinuousBeam fresh = Beam(false, 4, 4);
			fresh.AddLoad(new UniformlyDistributedLoad(0, 10));
			fresh.AddLoad(new PointLoad(1, 10, 2));
			fresh.Calculation();
			// A point load of 10 at midspan of span 1 adds -3PL²/8 = -60, so M1 = -220/16 =
			// -13.75.
			Assert.Equal(-13.75, (double)fresh.M[1], Tolerance);
			AssertNear(beam, Array.ConvertAll(fresh.Vz, v => (double)v), Array.ConvertAll(fresh.M, v => (double)v));

			// After Init(1) and one new load, the expected result is that of a single span of 6
			// under 10 alone, with reactions of 30 and no support moments, so nothing of the
			// two-span state may carry over.
			beam.Init(1);
			beam.SetL(0, 6);
			beam.AddLoad(new UniformlyDistributedLoad(0, 10));
			beam.Calculation();
			AssertNear(beam, new double[] { 30, 30 }, new double[] { 0, 0 });
		}
	}
}
