/*
 * Shared static settings for learning, plus a number format with '.' as decimal separator for
 * writing and parsing doubles independently of the user's culture.
 */
using System;
using System.Windows.Forms;

namespace Pauker
{
	class LearningConstants : IDisposable
	{
		public static int LIST_CHUNK = 10;
		public static int TEST_THRESHOLD = 90;
		public static int PROZ_REVERS_QUESTIONS = 40;
		public static int N_ANSWERS = 5;
		public static int MAX_QUESTIONS = 50;
		public static int MIN_QUESTIONS = 5;
		public static int N_QUESTIONS = 25;
		public static int MAX_LEVEL = 100;
		/// <summary>
		/// Initialized in textual order after MAX_LEVEL, so it is 101.
		/// </summary>
		public static int EXCL_INIT = MAX_LEVEL + 1;

		public static double WAITING_HOURS = 9.9;
		public static double MAX_LAZY_HOURS = 504;
		/// <summary>
		/// MAX_LAZY_HOURS is a double, so this is 25 / 504, about 0.0496, not integer division.
		/// </summary>
		public static double LAZY_HOUR_TAX = 25 / MAX_LAZY_HOURS;

		private LearningConstants()
		{
		}
		protected virtual void Dispose(bool disposing)
		{
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}

internal class DoubleInfoProvider
{
    public System.Globalization.NumberFormatInfo Info;
    public DoubleInfoProvider()
    {
        Info = new System.Globalization.NumberFormatInfo();
        Info.NumberDecimalSeparator = ".";
        Info.NumberGroupSeparator = ",";

        Info.NumberGroupSizes = new[] { 3 };
    }

}
