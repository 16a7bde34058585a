/*
 * Static helpers that replace text sequences, by default with a Windows line break; no instance
 * can be created outside the class.
 */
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
		/// Plain Replace. A null text throws.
		/// </summary>
		public static String Convert(String text, String what, String how)
		{
			return text.Replace(what, how);
		}
		public static String Convert(String text, String what)
		{
			return Convert(text, what, "\r\n");
		}
		/// <summary>
		/// Replaces the literal backslash sequences \N and \n with CRLF.
		/// </summary>
		public static String Convert(String text)
		{
			return text.Replace("\\N", "\r\n").Replace("\\n", "\r\n");
		}
	}
}
