using System;

namespace ZENVEVIO_Installer {
	class ConfigCode {
		private int Quersumme;
		private int Fueller;

		public int Kundennummer { get; set; }
		public int ProgBlock1 { get; set; }
		public int ProgBlock2 { get; set; }

		public bool Valid { get; private set; }

		public string Code { get; private set; }

		private ConfigCode() {
			Valid = true;
		}

		/// <summary>
		/// Validates a config code.
		/// </summary>
		/// <param name="code">The code (with or without hyphens, case insensitive).</param>
		/// <returns>A ConfigCode object with the parsed data.</returns>
		public static ConfigCode ValidateCode(string code) {
			ConfigCode cc = new ConfigCode();

			// Remove hyphens
			code = code.Replace("-", "");

			if (code.Length != 15) {
				cc.Valid = false;

				// Wrong length, pad with zeros
				code = code.PadLeft(15, '0');
			}

			String[] blocks = new String[5];
			// Zeros are stripped because '0' is only filler; the remaining characters are read in
			// base 35, where '1' has value 0 and '2' has value 1, so "21" is 1*35+0 = 35.
			blocks[0] = code.Substring(0,4).Replace("0","");
			blocks[1] = code.Substring(4,4).Replace("0","");
			blocks[2] = code.Substring(8,4).Replace("0","");
			blocks[3] = code.Substring(12,2).Replace("0","");
			blocks[4] = code.Substring(14,1);

			// If the last character is not a digit, TryParse leaves Fueller at 0.
			Int32.TryParse(blocks[4], out cc.Fueller);



			// Count the zeros
			int pad = 0;
			// Only the first 14 characters are counted; the filler digit itself is excluded.
			string codeBlock = code.Substring(0,14);
			for (int i = 0; i < codeBlock.Length; i++) {
				if (codeBlock[i] == '0') {
					pad++;
				}
			}

			if (pad != cc.Fueller) {
				cc.Valid = false;
			}

			// Only 1-9 and A-Z are valid in the base conversion; any other character, such as a
			// space or punctuation, throws ArgumentException and makes the code invalid.
			try {
				cc.Kundennummer = (int)ArbitraryToDecimalSystem(blocks[0].ToUpper(), -1);
				cc.ProgBlock1   = (int)ArbitraryToDecimalSystem(blocks[1].ToUpper(), -1);
				cc.ProgBlock2   = (int)ArbitraryToDecimalSystem(blocks[2].ToUpper(), -1);
				cc.Quersumme    = (int)ArbitraryToDecimalSystem(blocks[3].ToUpper(), -1);
			} catch (ArgumentException) {
				cc.Valid = false;
			}

			// Check Quersumme
			int calc_quersumme = 0;
			// The checksum is the digit sum of the decimal total, e.g. 35+10+2 = 47 gives 4+7 =
			// 11.
			codeBlock = String.Format("{0}", cc.Kundennummer + cc.ProgBlock1 + cc.ProgBlock2);
			for (int i = 0; i < codeBlock.Length; i++) {
				calc_quersumme += int.Parse(codeBlock[i].ToString());
			}

			if (calc_quersumme != cc.Quersumme) {
				cc.Valid = false;
			}

			if (cc.Valid) {
				// The second index counts the first inserted hyphen, which gives groups of 5-5-5.
				cc.Code = code.Insert(5, "-").Insert(11, "-");
			}

			return cc;
		}

		
		
		private const string Digits = "123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

		/// <summary>
		/// Converts a number of an arbitrary number system into a decimal number
		/// </summary>
		/// <param name="number">Number to convert</param>
		/// <param name="radix">Radix of the number to convert</param>
		/// <returns>The decimal value</returns>
		public static long ArbitraryToDecimalSystem(string number, int radix = -1) {
			// Any radix outside 2..35 falls back to base 35.
			if (radix == -1 || radix < 2 || radix > Digits.Length) {
				radix = Digits.Length;
			}

			// Nothing to convert
			if (string.IsNullOrEmpty(number)) {
				return 0;
			}

			//Create variables for result
			long result = 0;
			// For every character in the number
			long pow = 1;
			for (int i = number.Length - 1; i >= 0; i--) {
				char ch = number[i];

				// If negative
				if (i == 0 && ch == '-') {
					// Negate and break
					result = -result;
					break;
				}

				// Get the index in the alphabet
				int index = Digits.IndexOf(ch);
				if (index == -1) {
					//Character not in the alphabet, throw an exception
					throw new ArgumentException("Invalid character in the arbitrary numeral system number", "number");
				}
				// Convert the number
				result += index*pow;
				pow *= radix;
			}
			// Return the result
			return result;
		}
	}
}
