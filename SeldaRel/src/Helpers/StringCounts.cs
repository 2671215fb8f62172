using System.Collections.Generic;

namespace SeldaRel.Helpers
{
	/// <summary>
	/// The indexer hides the base one, so reading a missing key gives 0 instead of throwing. Access
	/// through a Dictionary reference still uses the base indexer.
	/// </summary>
	public class StringCounts : Dictionary<string, int>
	{
		/// <returns>The count for given string; or 0, if no value stored for that string</returns>
		public new int this[string s]
		{
			get
			{
				int result = 0;
				base.TryGetValue(s, out result);
				return result;
			}

			set
			{
				base[s] = value;
			}
		}
	}
}
