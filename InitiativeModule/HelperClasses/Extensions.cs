namespace InitiativeModule.HelperClasses
{
	public static class Extensions
	{
		/// <summary>
		/// Metoden intercepterar en sträng och omvandlar den till int.
		/// </summary>
		/// <param name="valueString"></param>
		/// <returns></returns>
		public static int ToInt(this string valueString)
		{
			var i = 0;
			// Null, empty, non-numeric or out-of-range text yields 0, the same as a parsed zero.
			int.TryParse(valueString, out i);
			return i;
		}

		/// <summary>
		/// Metoden intercepterar en sträng och omvandlar den till double.
		/// </summary>
		/// <param name="valueString"></param>
		/// <returns></returns>
		public static double ToDouble(this string valueString)
		{
			var d = 0.0;
			// Parsing uses the current culture's decimal separator; unparsable text yields 0.
			double.TryParse(valueString, out d);
			return d;
		}

		/// <summary>
		/// Metoden intercepterar en sträng och omvandlar den till decimal.
		/// </summary>
		/// <param name="valueString"></param>
		/// <returns></returns>
		public static decimal ToDecimal(this string valueString)
		{
			var d = default(decimal);
			decimal.TryParse(valueString, out d);
			return d;
		}
	}
}
