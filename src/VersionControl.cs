/*
 * Parses dotted version strings into integer arrays and compares them, treating missing trailing
 * parts as zero.
 */
using System;
using System.Windows.Forms;

namespace Pauker
{
	public class VersionControl
	{
		/// <summary>
		/// Keeps digits and dots up to the first other character, which ends parsing and adds a
		/// zero part: "1.2b3" gives [1, 2, 0], "1.2" gives [1, 2]. Empty parts, as in "1..2" or an
		/// empty string, become 0.
		/// </summary>
		public static int[] StringToVersion(String version)
		{
			String digits = "";
			bool invalid = false;
			for (int i = 0; i < version.Length && !invalid; i++) {
				char c = version[i];
				switch (c) { // '0' - '9'
				case '.':
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					{
						digits += c;
					}
					break;
				default:
					// hat was anderes als einen int eingeschaltet
					digits += ".0"; // immer die niedrigste Version
					invalid = true;
					break;
				}

			}

			String[] parts = digits.Split('.');
			int[] numbers = new int[parts.Length];
			for (int i = 0; i < parts.Length; i++) {
				if (parts[i] == "")
					numbers[i] = 0;
				else
					numbers[i] = System.Convert.ToInt32(parts[i]);
			}
			return numbers;
		}

		public static int CompareVersion(String v1, String v2)
		{
			return CompareVersion(StringToVersion(v1), StringToVersion(v2));
		}
		public static int CompareVersion(String v1, int[] v2)
		{
			return CompareVersion(StringToVersion(v1), v2);
		}
		public static int CompareVersion(int[] v1, String v2)
		{
			return CompareVersion(v1, StringToVersion(v2));
		}
		/// <summary>
		/// Compares part by part from the left, so [1, 10] beats [1, 9]; if one array is a prefix
		/// of the other, the longer wins only when a remaining part is nonzero, so [1, 2] equals
		/// [1, 2, 0].
		/// </summary>
		public static int CompareVersion(int[] v1, int[] v2)
		{
			// return: 
			//	   0 <=> gleiche version
			//		1 <=> v1 ist aktueller als v2
			// 	  -1 <=> v2 ist aktueller als v1
			int len1 = v1.Length;
			int len2 = v2.Length;
			int maxlen = (len1 < len2 ) ? len1 : len2;
			for (int n = 0; n < maxlen; n++) {
				if (v1[n] != v2[n]) {
					return (v1[n] < v2[n]) ? -1 : 1;
				}
			}
			if (len1 == len2)
				return 0;
			if (len1 > len2) {
				for (int n = maxlen; n < len1; n++)
					if (v1[n] != 0)
						return 1;
				return 0; // Rest der Versionsnummer ist mit 0!
			} else {
				for (int n = maxlen; n < len2; n++)
					if (v2[n] != 0)
						return -1;
				return 0; // Rest der Versionsnummer ist mit 0!
			}
		}
	}
}
