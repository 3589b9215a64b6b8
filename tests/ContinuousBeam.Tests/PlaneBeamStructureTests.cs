/*
 * Solves small plane frames built by Frame, which sets the node coordinates X and Y and the counts
 * N and NS, and links member j from node j to node j + 1. Loads come either from an AddLoads
 * handler hooked up before Calculation or from the P array. After Calculation, the reactions Vz,
 * Vx and M are read per node.
 */
namespace SellaVia.ContinuousBeam.Tests
{
	public class PlaneBeamStructureTests
	{
		private const double Tolerance = 1e-6;

		private static PlaneBeamStructure Frame(decimal[] x, decimal[] y, int members)
		{
			PlaneBeamStructure frame = new PlaneBeamStructure();
			frame.N = x.Length;
			frame.NS = members;
			for (int i = 0; i < x.Length; i++)
			{
				frame.X[i] = x[i];
				frame.Y[i] = y[i];
			}
			for (int j = 0; j < members; j++)
			{
				frame.SetBeamNumbers(j, j, j + 1);
			}
			return frame;
		}

		[Theory]
		[InlineData(1, 2)]
		[InlineData(2, 1)]
		public void PortalFrame_UniformLoadOnTheBeam_GivesSymmetricReactions(int beamStart, int beamEnd)
		{
			PlaneBeamStructure frame = Frame(new decimal[] { 0, 0, 6, 6 }, new decimal[] { 0, -4, -4, 0 }, 3);
			// Reversing the node order of the beam member must not change the result.
			frame.SetBeamNumbers(1, beamStart, beamEnd);
			frame.SetSupport(0, 0, 0, 0);
			frame.SetSupport(3, 0, 0, 0);
			// The total load of 60 splits into -30 at each base, and the horizontal reactions and
			// moments come out equal and opposite by symmetry.
			frame.AddLoads += () => frame.AddUniformlyDistributedLoad(1, 10);
			frame.Calculation();

			Assert.Equal(-30, (double)frame.Vz(0), Tolerance);
			Assert.Equal(-30, (double)frame.Vz(3), Tolerance);
			Assert.Equal(-6.771160, (double)frame.Vx(0), Tolerance);
			Assert.Equal(6.771160, (double)frame.Vx(3), Tolerance);
			Assert.Equal(6.489028, (double)frame.M(0), Tolerance);
			Assert.Equal(-6.489028, (double)frame.M(3), Tolerance);
		}

		private static PlaneBeamStructure SingleMember()
		{
			// One horizontal member of 6, with the same SetSupport arguments at both nodes.
			PlaneBeamStructure frame = Frame(new decimal[] { 0, 6 }, new decimal[] { 0, 0 }, 1);
			frame.SetSupport(0, 0, 0, 1);
			frame.SetSupport(1, 0, 0, 1);
			return frame;
		}

		[Fact]
		public void MemberLoad_FromP_EqualsTheCallback_AndRepeatsOnASecondCalculation()
		{
			PlaneBeamStructure fromP = SingleMember();
			fromP.P[0, 0] = 4;
			fromP.P[1, 0] = 10;
			fromP.Calculation();

			PlaneBeamStructure fromCallback = SingleMember();
			fromCallback.AddLoads += () => fromCallback.AddBeamTrapezoidalLoad1(0, 4, 10);
			// fromCallback is calculated twice, so a second Calculation must not add the
			// callback's load again; -18 and -24 are the end reactions of a 4-to-10 trapezoid on a
			// span of 6.
			foreach (PlaneBeamStructure frame in new[] { fromP, fromCallback, fromCallback })
			{
				frame.Calculation();
				Assert.Equal(-18, (double)frame.Vz(0), Tolerance);
				Assert.Equal(-24, (double)frame.Vz(1), Tolerance);
			}
		}
	}
}
