using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Pauker
{
	/// <summary>
	/// The multiple-choice level test: shows the questions one after another, each with its
	/// answers in a shuffled order, and keeps the chosen position in currentAnswer.
	/// </summary>
	public class TestForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label fortschrittLabel;
		private System.Windows.Forms.TextBox frageBox;
		private System.Windows.Forms.RadioButton[] antwortButtons;
		private System.Windows.Forms.Button weiterButton;

		Question2[] test;
		int aktuell;
		Random rnd = new Random();

		/// <summary>
		/// Every question starts unanswered (-1), so one the window is closed on counts as wrong.
		/// </summary>
		public TestForm(Question2[] fragen)
		{
			InitializeComponent();
			test = fragen;
			foreach (Question2 q in test)
				q.currentAnswer = -1;
			showQuestion();
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			fortschrittLabel = new System.Windows.Forms.Label();
			frageBox = new System.Windows.Forms.TextBox();
			antwortButtons = new System.Windows.Forms.RadioButton[LearningConstants.N_ANSWERS];
			weiterButton = new System.Windows.Forms.Button();
			SuspendLayout();
			fortschrittLabel.Location = new System.Drawing.Point(12, 9);
			fortschrittLabel.Name = "fortschrittLabel";
			fortschrittLabel.Size = new System.Drawing.Size(476, 20);
			frageBox.BackColor = System.Drawing.Color.WhiteSmoke;
			frageBox.Font = new System.Drawing.Font("Arial", 12F);
			frageBox.Location = new System.Drawing.Point(12, 32);
			frageBox.Multiline = true;
			frageBox.Name = "frageBox";
			frageBox.ReadOnly = true;
			frageBox.Size = new System.Drawing.Size(476, 70);
			frageBox.TabStop = false;
			for (int k = 0; k < antwortButtons.Length; k++) {
				antwortButtons[k] = new System.Windows.Forms.RadioButton();
				antwortButtons[k].Location = new System.Drawing.Point(12, 112 + k * 44);
				antwortButtons[k].Name = "antwortButton" + k;
				antwortButtons[k].Size = new System.Drawing.Size(476, 40);
				antwortButtons[k].TabIndex = k;
				Controls.Add(antwortButtons[k]);
			}
			weiterButton.Location = new System.Drawing.Point(398, 336);
			weiterButton.Name = "weiterButton";
			weiterButton.Size = new System.Drawing.Size(90, 27);
			weiterButton.TabIndex = LearningConstants.N_ANSWERS;
			weiterButton.Text = "&Weiter";
			weiterButton.Click += new System.EventHandler(weiterButton_Click);
			AcceptButton = weiterButton;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(500, 375);
			Controls.Add(weiterButton);
			Controls.Add(frageBox);
			Controls.Add(fortschrittLabel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			Name = "TestForm";
			Text = "Test";
			ResumeLayout(false);
			PerformLayout();
		}
		/// <summary>
		/// Shows the answers of the current question in a shuffled order; correctAnswer is the
		/// position where answer[0] is shown.
		/// </summary>
		void showQuestion()
		{
			Question2 q = test[aktuell];
			fortschrittLabel.Text = "Frage " + (aktuell + 1) + " von " + test.Length;
			frageBox.Text = q.question;
			int[] reihenfolge = new int[q.answer.Length];
			for (int k = 0; k < reihenfolge.Length; k++) {
				int j = rnd.Next(k + 1);
				reihenfolge[k] = reihenfolge[j];
				reihenfolge[j] = k;
			}
			for (int k = 0; k < antwortButtons.Length; k++) {
				antwortButtons[k].Checked = false;
				antwortButtons[k].Visible = k < reihenfolge.Length;
				if (k < reihenfolge.Length) {
					antwortButtons[k].Text = q.answer[reihenfolge[k]];
					if (reihenfolge[k] == 0)
						q.correctAnswer = k;
				}
			}
		}
		/// <summary>
		/// Keeps the chosen position and goes on; after the last question the window closes.
		/// </summary>
		void weiterButton_Click(System.Object sender, System.EventArgs e)
		{
			for (int k = 0; k < antwortButtons.Length; k++) {
				if (antwortButtons[k].Checked)
					test[aktuell].currentAnswer = k;
			}
			aktuell++;
			if (aktuell < test.Length) {
				showQuestion();
			} else {
				DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();
			}
		}
	}
}
