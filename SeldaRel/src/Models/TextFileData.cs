/*
 * Reads a whole response stream as text into Value; disposing the reader also closes the stream.
 */
using System.IO;

namespace SeldaRel.Models
{
	public class TextFileData : Services.ResponseData
	{
		public string Value { get; private set; }

		public override void ReadFromStream(Stream stream)
		{
			if (stream != null)
			{
				using (StreamReader sr = new StreamReader(stream))
				{
					this.Value = sr.ReadToEnd();
				}
			}
		}
	}
}
