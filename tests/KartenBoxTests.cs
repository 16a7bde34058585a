/*
 * These xUnit tests check kartenBox directly. They cover a save-load-save round trip, where
 * answered cards come back in the order, which cards a level's working set takes, and when a
 * promotion is valid. The attribute makes every test in the assembly run one after another.
 */
using System;
using System.IO;
using System.Linq;
using Pauker;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pauker.Tests
{
	public class KartenBoxTests
	{
		/// <summary>
		/// n cards "v0".."vn-1" on level 0 with the given reach, plus one card on level 1, and the
		/// working set of level 0 in card order.
		/// </summary>
		internal static kartenBox makeBox(int n, int reach)
		{
			kartenBox box = new kartenBox(n + 1);
			for (int k = 0; k < n; k++)
				box.insertIndexedPair(k, "v" + k, "r" + k, 0, 9.9, reach, -1);
			// The card on level 1 gives the box a level above 0, so promotion from level 0 is
			// possible.
			box.insertIndexedPair(n, "oben", "top", 1, 9.9, 1, -1);
			box.generateWorkset();
			return box;
		}

		internal static void answerAll(kartenBox box, int n, bool result)
		{
			for (int k = 0; k < n; k++)
				box.evalCard(result);
		}

		/// <summary>
		/// Answers count cards right, checking that none of them is the given card, and then
		/// expects that card to be next.
		/// </summary>
		static void answerOthers(kartenBox box, String card, int count)
		{
			for (int k = 0; k < count; k++) {
				Assert.NotEqual(card, box.getCard()[0]);
				box.evalCard(true);
			}
			Assert.Equal(card, box.getCard()[0]);
		}

		[Fact]
		public void SaveLoadSaveGivesTheSameFile()
		{
			kartenBox box = makeBox(16, 1);
			box.set_actLevel(1);
			box.set_myBestLevel(1);
			box.set_nQuestions(7);
			box.generateWorkset();
			box.shuffle();
			// One wrong and five right answers give the saved box a non-initial state.
			box.evalCard(false);
			answerAll(box, 5, true);
			String a = Path.GetTempFileName();
			String b = Path.GetTempFileName();
			// Reach 2 and progress 3 must come back unchanged through loadFromFile.
			Assert.True(box.saveToFile(a, "1.0", 2, 3));

			kartenBox loaded = new kartenBox();
			long reach = 0;
			long progress = 0;
			Assert.True(loaded.loadFromFile(a, "1.0", ref reach, ref progress));
			Assert.Equal(2, reach);
			Assert.Equal(3, progress);
			Assert.True(loaded.saveToFile(b, "1.0", reach, progress));
			Assert.Equal(File.ReadAllBytes(a), File.ReadAllBytes(b));
			Assert.Equal(box.getCard(), loaded.getCard());
		}

		[Fact]
		public void WrongCardComesBackAtEvalDistanceRightCardGoesToTheEnd()
		{
			kartenBox box = makeBox(16, 0);
			String card = box.getCard()[0];
			box.evalCard(false);
			// 16 cards give Eval {8,4,2}; a malus of 1 takes Eval[1].
			answerOthers(box, card, 4);
			// Answered right now, the card moves behind all 15 others.
			box.evalCard(true);
			answerOthers(box, card, 15);
			box.evalCard(true);
			// The first four cards were now answered right twice; getCard skips them once.
			answerOthers(box, card, 11);
		}

		[Fact]
		public void WorksetHoldsTheCardsWhoseRangeCoversTheLevel()
		{
			kartenBox box = new kartenBox(5);
			box.insertIndexedPair(0, "nur0", "b", 0, 9.9, 0, -1);
			box.insertIndexedPair(1, "bis2", "b", 0, 9.9, 2, -1);
			box.insertIndexedPair(2, "ab1", "b", 1, 9.9, 2, -1);
			box.insertIndexedPair(3, "ab2", "b", 2, 9.9, 3, -1);
			box.insertIndexedPair(4, "exklusiv3", "b", 0, 9.9, 3, 3);
			box.set_nQuestions(LearningConstants.MAX_QUESTIONS);
			// Level 3 holds only exklusiv3, the card whose last argument is 3, even though the
			// range of ab2 reaches level 3.
			String[][] expected = { new[] { "nur0", "bis2" }, new[] { "bis2", "ab1" }, new[] { "bis2", "ab1", "ab2" }, new[] { "exklusiv3" } };
			for (int level = 0; level < expected.Length; level++) {
				box.set_actLevel(level);
				box.generateWorkset();
				// With nQuestions at its maximum and 0 passed, each card of the working set
				// appears as a question with its front.
				String[] fronts = box.generateTest(0).Select(q => q.question).OrderBy(f => f).ToArray();
				Assert.Equal(expected[level].OrderBy(f => f), fronts);
			}
		}

		[Fact]
		public void PromotionNeedsEveryCardKnownOnTheBestLevelBelowTheTop()
		{
			kartenBox box = makeBox(8, 1);
			// Eight right answers are not enough; sixteen are.
			answerAll(box, 8, true);
			Assert.False(box.promotionValid());
			answerAll(box, 8, true);
			Assert.True(box.promotionValid());
			// Promotion counts only on the best level, and here level 0 is below best level 1.
			box.set_myBestLevel(1);
			Assert.False(box.promotionValid());
			box.set_myBestLevel(0);
			box.evalCard(false);
			Assert.False(box.promotionValid());

			// A box with only level 0 has no level to move up to, so promotion is never valid.
			kartenBox top = new kartenBox(1);
			top.insertIndexedPair(0, "v", "r", 0, 9.9, 0, -1);
			top.generateWorkset();
			answerAll(top, 2, true);
			Assert.False(top.promotionValid());
		}
	}
}
