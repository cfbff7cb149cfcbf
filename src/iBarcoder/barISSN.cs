namespace iBarcoder
{
	/// <summary>
	/// Draws an ISSN as the EAN-13 of 977, its seven digits and 00, with "ISSN xxxx-xxxx" above
	/// the bars when text is on.
	/// </summary>
	internal class barISSN : barISBN
	{
		protected override string prepareData()
		{
			string data = issn();

			if(data == null) return null;
			return "977" + data.Substring(0, 7) + "00";
		}


		protected override string header()
		{
			string s = issn();
			return "ISSN " + s.Substring(0, 4) + "-" + s.Substring(4);
		}


		/// <summary>
		/// The eight-character ISSN with its mod-11 check (weights 8 down to 2, 10 written X), or
		/// null unless the data, hyphens aside, is 7 digits or 8 ending in that check.
		/// </summary>
		private string issn()
		{
			string data = mBarcode.data.Replace("-", "");
			int summ = 0;

			if(data.Length != 7 && data.Length != 8) return null;
			for(int i = 0; i < 7; i++)
			{
				if(data[i] < '0' || data[i] > '9') return null;
				summ += (data[i] - '0') * (8 - i);
			}

			int check = (11 - summ % 11) % 11;
			char c = (check == 10) ? 'X' : (char)(check + '0');

			if(data.Length == 8 && char.ToUpper(data[7]) != c) return null;
			return data.Substring(0, 7) + c;
		}


		protected override string getBarMark()
		{
			return "ISSN";
		}
	}
}
