namespace SellaVia.ContinuousBeam
{
	/// <summary>
	/// Field-wise results of a continuous-beam load; x is the position measured within a field of
	/// the given length.
	/// </summary>
	public interface IConBeamLoad
	{
		/// <summary>
		/// Gibt das Biegemoment der Last, an der Stelle x zurück.
		/// </summary>
		/// <param name="x">Stelle am Balken</param>
		/// <returns>Biegemoment</returns>
		decimal Mx(decimal fieldLength, double x);

		/// <summary>
		/// Querkraft der Last an der Stelle x, die Steigung dM/dx von Mx.
		/// </summary>
		/// <param name="fieldLength">Feldlänge</param>
		/// <param name="x">Stelle am Feld</param>
		/// <returns>Querkraft</returns>
		decimal Vx(decimal fieldLength, double x);
		
		/// <summary>
		/// Durchbiegung
		/// </summary>
		/// <param name="fieldLength">Feldlänge</param>
		/// <param name="x">Stelle am Feld</param>
		/// <returns>Durchbiegung</returns>
		decimal w(decimal fieldLength, double x);
	}

}
