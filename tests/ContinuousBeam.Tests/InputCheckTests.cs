/*
 * Runs each bad input through both solvers and expects Calculation and CheckInputValues to agree
 * on throwing. A zero second span (with a null entry adding no load), a load on span 2 of a
 * two-span beam, and loads placed beyond the span of 4 all throw, while a position of 4.00005 is
 * accepted.
 */
namespace SellaVia.ContinuousBeam.Tests
{
	public class InputCheckTests
	{
		public static TheoryData<ConBeamLoad, decimal, bool> Inputs => new TheoryData<ConBeamLoad, decimal, bool>
		{
			{ null, 0, true },
			{ new UniformlyDistributedLoad(2, 10), 4, true },
			{ new PointLoad(1, 10, 4.01m), 4, true },
			{ new MomentLoad(1, 10, 4.01m), 4, true },
			{ new TrapezoidalLoad2(1, 10, 4.01m), 4, true },
			{ new PartTrapezoidalLoad(1, 5, 10, 1, 3.01m), 4, true },
			{ new PointLoad(1, 10, 4.00005m), 4, false },
		};

		[Theory]
		[MemberData(nameof(Inputs))]
		public void CheckInputValues_RejectsLoadsAndSpansOutsideTheBeam(ConBeamLoad load, decimal secondSpan, bool throws)
		{
			foreach (bool transferMatrix in new[] { false, true })
			{
				IContinuousBeam beam = ContinuousBeamTests.Beam(transferMatrix, 4, secondSpan);
				if (load != null)
				{
					beam.AddLoad(load);
				}
				Exception error = Record.Exception(beam.Calculation);
				Assert.Equal(throws, error != null);
				Assert.Equal(throws, Record.Exception(beam.CheckInputValues) != null);
			}
		}
	}
}
