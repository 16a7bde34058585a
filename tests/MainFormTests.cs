/*
 * These tests drive MainForm and TestForm without a message loop. Boxes are saved to temp files
 * and reopened with a chosen file age to check the lazy tax. The test dialog is answered by
 * clicking its controls to check the 90 percent threshold. The shipped manual and sample box are
 * read from the test output folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Pauker;
using Xunit;

namespace Pauker.Tests
{
	public class MainFormTests
	{
		static readonly String outputDir = AppDomain.CurrentDomain.BaseDirectory;

		/// <summary>
		/// Saves the box and opens the file in a new main window, last written the given hours ago.
		/// </summary>
		static MainForm openBox(kartenBox box, double hoursAgo)
		{
			String file = Path.GetTempFileName();
			Assert.True(box.saveToFile(file, Application.ProductVersion, 2, 0));
			// The file is backdated so that openFile computes hoursAgo as the time since the last
			// session.
			File.SetLastWriteTime(file, DateTime.Now.AddHours(-hoursAgo));
			MainForm form = new MainForm();
			form.openFile(file);
			return form;
		}

		/// <summary>
		/// Answers the test through the dialog: the first wrong questions with another position,
		/// the others with the one where answer[0] is shown.
		/// </summary>
		static void takeTest(Question2[] test, int wrong)
		{
			TestForm dialog = new TestForm(test);
			// Show rather than ShowDialog lets the test click the controls; sorting by Top gives
			// positions k, since TestForm places button k at 112 + k*44.
			dialog.Show();
			RadioButton[] answers = dialog.Controls.OfType<RadioButton>().OrderBy(r => r.Top).ToArray();
			Button weiter = dialog.Controls.OfType<Button>().Single();
			for (int k = 0; k < test.Length; k++) {
				Question2 q = test[k];
				Assert.Equal(q.answer[0], answers[q.correctAnswer].Text);
				// A wrong answer picks the next position, wrapping around the number of answers.
				answers[k < wrong ? (q.correctAnswer + 1) % q.answer.Length : q.correctAnswer].Checked = true;
				weiter.PerformClick();
			}
			// Closing after the last question disposes the modeless dialog.
			Assert.True(dialog.IsDisposed);
		}

		[Fact]
		public void LazyTaxLowersKnownCardsOnlyAfterTheLevelDelay()
		{
			kartenBox box = KartenBoxTests.makeBox(60, 1);
			// 120 right answers for 60 cards make promotion valid, as sixteen do for eight.
			KartenBoxTests.answerAll(box, 120, true);
			Assert.True(openBox(box, 1).box.promotionValid());
			// 504 hours lie beyond the level's delay, so the tax removes the promotion, while 1
			// hour does not.
			Assert.False(openBox(box, 21 * 24).box.promotionValid());
		}

		[Fact]
		public void LevelTestPromotesFromNinetyPercent()
		{
			kartenBox box = KartenBoxTests.makeBox(16, 1);
			box.set_nQuestions(10);
			KartenBoxTests.answerAll(box, 32, true);
			int score;

			MainForm form = openBox(box, 0);
			Question2[] test = form.box.generateTest(LearningConstants.PROZ_REVERS_QUESTIONS);
			Assert.Equal(10, test.Length);
			// Two wrong of ten give 80, below the threshold; the level stays 0 and testFailed
			// leaves no promotion.
			takeTest(test, 2);
			Assert.False(form.evaluateTest(test, out score));
			Assert.Equal(80, score);
			Assert.Equal(0, form.box.get_actLevel());
			Assert.False(form.box.promotionValid());

			// Each open loads a fresh copy from the unchanged in-memory box, so the failed test
			// above does not carry over.
			form = openBox(box, 0);
			test = form.box.generateTest(LearningConstants.PROZ_REVERS_QUESTIONS);
			takeTest(test, 1);
			Assert.True(form.evaluateTest(test, out score));
			Assert.Equal(90, score);
			Assert.Equal(1, form.box.get_actLevel());
			Assert.Equal(1, form.box.get_myBestLevel());
		}

		[Fact]
		public void AnleitungShowsTheShippedManual()
		{
			Anleitung anleitung = new Anleitung();
			anleitung.displayFile(Path.Combine(outputDir, "Anleitung.rtf"));
			Assert.Contains("Antwort zeigen", anleitung.Controls.OfType<RichTextBox>().Single().Text);
		}

		[Fact]
		public void DebugTextOfTheSampleBoxListsItsLevelsAndCards()
		{
			MainForm form = new MainForm();
			form.openFile(Path.Combine(outputDir, "Beispiel.kartei"));
			String text = form.debugText();
			Assert.Contains("actLevel: 0\r\nmaxLevel: 2\r\nmyBestLevel: 0\r\nnQuestions: 25\r\n", text);
			Assert.Contains("\r\n5: Guten Morgen!\\n(Gruß am Vormittag) | Good morning!\r\n", text);
			Assert.EndsWith("\r\n11: Geduld | patience\r\n", text);
		}
	}
}
