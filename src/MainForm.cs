/*
 * The main learning window that ties the user's actions to one kartenBox. openFile loads a file
 * into a new box, taxes it when the file is older than the box's delay, and only then swaps it in;
 * showBox refreshes the title, status and spinners and calls nextCard. Learning runs nextCard,
 * then zeigen, then gewusst or nicht gewusst, which call evalCard and then nextCard again. The
 * level test goes from generateTest through the modal TestForm to evaluateTest, which either
 * promotes the box or calls testFailed. The box, file name and the two values read at load are
 * shared by all handlers and carried from open to save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Pauker
{
	/// <summary>
	/// The main window: opens and saves a box, shows its cards for learning and offers the level
	/// test, the level for review, the help and the debug window.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem dateiMenu;
		private System.Windows.Forms.ToolStripMenuItem oeffnenMenu;
		private System.Windows.Forms.ToolStripMenuItem speichernMenu;
		private System.Windows.Forms.ToolStripMenuItem speichernUnterMenu;
		private System.Windows.Forms.ToolStripMenuItem beendenMenu;
		private System.Windows.Forms.ToolStripMenuItem lernenMenu;
		private System.Windows.Forms.ToolStripMenuItem testMenu;
		private System.Windows.Forms.ToolStripMenuItem zuruecksetzenMenu;
		private System.Windows.Forms.ToolStripMenuItem hilfeMenu;
		private System.Windows.Forms.ToolStripMenuItem anleitungMenu;
		private System.Windows.Forms.ToolStripMenuItem debugMenu;
		private System.Windows.Forms.TextBox frageBox;
		private System.Windows.Forms.TextBox antwortBox;
		private System.Windows.Forms.Button zeigenButton;
		private System.Windows.Forms.Button gewusstButton;
		private System.Windows.Forms.Button nichtGewusstButton;
		private System.Windows.Forms.Button testButton;
		private System.Windows.Forms.Label levelLabel;
		private System.Windows.Forms.NumericUpDown levelUpDown;
		private System.Windows.Forms.Label fragenLabel;
		private System.Windows.Forms.NumericUpDown fragenUpDown;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;

		/// <summary>
		/// Null until openFile succeeds; the handlers that use it belong to controls that stay
		/// disabled until showBox enables them.
		/// </summary>
		internal kartenBox box;
		/// <summary>
		/// The file Speichern writes to; it changes only after a successful open or save.
		/// </summary>
		String fileName;
		/// <summary>
		/// This and progressInShuffle come from loadFromFile and are passed to saveToFile
		/// unchanged; this form never alters them.
		/// </summary>
		long defaultReachIntervall;
		long progressInShuffle;
		/// <summary>
		/// The raw back of the current card, kept until zeigen converts and shows it.
		/// </summary>
		String backSide;
		/// <summary>
		/// True while showBox sets the spinners; without it, opening a box would make
		/// levelUpDown_ValueChanged rebuild and reshuffle the loaded working set.
		/// </summary>
		bool showing;

		/// <summary>
		/// Starts with no box; every control that needs one stays disabled until a box is opened.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			menuStrip1 = new System.Windows.Forms.MenuStrip();
			dateiMenu = new System.Windows.Forms.ToolStripMenuItem();
			oeffnenMenu = new System.Windows.Forms.ToolStripMenuItem();
			speichernMenu = new System.Windows.Forms.ToolStripMenuItem();
			speichernUnterMenu = new System.Windows.Forms.ToolStripMenuItem();
			beendenMenu = new System.Windows.Forms.ToolStripMenuItem();
			lernenMenu = new System.Windows.Forms.ToolStripMenuItem();
			testMenu = new System.Windows.Forms.ToolStripMenuItem();
			zuruecksetzenMenu = new System.Windows.Forms.ToolStripMenuItem();
			hilfeMenu = new System.Windows.Forms.ToolStripMenuItem();
			anleitungMenu = new System.Windows.Forms.ToolStripMenuItem();
			debugMenu = new System.Windows.Forms.ToolStripMenuItem();
			frageBox = new System.Windows.Forms.TextBox();
			antwortBox = new System.Windows.Forms.TextBox();
			zeigenButton = new System.Windows.Forms.Button();
			gewusstButton = new System.Windows.Forms.Button();
			nichtGewusstButton = new System.Windows.Forms.Button();
			testButton = new System.Windows.Forms.Button();
			levelLabel = new System.Windows.Forms.Label();
			levelUpDown = new System.Windows.Forms.NumericUpDown();
			fragenLabel = new System.Windows.Forms.Label();
			fragenUpDown = new System.Windows.Forms.NumericUpDown();
			statusLabel = new System.Windows.Forms.Label();
			openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			menuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(levelUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(fragenUpDown)).BeginInit();
			SuspendLayout();
			menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {dateiMenu, lernenMenu, hilfeMenu});
			menuStrip1.Location = new System.Drawing.Point(0, 0);
			menuStrip1.Name = "menuStrip1";
			menuStrip1.Size = new System.Drawing.Size(600, 24);
			menuStrip1.TabIndex = 0;
			dateiMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {oeffnenMenu, speichernMenu, speichernUnterMenu, beendenMenu});
			dateiMenu.Name = "dateiMenu";
			dateiMenu.Text = "&Datei";
			oeffnenMenu.Name = "oeffnenMenu";
			oeffnenMenu.Text = "Ö&ffnen…";
			oeffnenMenu.Click += new System.EventHandler(oeffnenMenu_Click);
			speichernMenu.Enabled = false;
			speichernMenu.Name = "speichernMenu";
			speichernMenu.Text = "&Speichern";
			speichernMenu.Click += new System.EventHandler(speichernMenu_Click);
			speichernUnterMenu.Enabled = false;
			speichernUnterMenu.Name = "speichernUnterMenu";
			speichernUnterMenu.Text = "Speichern &unter…";
			speichernUnterMenu.Click += new System.EventHandler(speichernUnterMenu_Click);
			beendenMenu.Name = "beendenMenu";
			beendenMenu.Text = "&Beenden";
			beendenMenu.Click += new System.EventHandler(beendenMenu_Click);
			lernenMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {testMenu, zuruecksetzenMenu});
			lernenMenu.Enabled = false;
			lernenMenu.Name = "lernenMenu";
			lernenMenu.Text = "&Lernen";
			testMenu.Enabled = false;
			testMenu.Name = "testMenu";
			testMenu.Text = "&Test…";
			testMenu.Click += new System.EventHandler(testButton_Click);
			zuruecksetzenMenu.Name = "zuruecksetzenMenu";
			zuruecksetzenMenu.Text = "Lernstand &zurücksetzen";
			zuruecksetzenMenu.Click += new System.EventHandler(zuruecksetzenMenu_Click);
			hilfeMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {anleitungMenu, debugMenu});
			hilfeMenu.Name = "hilfeMenu";
			hilfeMenu.Text = "&Hilfe";
			anleitungMenu.Name = "anleitungMenu";
			anleitungMenu.Text = "&Anleitung";
			anleitungMenu.Click += new System.EventHandler(anleitungMenu_Click);
			debugMenu.Enabled = false;
			debugMenu.Name = "debugMenu";
			debugMenu.Text = "&Debug-Info";
			debugMenu.Click += new System.EventHandler(debugMenu_Click);
			frageBox.BackColor = System.Drawing.Color.WhiteSmoke;
			frageBox.Font = new System.Drawing.Font("Arial", 14F);
			frageBox.Location = new System.Drawing.Point(12, 36);
			frageBox.Multiline = true;
			frageBox.Name = "frageBox";
			frageBox.ReadOnly = true;
			frageBox.Size = new System.Drawing.Size(576, 110);
			frageBox.TabStop = false;
			antwortBox.BackColor = System.Drawing.Color.WhiteSmoke;
			antwortBox.Font = new System.Drawing.Font("Arial", 14F);
			antwortBox.Location = new System.Drawing.Point(12, 190);
			antwortBox.Multiline = true;
			antwortBox.Name = "antwortBox";
			antwortBox.ReadOnly = true;
			antwortBox.Size = new System.Drawing.Size(576, 110);
			antwortBox.TabStop = false;
			zeigenButton.Enabled = false;
			zeigenButton.Location = new System.Drawing.Point(12, 155);
			zeigenButton.Name = "zeigenButton";
			zeigenButton.Size = new System.Drawing.Size(140, 27);
			zeigenButton.TabIndex = 2;
			zeigenButton.Text = "Antwort &zeigen";
			zeigenButton.Click += new System.EventHandler(zeigenButton_Click);
			gewusstButton.Enabled = false;
			gewusstButton.Location = new System.Drawing.Point(12, 309);
			gewusstButton.Name = "gewusstButton";
			gewusstButton.Size = new System.Drawing.Size(140, 27);
			gewusstButton.TabIndex = 4;
			gewusstButton.Text = "&Gewusst";
			gewusstButton.Click += new System.EventHandler(gewusstButton_Click);
			nichtGewusstButton.Enabled = false;
			nichtGewusstButton.Location = new System.Drawing.Point(160, 309);
			nichtGewusstButton.Name = "nichtGewusstButton";
			nichtGewusstButton.Size = new System.Drawing.Size(140, 27);
			nichtGewusstButton.TabIndex = 5;
			nichtGewusstButton.Text = "&Nicht gewusst";
			nichtGewusstButton.Click += new System.EventHandler(nichtGewusstButton_Click);
			testButton.Enabled = false;
			testButton.Location = new System.Drawing.Point(448, 309);
			testButton.Name = "testButton";
			testButton.Size = new System.Drawing.Size(140, 27);
			testButton.TabIndex = 6;
			testButton.Text = "&Test";
			testButton.Click += new System.EventHandler(testButton_Click);
			levelLabel.Location = new System.Drawing.Point(12, 350);
			levelLabel.Name = "levelLabel";
			levelLabel.Size = new System.Drawing.Size(60, 20);
			levelLabel.Text = "Level:";
			levelUpDown.Enabled = false;
			levelUpDown.Location = new System.Drawing.Point(75, 348);
			levelUpDown.Maximum = new decimal(0);
			levelUpDown.Name = "levelUpDown";
			levelUpDown.Size = new System.Drawing.Size(60, 20);
			levelUpDown.TabIndex = 7;
			levelUpDown.ValueChanged += new System.EventHandler(levelUpDown_ValueChanged);
			fragenLabel.Location = new System.Drawing.Point(160, 350);
			fragenLabel.Name = "fragenLabel";
			fragenLabel.Size = new System.Drawing.Size(80, 20);
			fragenLabel.Text = "Testfragen:";
			fragenUpDown.Enabled = false;
			fragenUpDown.Location = new System.Drawing.Point(240, 348);
			fragenUpDown.Maximum = new decimal(LearningConstants.MAX_QUESTIONS);
			fragenUpDown.Minimum = new decimal(LearningConstants.MIN_QUESTIONS);
			fragenUpDown.Name = "fragenUpDown";
			fragenUpDown.Size = new System.Drawing.Size(60, 20);
			fragenUpDown.TabIndex = 8;
			fragenUpDown.Value = new decimal(LearningConstants.N_QUESTIONS);
			fragenUpDown.ValueChanged += new System.EventHandler(fragenUpDown_ValueChanged);
			statusLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			statusLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
			statusLabel.Location = new System.Drawing.Point(0, 386);
			statusLabel.Name = "statusLabel";
			statusLabel.Size = new System.Drawing.Size(600, 22);
			statusLabel.Text = "Keine Lernkartei geöffnet";
			openFileDialog1.Filter = "Lernkartei (*.kartei)|*.kartei|Alle Dateien (*.*)|*.*";
			saveFileDialog1.Filter = "Lernkartei (*.kartei)|*.kartei|Alle Dateien (*.*)|*.*";
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(600, 408);
			Controls.Add(statusLabel);
			Controls.Add(fragenUpDown);
			Controls.Add(fragenLabel);
			Controls.Add(levelUpDown);
			Controls.Add(levelLabel);
			Controls.Add(testButton);
			Controls.Add(nichtGewusstButton);
			Controls.Add(gewusstButton);
			Controls.Add(antwortBox);
			Controls.Add(zeigenButton);
			Controls.Add(frageBox);
			Controls.Add(menuStrip1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			MainMenuStrip = menuStrip1;
			Name = "MainForm";
			Text = "Lernkartei";
			menuStrip1.ResumeLayout(false);
			menuStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(levelUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(fragenUpDown)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
		/// <summary>
		/// Opens a box; on success it replaces the open one, which otherwise stays. A file last
		/// written longer ago than the level's delay pays the lazy tax.
		/// </summary>
		internal void openFile(String file)
		{
			// The file's age stands for the time since the last session; a file written 30 hours
			// ago gives 30.
			double hours = (DateTime.Now - File.GetLastWriteTime(file)).TotalHours;
			long reach = 0;
			long progress = 0;
			kartenBox neu = new kartenBox();
			// loadFromFile fills reach and progress through ref; when it fails, the method returns
			// before any field changes, so the open box and its controls stay as they were.
			if (!neu.loadFromFile(file, Application.ProductVersion, ref reach, ref progress))
				return;
			// The hours are capped at MAX_LAZY_HOURS, so any longer absence is taxed as if it
			// lasted exactly that long.
			if (hours > neu.get_actDelay())
				neu.delayPromotion(Math.Min(hours, LearningConstants.MAX_LAZY_HOURS) * LearningConstants.LAZY_HOUR_TAX);
			// The new box is swapped in only after loading and taxing are done.
			box = neu;
			fileName = file;
			defaultReachIntervall = reach;
			progressInShuffle = progress;
			showBox();
		}
		/// <summary>
		/// Saves the box; on success the file becomes the current one.
		/// </summary>
		internal void saveFile(String file)
		{
			// On failure the file name and title keep their old values.
			if (box.saveToFile(file, Application.ProductVersion, defaultReachIntervall, progressInShuffle)) {
				fileName = file;
				Text = "Lernkartei - " + Path.GetFileName(fileName);
			}
		}
		/// <summary>
		/// Shows the box's title, levels and next card, and enables the controls that need a box.
		/// </summary>
		void showBox()
		{
			Text = "Lernkartei - " + Path.GetFileName(fileName);
			statusLabel.Text = "Level " + box.get_actLevel() + " von " + box.get_maxLevel() + ", bestes Level " + box.get_myBestLevel();
			showing = true;
			// Maximum is set before Value because NumericUpDown throws when Value is above
			// Maximum; the user can pick only levels up to the best one reached.
			levelUpDown.Maximum = box.get_myBestLevel();
			levelUpDown.Value = box.get_actLevel();
			// This raises fragenUpDown_ValueChanged, which writes the same value back into the
			// box.
			fragenUpDown.Value = box.get_nQuestions();
			showing = false;
			speichernMenu.Enabled = speichernUnterMenu.Enabled = lernenMenu.Enabled = debugMenu.Enabled = true;
			zeigenButton.Enabled = levelUpDown.Enabled = fragenUpDown.Enabled = true;
			nextCard();
		}
		/// <summary>
		/// Shows the front of the next card; the answer buttons wait until its back is shown, and
		/// the test is offered exactly when the box allows a promotion.
		/// </summary>
		void nextCard()
		{
			String[] karte = box.getCard();
			frageBox.Text = Multilines.Convert(karte[0]);
			backSide = karte[1];
			antwortBox.Text = "";
			// A card can be graded only after zeigen has shown its back.
			gewusstButton.Enabled = nichtGewusstButton.Enabled = false;
			testButton.Enabled = testMenu.Enabled = box.promotionValid();
		}
		void zeigenButton_Click(System.Object sender, System.EventArgs e)
		{
			antwortBox.Text = Multilines.Convert(backSide);
			gewusstButton.Enabled = nichtGewusstButton.Enabled = true;
		}
		void gewusstButton_Click(System.Object sender, System.EventArgs e)
		{
			box.evalCard(true);
			nextCard();
		}
		void nichtGewusstButton_Click(System.Object sender, System.EventArgs e)
		{
			box.evalCard(false);
			nextCard();
		}
		/// <summary>
		/// Another level for review: its working set is built anew and shuffled.
		/// </summary>
		void levelUpDown_ValueChanged(System.Object sender, System.EventArgs e)
		{
			// Skips the changes that showBox makes itself.
			if (showing)
				return;
			// The order matters: the level must be set before its working set is built, and the
			// set must exist before it can be shuffled.
			box.set_actLevel((int)levelUpDown.Value);
			box.generateWorkset();
			box.shuffle();
			showBox();
		}
		void fragenUpDown_ValueChanged(System.Object sender, System.EventArgs e)
		{
			box.set_nQuestions((int)fragenUpDown.Value);
		}
		void testButton_Click(System.Object sender, System.EventArgs e)
		{
			// The result is null when there are no cards to test.
			Question2[] test = box.generateTest(LearningConstants.PROZ_REVERS_QUESTIONS);
			if (test == null) {
				MessageBox.Show("Es gibt keine Karten zum Testen.", "Test");
				return;
			}
			TestForm form = new TestForm(test);
			// Blocks until TestForm closes; questions left unanswered keep currentAnswer -1 and
			// count as wrong.
			form.ShowDialog();
			int score;
			if (evaluateTest(test, out score))
				MessageBox.Show("Test bestanden: " + score + " %\n\nNeues Level: " + box.get_actLevel(), "Test");
			else
				MessageBox.Show("Test nicht bestanden: " + score + " %", "Test");
		}
		/// <summary>
		/// Scores the answered test as correct × 100 / questions. At least TEST_THRESHOLD moves the
		/// box up one level; below it the working set is marked as failed.
		/// </summary>
		internal bool evaluateTest(Question2[] test, out int score)
		{
			int correct = 0;
			foreach (Question2 q in test) {
				// correctAnswer is the position where TestForm displayed answer[0].
				if (q.currentAnswer == q.correctAnswer)
					correct++;
			}
			// Integer division truncates, so 9 of 10 gives 90 and 2 of 3 gives 66.
			score = correct * 100 / test.Length;
			if (score < LearningConstants.TEST_THRESHOLD) {
				// On failure the level stays; only the next card is shown, without calling
				// showBox.
				box.testFailed();
				nextCard();
				return false;
			}
			int a = box.get_actLevel();
			// Promotion raises both the level and the best level to a+1, so levelUpDown's Maximum
			// grows in showBox; for example, level 0 becomes 1 with a best level of 1.
			box.set_actLevel(a + 1);
			box.set_myBestLevel(a + 1);
			// The working set of the new level must exist before prepareNewLevel and shuffle act
			// on it.
			box.generateWorkset();
			box.prepareNewLevel();
			box.shuffle();
			showBox();
			return true;
		}
		void zuruecksetzenMenu_Click(System.Object sender, System.EventArgs e)
		{
			if (MessageBox.Show("Soll der Lernstand wirklich zurückgesetzt werden?", "Lernstand zurücksetzen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
				box.reset();
				showBox();
			}
		}
		void oeffnenMenu_Click(System.Object sender, System.EventArgs e)
		{
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
				openFile(openFileDialog1.FileName);
		}
		void speichernMenu_Click(System.Object sender, System.EventArgs e)
		{
			// fileName is set here because Speichern is enabled only after a box was opened.
			saveFile(fileName);
		}
		void speichernUnterMenu_Click(System.Object sender, System.EventArgs e)
		{
			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
				saveFile(saveFileDialog1.FileName);
		}
		void beendenMenu_Click(System.Object sender, System.EventArgs e)
		{
			Close();
		}
		/// <summary>
		/// displayFile closes the window itself when the file cannot be read; then it is not shown.
		/// </summary>
		void anleitungMenu_Click(System.Object sender, System.EventArgs e)
		{
			Anleitung anleitung = new Anleitung();
			anleitung.displayFile(Path.Combine(Application.StartupPath, "Anleitung.rtf"));
			if (!anleitung.IsDisposed)
				anleitung.ShowDialog();
		}
		/// <summary>
		/// The level values of the box and a line "k: front | back" for each card.
		/// </summary>
		internal String debugText()
		{
			String t = "actLevel: " + box.get_actLevel() + "\r\n";
			t += "maxLevel: " + box.get_maxLevel() + "\r\n";
			t += "myBestLevel: " + box.get_myBestLevel() + "\r\n";
			t += "nQuestions: " + box.get_nQuestions() + "\r\n";
			t += "actDelay: " + box.get_actDelay() + "\r\n\r\n";
			// lastpos is inclusive, so k runs from 0 through the index of the last card.
			for (int k = 0; k <= box.lastpos(); k++) {
				String[] karte = box.getIndexedCard(k);
				t += k + ": " + karte[0] + " | " + karte[1] + "\r\n";
			}
			return t;
		}
		void debugMenu_Click(System.Object sender, System.EventArgs e)
		{
			debugInfo info = new debugInfo();
			info.setText(debugText());
			info.ShowDialog();
		}
	}
}
