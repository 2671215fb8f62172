using System;

namespace SeldaRel.Helpers
{
	/// <summary>
	/// Useful data manipulation routines.
	/// </summary>
	public static class DataHelper
	{
		/// <summary>
		/// Keeps only the rating code before the first space, in upper case. For example, "pg-13 V
		/// L" becomes "PG-13". Null or empty input gives null.
		/// </summary>
		public static string GetRating(string rating)
		{
			string converted = null;
			if (!string.IsNullOrEmpty(rating))
			{
				//Default to use the full rating
				converted = rating.ToUpper();
				int spaceIndex = rating.IndexOf(" ");
				// A space at index 0 fails this test, so the whole string is kept, upper-cased.
				if (spaceIndex > 0)
				{
					//Use only the letter rating.  The rating format can be [letter] without additional information.
					//	examples: "PG-13 V L S D"; "R V L S D"
					converted = rating.Substring(0, spaceIndex).ToUpper();
				}
			}
			return converted;
		}

		/// <summary>
		/// Null or empty input gives DateTime.MinValue rather than throwing. Malformed text still
		/// makes DateTime.Parse throw.
		/// </summary>
		public static DateTime ConvertToDateTime(string datetime)
		{
			var converted = default(DateTime);

			//Example datetime format: 2013-12-09T18:00:00-05:00
			//DateTime.Parse() will convert the time to local time.
			if (!string.IsNullOrEmpty(datetime))
			{
				converted = DateTime.Parse(datetime);
			}

			return converted;
		}
	}
}
