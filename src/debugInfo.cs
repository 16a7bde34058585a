/*
 * Fixed-size window whose read-only, vertically scrolling text box fills it; setText replaces the
 * whole shown text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Pauker
{
	/// <summary>
	/// Summary description for debugInfo.
	/// </summary>
	public class debugInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public debugInfo()
		{
			InitializeComponent();
		}
		void DisposeComponents()
		{
			if (components != null)
			{
				components.Dispose();
			}
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			textBox1 = new System.Windows.Forms.TextBox();
			SuspendLayout();
			textBox1.BackColor = System.Drawing.Color.WhiteSmoke;
			textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			textBox1.Location = new System.Drawing.Point(0, 0);
			textBox1.Multiline = true;
			textBox1.Name = "textBox1";
			textBox1.ReadOnly = true;
			textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			textBox1.Size = new System.Drawing.Size(1284, 874);
			textBox1.TabIndex = 0;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(1284, 874);
			Controls.Add(textBox1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			Name = "debugInfo";
			Text = "debugInfo";
			ResumeLayout(false);
			PerformLayout();
		}
		public void setText(System.String t)
		{
			textBox1.Text = t;
		}

		/// <summary>
		/// Disposing first releases the designer components, then the base form in a finally, so
		/// the base dispose runs even if the first step throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					DisposeComponents();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
