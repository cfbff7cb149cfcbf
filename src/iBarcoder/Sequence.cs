using System;
using System.Globalization;
using System.IO;

namespace iBarcoder
{
	/// <summary>
	/// Gives each printed label or exported file its own barcode data: a number counted up
	/// between a fixed preamble and postamble, or the lines of a text file. Saved with the
	/// barcode, so every part is serializable.
	/// </summary>
	[Serializable]
	public class Sequence
	{
		public bool enabled;
		public counterMode mode;
		public Counter counter = new Counter();
		public TextFile textFile = new TextFile();

		public Sequence(string data)
		{
			counter.data = data;
		}

		/// <summary>
		/// A copy that shares no part with this sequence, so a cloned barcode counts on its own.
		/// </summary>
		public Sequence copy()
		{
			Sequence s = (Sequence)MemberwiseClone();
			s.counter = counter.copy();
			s.textFile = textFile.copy();
			return s;
		}

		/// <summary>
		/// The data for the 1-based label index, or null past the end of the text file.
		/// </summary>
		public string getNextCode(int index)
		{
			if(mode == counterMode.counter)
			{
				// An empty start number counts from 0. The number keeps the start number's width,
				// so "0099" goes on as "0100".
				decimal number;
				decimal.TryParse(counter.startNumber, NumberStyles.None, CultureInfo.InvariantCulture, out number);
				number += ((index - 1) / counter.sameValue) * counter.increment;
				return counter.preamble + number.ToString(CultureInfo.InvariantCulture).PadLeft(counter.startNumber.Length, '0') + counter.postamble;
			}

			string[] lines = readLines();
			int line = textFile.start + index - 1;

			if(line < 0 || line >= lines.Length) return null;
			return lines[line];
		}

		/// <summary>
		/// Reads the text file and keeps its line count in textFile.count, which caps the export
		/// indexes.
		/// </summary>
		public int countData()
		{
			textFile.count = readLines().Length;
			return textFile.count;
		}

		// A file that is not there (no path chosen yet) has no lines.
		private string[] readLines()
		{
			if(!File.Exists(textFile.path)) return new string[0];
			return File.ReadAllLines(textFile.path);
		}

		[Serializable]
		public class Counter
		{
			public string preamble = "";
			public string startNumber = "";
			public string postamble = "";
			public int increment = 1;
			// How many labels in a row print the same number.
			public int sameValue = 1;
			// The data last split, so that setting it again keeps the parts the user typed since.
			private string split;

			public Counter copy()
			{
				return (Counter)MemberwiseClone();
			}

			/// <summary>
			/// Splits data around its last run of digits: "AB0012CD" gives "AB", "0012" and "CD".
			/// Data without a digit is all preamble. The same data as last time changes nothing.
			/// </summary>
			public string data
			{
				set
				{
					if(value == split) return;
					split = value;
					int end = value.Length;
					while(end > 0 && (value[end - 1] < '0' || value[end - 1] > '9')) end--;
					if(end == 0) end = value.Length;
					int start = end;
					while(start > 0 && value[start - 1] >= '0' && value[start - 1] <= '9') start--;

					preamble = value.Substring(0, start);
					startNumber = value.Substring(start, end - start);
					postamble = value.Substring(end);
				}
			}
		}

		[Serializable]
		public class TextFile
		{
			public string path = "";
			// 0-based number of the first line used.
			public int start;
			// Line count as countData last read it.
			public int count;

			public TextFile copy()
			{
				return (TextFile)MemberwiseClone();
			}
		}
	}
}
