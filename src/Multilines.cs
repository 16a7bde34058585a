using System;
using System.Windows.Forms;

namespace Pauker
{
	public class Multilines : IDisposable
	{
		private Multilines()
		{
		}
		protected virtual void Dispose(System.Boolean disposing)
		{
			
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Plain Replace. A null A throws.
		/// </summary>
		public static String Convert(String A, String what, String how)
		{
			return A.Replace(what, how);
		}
		public static String Convert(String A, String what)
		{
			return Convert(A, what, "\r\n");
		}
		/// <summary>
		/// Turns both literal \N and \n escapes into Windows line breaks.
		/// </summary>
		public static String Convert(String A)
		{
			return A.Replace("\\N", "\r\n").Replace("\\n", "\r\n");
		}
	}
}
