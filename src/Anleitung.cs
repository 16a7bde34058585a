/*
 * Read-only window that shows a rich text file chosen by the caller through displayFile; the OK
 * button, also triggered by Enter, closes it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Pauker
{
	/// <summary>
	/// Summary description for Anleitung.
	/// </summary>
	public class Anleitung : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.RichTextBox richTextBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public Anleitung()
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
			okButton = new System.Windows.Forms.Button();
			richTextBox1 = new System.Windows.Forms.RichTextBox();
			SuspendLayout();
			okButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			okButton.Location = new System.Drawing.Point(610, 755);
			okButton.Name = "okButton";
			okButton.Size = new System.Drawing.Size(65, 23);
			okButton.TabIndex = 0;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += new System.EventHandler(okButton_Click);
			richTextBox1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left);
			richTextBox1.BackColor = System.Drawing.Color.WhiteSmoke;
			richTextBox1.ForeColor = System.Drawing.Color.Black;
			richTextBox1.Location = new System.Drawing.Point(18, 21);
			richTextBox1.Name = "richTextBox1";
			richTextBox1.ReadOnly = true;
			richTextBox1.Size = new System.Drawing.Size(656, 721);
			richTextBox1.TabIndex = 1;
			richTextBox1.Text = "";
			AcceptButton = okButton;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(64)))), ((System.Int32)(((System.Byte)(64)))), ((System.Int32)(((System.Byte)(64)))));
			ClientSize = new System.Drawing.Size(693, 790);
			Controls.Add(richTextBox1);
			Controls.Add(okButton);
			ForeColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(224)))), ((System.Int32)(((System.Byte)(224)))), ((System.Int32)(((System.Byte)(224)))));
			Name = "Anleitung";
			Text = "Anleitung";
			ResumeLayout(false);
		}
		/// <summary>
		/// LoadFile reads the file as RTF; on an IOException the user sees a message naming the
		/// file and the window closes.
		/// </summary>
		public void displayFile(System.String filename)
		{
			try
			{
				richTextBox1.LoadFile(filename);
			}
			catch (System.IO.IOException)
			{
				MessageBox.Show(("Fehler beim Lesen von " + filename), "IO Error!");
				Close();
			}
		}
		void okButton_Click(System.Object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Disposes the designer components before the base form, and the finally still runs the
		/// base dispose if that step throws.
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
