using System;
using SellaVia.ContinuousBeam;

// Three spans of 5, 6 and 5 with self-weight 2, a point load of 20 at 3 in the middle span and a
// uniform load of 10 on the last span.
ContinuousBeam beam = new ContinuousBeam(3);
beam.SetL(0, 5);
beam.SetL(1, 6);
beam.SetL(2, 5);
beam.G = 2;
beam.AddLoad(new PointLoad(1, 20, 3));
beam.AddLoad(new UniformlyDistributedLoad(2, 10));
beam.Calculation();

for (int i = 0; i <= beam.N; i++)
{
	Console.WriteLine($"Support {i}: Vz = {beam.Vz[i]:F4}, M = {beam.M[i]:F4}");
}
for (int i = 0; i < beam.N; i++)
{
	decimal max = beam.exM(i, out double x);
	Console.WriteLine($"Span {i}: M at midspan = {beam.FieldM(i, (double)beam.GetL(i) / 2):F4}, exM = {max:F4} at x = {x:F4}");
}
decimal w = beam.GetAbsMax_w(out int field, out double xw);
Console.WriteLine($"Largest deflection (times EI): {w:F4} in span {field} at x = {xw:F4}");
