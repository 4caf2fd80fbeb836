/*
 * String parsing extensions: when parsing fails, the plain forms return zero and the nullable
 * forms return null.
 */
namespace DatabaseManager
{
	public static class Extensions
	{
		public static int ToInt(this string valueString)
		{
			int retVal;
			// The TryParse result is ignored because a failed parse leaves retVal at 0, so "abc"
			// and "0" both give 0.
			int.TryParse(valueString, out retVal);

			return retVal;
		}

		public static int? ToNullableInt(this string valueString)
		{
			int returnValue;
			if (int.TryParse(valueString, out returnValue))
				return returnValue;
			else
				return null;
		}

		public static float ToFloat(this string valueString)
		{
			float retVal;
			// This TryParse overload uses the current culture, so a string such as "1,5" can parse
			// differently by locale.
			float.TryParse(valueString, out retVal);

			return retVal;
		}

		public static float? ToNullableFloat(this string valueString)
		{
			float returnValue;
			if (float.TryParse(valueString, out returnValue))
				return returnValue;
			else
				return null;
		}

		public static double ToDouble(this string valueString)
		{
			double retVal;
			double.TryParse(valueString, out retVal);

			return retVal;
		}

		public static decimal ToDecimal(this string valueString)
		{
			decimal retVal;
			decimal.TryParse(valueString, out retVal);

			return retVal;
		}
	}
}
