/*
 * Holds a box of learning cards and the working set drawn from it for the current level. Cards are
 * stored by index via insertIndexedPair or loadFromFile; generateWorkset picks the level's cards
 * into vCard and sizes Eval, and shuffle reorders them. getCard serves the front card, skipping
 * cards with negative malus, and evalCard scores the answer and moves that card back. saveToFile
 * and loadFromFile keep one value per line in a fixed order.
 */
using System;
using System.Runtime;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Pauker
{
	public class kartenBox : IDisposable
	{
		int nCards;
		/// <summary>
		/// Count of vCard, kept equal to vCard.Count; loops over vCard trust it.
		/// </summary>
		int nvCard;
		int nEval;
		int actLevel;
		int maxLevel;
		int myBestLevel;
		int nQuestions;

		Random rnd;

		/// <summary>
		/// All cards, indexed by Nr; ids must lie in 0..nCards-1.
		/// </summary>
		card[] Card;
		/// <summary>
		/// Working set in question order; index 0 is the card getCard returns and evalCard scores.
		/// </summary>
		List<card> vCard;
		/// <summary>
		/// Distances a missed card moves back, largest first, e.g. {8, 4, 2} for 16 cards.
		/// </summary>
		int[] Eval;
		/// <summary>
		/// Per level, 1 once a card names it as exclusive, else 0.
		/// </summary>
		int[] LevelIsExclusive;

		DoubleInfoProvider doubleFormat;
		double[] LevelTestDelay;

		public kartenBox(int n)
		{
			createEmptyObject();
			nCards = n;
			Card = new card[n];
			for (int k = 0; k < n; k++)
				Card[k] = null;
		}
		public kartenBox()
		{
			createEmptyObject();
		}
		/// <summary>
		/// Resets to an empty box with default delays and no exclusive levels; loadFromFile calls
		/// it before reading.
		/// </summary>
		public void createEmptyObject() {
			nCards = 0;
			nvCard = 0;
			actLevel = 0;
			maxLevel = 0;
			myBestLevel = 0;
			nEval = 0;
			nQuestions = LearningConstants.N_QUESTIONS;
			Card = null;
			Eval = null;
			vCard = null;
			LevelIsExclusive = new int[LearningConstants.MAX_LEVEL];
			LevelTestDelay = new double[LearningConstants.MAX_LEVEL];
			for (int k = 0; k < LearningConstants.MAX_LEVEL; k++) {
				LevelIsExclusive[k] = 0;
				LevelTestDelay[k] = LearningConstants.WAITING_HOURS;
			}
			rnd = new Random();
			doubleFormat = new DoubleInfoProvider();
		}
		public void calculateEval(int n)
		{
			if (Eval != null)
				Eval = null;
			if (n < 2) {
				nEval = 2;
				Eval = new int[2];
				Eval[0] = 0;
				Eval[1] = 0;
				return;
			}
			// j is floor(log2 n) - 1, filled from the back with 2, 4, 8: n = 16 gives {8, 4, 2}, n
			// = 2 or 3 an empty table.
			int j = ((int)(Math.Log(n) / Math.Log(2))) - 1;
			nEval = j;
			Eval = new int[j];
			for (int k = 0, i = -1; k < nEval; k++, i--) {
				Eval[nEval + i] = 2 << k;
			}
		}
		/// <summary>
		/// Fresh bonus, malus and lastAnswer; maxLevel grows to the highest l, and d overwrites
		/// level l's delay, so the last card inserted for a level decides it.
		/// </summary>
		public void insertIndexedPair(int id, string f, string b, int l, double d, int r, int ex)
		{
			Card[id] = new card();
			Card[id].Nr = id;
			Card[id].frontSide = f;
			Card[id].backSide = b;
			Card[id].level = l;
			Card[id].bonus = 0;
			Card[id].malus = 0;
			Card[id].lastAnswer = 0;
			Card[id].reach = r;
			Card[id].exclusive = ex;
			if (ex != -1) {
				LevelIsExclusive[ex] = 1;
			}
			if (l > maxLevel)
				maxLevel = l;
			LevelTestDelay[l] = d;
		}
		/// <summary>
		/// Moves the front card to position p, shifting cards 1..p forward: [A, B, C, D] with p = 2
		/// gives [B, C, A, D].
		/// </summary>
		public void setPos(int p)
		{
			card umsortier = vCard[0];
			for (int k = 0; k < p; k++) {
				vCard[k] = vCard[k + 1];
			}
			vCard[p] = umsortier;
		}
		/// <summary>
		/// A wrong answer raises malus; a right one lowers it or, at zero, raises bonus and sets
		/// malus to minus a pause count.
		/// </summary>
		public void evalCard(bool aftercardResult)
		{
			int offset;

			if (aftercardResult == false) {
				// bei Fehler auf dieser Karte behalte die stets lastAnswer doppelt, da bei 
				// Blindgang die Karte 2 hinten stehen muß, denn wg. sort wird die Karte 1 höher ranken
				vCard[0].bonus = 0;
				vCard[0].malus++;
				decLastAnswer(vCard[0]);
				// Each card at positions 1 to nvCard/4 - 1 with bonus 0 to 2 and nonzero
				// lastAnswer has a one-in-three chance to lose a lastAnswer step and reset bonus
				// and malus.
				for (int k = 1; k < nvCard / 4; k++) {
					switch (vCard[k].bonus) {
					case 0:
					case 1:
					case 2:
						if ((vCard[k].lastAnswer != 0) && (rnd.Next(3) == 0)) {
							decLastAnswer(vCard[k]);
							vCard[k].bonus = 0;
							vCard[k].malus = 0;
						}
						break;
					}
				}
			} else {
				if (vCard[0].malus > 0) {
					vCard[0].malus--;
				} else {
					vCard[0].bonus++;
					if (vCard[0].bonus > 10)
						vCard[0].bonus /= rnd.Next(4) + 2;
					// Same table as pauseCycles: bonus 1 gives 0, 4 gives 2, 10 gives 40; bonus
					// above 10 was first divided by 2 to 5.
					switch (vCard[0].bonus - 1) { //give more variety to the sorted bonus cards for better spreading:
					case 0:
						offset = 0;
						break;
					case 1:
						offset = 1;
						break;
					case 2:
						offset = 1;
						break;
					case 3:
						offset = 2;
						break;
					case 4:
						offset = 2;
						break;
					case 5:
						offset = 3;
						break;
					case 6:
						offset = 6;
						break;
					case 7:
						offset = 11;
						break;
					case 8:
						offset = 20;
						break;
					case 9:
						offset = 40;
						break;
					case 10:
					default:
						offset = 40;
						break;
					}
					vCard[0].malus = -offset;
				}
				incLastAnswer(vCard[0]);
			}

			// Malus at or below zero sends the card to the end; otherwise malus, capped at nEval
			// and raised by one below the cap, picks Eval[u-1]. With Eval = {8, 4, 2}, malus 1
			// gives position 4, malus 2 or more gives 2.
			int u = vCard[0].malus;
			if (u > nEval) {
				u = nEval;
			}
			if (u <= 0) {
				offset = nvCard - 1;
			} else {
				if (u < nEval) {
					u++;
				}
				offset = Eval[u - 1];
			}

			setPos(offset);
		}
		/// <summary>
		/// Each front card with negative malus moves one step toward zero and goes to the end,
		/// until a front card with malus of zero or more is found; needs a nonempty working set.
		/// </summary>
		public String[] getCard()
		{
			String[] r = new String[2];
			if (vCard[0].malus < 0) {
				// variabel ist im negativen Bereich
				do {
					vCard[0].malus++;
					setPos(nvCard - 1);
				} while (vCard[0].malus < 0);
			}
			r[0] = vCard[0].frontSide;
			r[1] = vCard[0].backSide;
			return r;
		}
		public String[] getIndexedCard(int p)
		{
			String[] r = new String[2];
			r[0] = Card[p].frontSide;
			r[1] = Card[p].backSide;
			return r;
		}
		/// <summary>
		/// The order of lines must match the reader exactly. The file is written as UTF-16. A
		/// read-only error returns false; any other error shows a message, ends the application and
		/// returns false.
		/// </summary>
		public bool saveToFile(String File, String Version, long DefaultReachIntervall, long ProgressInShuffle)
		{
			bool success = true;
			try {
				using (FileStream dstStream = new FileStream(File, System.IO.FileMode.Create, FileAccess.Write)) {
					if (!dstStream.CanWrite) {
						MessageBox.Show("Die Datei " + File + "\n\r ist schreibgeschützt!\n\nBitte wählen sie eine andere Datei zum Schreiben aus.");
						return false;
					}

					StreamWriter streamW = new StreamWriter(dstStream, Encoding.Unicode);

					// Order: header, options, per-level delays, counters, exclusive flags, nine
					// lines per card, the working set as card numbers, then Eval.
					streamW.WriteLine("@@VERSION@@");
					streamW.WriteLine(Version);

					/// Optionen vorher setzen/lesen!
					streamW.WriteLine(DefaultReachIntervall.ToString());
					for (int k = 0; k < LearningConstants.MAX_LEVEL; k++)
						streamW.WriteLine(LevelTestDelay[k].ToString(doubleFormat.Info));
					streamW.WriteLine(ProgressInShuffle.ToString());
					streamW.WriteLine(nEval.ToString());
					streamW.WriteLine(nCards.ToString());
					streamW.WriteLine(actLevel.ToString());
					streamW.WriteLine(maxLevel.ToString());
					streamW.WriteLine(myBestLevel.ToString());
					streamW.WriteLine(nQuestions.ToString());

					for (int m = 0; m < LearningConstants.MAX_LEVEL; m++)
						streamW.WriteLine(LevelIsExclusive[m].ToString());
					for (int m = 0; m < nCards; m++) {
						streamW.WriteLine(Card[m].Nr);
						streamW.WriteLine(Card[m].frontSide);
						streamW.WriteLine(Card[m].backSide);
						streamW.WriteLine(Card[m].bonus.ToString());
						streamW.WriteLine(Card[m].malus.ToString());
						streamW.WriteLine(Card[m].level.ToString());
						streamW.WriteLine(Card[m].lastAnswer.ToString());
						streamW.WriteLine(Card[m].reach.ToString());
						streamW.WriteLine(Card[m].exclusive.ToString());
					}

					streamW.WriteLine(nvCard.ToString());
					// The working set is saved as card Nr values, resolved against Card on load.
					for (int m = 0; m < nvCard; m++) {
						streamW.WriteLine(vCard[m].Nr.ToString());
					}
					for (int m = 0; m < nEval; m++) {
						streamW.WriteLine(Eval[m].ToString());
					}
					streamW.Close();
				}
			} catch (UnauthorizedAccessException e) {
				String txt = "Die Datei " + File + "\nist schreibgeschützt,\nbitte wählen sie eine andere Datei zum Schreiben aus!\n\nFehler:\n";
				txt += e.ToString();
				System.Windows.Forms.MessageBox.Show(txt);
				success = false;
			} catch (Exception e) {
				System.Windows.Forms.MessageBox.Show(e.ToString());
				System.Windows.Forms.Application.Exit();
				success = false;
			}
			return success;
		}
		/// <summary>
		/// Reads the lines in exactly the order saveToFile writes them. The encoding is taken from
		/// the byte order mark, else UTF-8. Returns false after a message when the file is no box,
		/// comes from a newer version, or cannot be read.
		/// </summary>
		public bool loadFromFile(String File, String Version, ref long DefaultReachIntervall, ref long ProgressInShuffle)
		{
			try {
				using (StreamReader streamR = new StreamReader(File, Encoding.UTF8, true)) {
					if (streamR.ReadLine() != "@@VERSION@@") {
						MessageBox.Show("Die Datei " + File + "\nist keine Lernkartei.");
						return false;
					}
					String fileVersion = streamR.ReadLine();
					// Positive means the file's version is newer than Version; equal or older
					// files load.
					if (VersionControl.CompareVersion(fileVersion, Version) > 0) {
						MessageBox.Show("Die Datei " + File + "\nstammt von der neueren Version " + fileVersion + ".\n\nBitte aktualisieren sie das Programm.");
						return false;
					}
					// Cleared only after the header checks pass, so a rejected file leaves the box
					// as it was.
					createEmptyObject();
					DefaultReachIntervall = long.Parse(streamR.ReadLine());
					for (int k = 0; k < LearningConstants.MAX_LEVEL; k++)
						LevelTestDelay[k] = double.Parse(streamR.ReadLine(), doubleFormat.Info);
					ProgressInShuffle = long.Parse(streamR.ReadLine());
					nEval = int.Parse(streamR.ReadLine());
					nCards = int.Parse(streamR.ReadLine());
					actLevel = int.Parse(streamR.ReadLine());
					// maxLevel is set again by insertIndexedPair from the levels of the cards.
					int.Parse(streamR.ReadLine());
					myBestLevel = int.Parse(streamR.ReadLine());
					nQuestions = int.Parse(streamR.ReadLine());

					for (int m = 0; m < LearningConstants.MAX_LEVEL; m++)
						LevelIsExclusive[m] = int.Parse(streamR.ReadLine());
					Card = new card[nCards];
					for (int m = 0; m < nCards; m++) {
						int id = int.Parse(streamR.ReadLine());
						String f = streamR.ReadLine();
						String b = streamR.ReadLine();
						int bonus = int.Parse(streamR.ReadLine());
						int malus = int.Parse(streamR.ReadLine());
						int l = int.Parse(streamR.ReadLine());
						int lastAnswer = int.Parse(streamR.ReadLine());
						int r = int.Parse(streamR.ReadLine());
						int ex = int.Parse(streamR.ReadLine());
						// Passing the stored delay keeps LevelTestDelay while rebuilding maxLevel
						// and exclusive flags; the saved bonus, malus and lastAnswer are restored
						// afterwards since insertIndexedPair zeroes them.
						insertIndexedPair(id, f, b, l, LevelTestDelay[l], r, ex);
						Card[id].bonus = bonus;
						Card[id].malus = malus;
						Card[id].lastAnswer = lastAnswer;
					}

					nvCard = int.Parse(streamR.ReadLine());
					vCard = new List<card>(LearningConstants.LIST_CHUNK);
					for (int m = 0; m < nvCard; m++) {
						vCard.Add(Card[int.Parse(streamR.ReadLine())]);
					}
					// Eval is read, not recomputed by calculateEval.
					Eval = new int[nEval];
					for (int m = 0; m < nEval; m++) {
						Eval[m] = int.Parse(streamR.ReadLine());
					}
				}
			} catch (Exception e) {
				MessageBox.Show("Die Datei " + File + "\nkonnte nicht gelesen werden.\n\nFehler:\n" + e.Message);
				return false;
			}
			return true;
		}
		/// <summary>
		/// True only when a higher level exists, actLevel is the best level reached, and every
		/// working-set card has lastAnswer 2 and no positive malus.
		/// </summary>
		public bool promotionValid()
		{
			if (actLevel == maxLevel)
				return false;
			if (actLevel != myBestLevel)
				return false;
			for (int y = 0; y < nvCard; y++) {
				if (vCard[y].lastAnswer < 2)
					return false;
				if (vCard[y].malus > 0)
					return false;
			}
			return true;
		}
		/// <summary>
		/// percent is the chance per card, rounded, e.g. 37.6 gives 38.
		/// </summary>
		public void delayPromotion(double percent)
		{
			int roundedPercent = (int)(0.5 + percent); //round
			for (int y = 0; y < nvCard; y++) {
				// Next(100) yields 0 to 99, so a rounded 38 passes 38 of 100 draws.
				if (rnd.Next(100) < roundedPercent) {
					decLastAnswer(vCard[y]);
					if (vCard[y].malus < 0) {
						vCard[y].malus = 0;
					}
				}
			}
		}
		public void shuffle()
		{
			// Redraws each index until it is new, giving a permutation of 0..nvCard-1. full
			// shrinks only when its top index is drawn, so every index at or above full is taken;
			// with 4 cards, drawing 3 first makes later draws use Next(3).
			int fullSize = nvCard;
			int[] rndIndex = new int[fullSize];
			int full = fullSize;
			for (int k = 0; k < fullSize; k++) {
				bool duplicate;
				do {
					rndIndex[k] = rnd.Next(full);
					duplicate = false;
					for (int k2 = 0; k2 < k; k2++) {
						if (rndIndex[k] == rndIndex[k2]) {
							duplicate = true;
							break;
						}
					}
				} while (duplicate);
				int highPos = full - 1;
				full = rndIndex[k] == highPos ? highPos : full;
			}
		
			List<card> tempVector = new List<card>(LearningConstants.LIST_CHUNK);
			for (int k = 0; k < nvCard; k++)
				tempVector.Add(vCard[rndIndex[k]]);
			if (vCard is IDisposable)
				((IDisposable)vCard).Dispose();
			vCard = tempVector;
		}
		/// <summary>
		/// Bonus above 3 becomes 3 with lastAnswer 2, bonus 2 or 3 drops by one with lastAnswer 1,
		/// other cards get lastAnswer 0; negative malus becomes -1, one skip.
		/// </summary>
		public void prepareNewLevel()
		{
			for (int k = 0; k < nvCard; k++) {
				if (vCard[k].bonus > 1) {
					if (vCard[k].bonus > 3) {
						vCard[k].bonus = 3;
						vCard[k].lastAnswer = 2;
					} else {
						vCard[k].bonus--;
						vCard[k].lastAnswer = 1;
					}
				} else {
					vCard[k].lastAnswer = 0;
				}
				if (vCard[k].malus < 0) {
					vCard[k].malus = -1;
				}
			}
		}
		/// <summary>
		/// lastAnswer 1 keeps promotionValid false until each card is answered right again.
		/// </summary>
		public void testFailed()
		{
			for (int k = 0; k < nvCard; k++) {
				vCard[k].lastAnswer = 1;
				vCard[k].malus = 0;
			}
		}
		public void generateWorkset()
		{
			if (vCard != null) {
				if (vCard is IDisposable)
					((IDisposable)vCard).Dispose();
				vCard = null;
			}
			vCard = new List<card>(LearningConstants.LIST_CHUNK);
			for (int k = 0; k < nCards; k++) {
				card p = Card[k];
				// Takes cards with level <= actLevel <= reach; on an exclusive level only cards
				// whose exclusive is actLevel, otherwise only cards with exclusive -1.
				if ((p.level <= actLevel) && (p.reach >= actLevel)) {
					int levelExclusive = LevelIsExclusive[actLevel];
					if ((levelExclusive == 0) || (p.exclusive == actLevel)) {
						if ((levelExclusive != 0) || (p.exclusive == -1)) {
							// diese Karte paßt
							vCard.Add(p);
						}
					}
				}
			}
			nvCard = vCard.Count;
			calculateEval(nvCard);
		}
		public void set_nQuestions(int wert)
		{
			nQuestions = wert;
		}
		public void set_actLevel(int wert)
		{
			actLevel = wert;
		}
		public void set_myBestLevel(int wert)
		{
			myBestLevel = wert;
		}
		public int get_nQuestions()
		{
			return nQuestions;
		}
		public int get_actLevel()
		{
			return actLevel;
		}
		public int get_maxLevel()
		{
			return maxLevel;
		}
		public int get_myBestLevel()
		{
			return myBestLevel;
		}
		public double get_actDelay()
		{
			return LevelTestDelay[actLevel];
		}
		public int lastpos()
		{
			return nCards - 1;
		}
		/// <summary>
		/// Requires every Card slot to be filled.
		/// </summary>
		public void reset()
		{
			for (int k = 0; k < nCards; k++) {
				Card[k].bonus = 0;
				Card[k].malus = 0;
				Card[k].lastAnswer = 0;
			}
			actLevel = 0;
			myBestLevel = 0;
			generateWorkset();
			shuffle();
		}
		/// <summary>
		/// Inputs 0..10 map to 0, 1, 1, 2, 2, 3, 6, 11, 20, 40, 40; any other input gives 40.
		/// </summary>
		public int pauseCycles(int i)
		{
			int z = 0;
			switch (i) {
			case 0:
				z = 0;
				break;
			case 1:
				z = 1;
				break;
			case 2:
				z = 1;
				break;
			case 3:
				z = 2;
				break;
			case 4:
				z = 2;
				break;
			case 5:
				z = 3;
				break;
			case 6:
				z = 6;
				break;
			case 7:
				z = 11;
				break;
			case 8:
				z = 20;
				break;
			case 9:
				z = 40;
				break;
			case 10:
			default:
				z = 40;
				break;
			}
			return z;
		}
		/// <summary>
		/// Builds up to nQuestions lines from distinct working-set cards with up to N_ANSWERS
		/// choices each; answer[0] is always correct.
		/// </summary>
		public Question2[] generateTest(int prozentualVersus)
		{
			// keine Testkarten vorhanden
			if (nvCard == 0)
				return null;

			/// Wieviel % sollen umgedreht werden?
			if (prozentualVersus < 0) {
				prozentualVersus = 0;
			} else if (prozentualVersus > 100) {
				prozentualVersus = 100;
			}

			/// indizes der verfügbaren karten
			List<int> freeIndices = new List<int>();
			// Holds 0..nvCard-1, so freeIndices[x] equals x.
			for (int k = 0; k < nvCard; k++)
				freeIndices.Add(k);

			int nTestlines = nQuestions;
			Question2[] testLines;

			// Capping both counts at nvCard lets the redraw loops always find an unused card.
			if (nvCard < nTestlines)
				nTestlines = nvCard;
			testLines = new Question2[nTestlines];

			int nAnswers = LearningConstants.N_ANSWERS;
			if (nvCard < LearningConstants.N_ANSWERS)
				nAnswers = nvCard;
			int[] answers = new int[nAnswers];

			for (int k = 0; k < nTestlines; k++) {
				testLines[k] = new Question2();
				testLines[k].answer = new String[nAnswers];
				// Frage-Karte raussuchen. Die soll natürlich eindeutig sein
				// zwischen den bereits vorhandenen
				bool duplicate;
				do {
					testLines[k].QNr = rnd.Next(nvCard);
					duplicate = false;
					for (int k2 = 0; k2 < k; k2++) {
						if (testLines[k2].QNr == testLines[k].QNr) {
							// diese Karte ist schon in der Liste die nicht abgefragt wird.
							duplicate = true;
							break;
						}
					}
				} while (duplicate);
				/// welche Richtung?
				bool umgekehrt = rnd.Next(100) < prozentualVersus;

				if (umgekehrt) {
					// Turns the two characters backslash-n in card text into a line break.
					testLines[k].question = Multilines.Convert(vCard[freeIndices[testLines[k].QNr]].backSide, "\\n");
				} else {
					testLines[k].question = Multilines.Convert(vCard[freeIndices[testLines[k].QNr]].frontSide, "\\n");
				}

				if (umgekehrt) {
					testLines[k].answer[0] = Multilines.Convert(vCard[freeIndices[testLines[k].QNr]].frontSide, "\\n");
				} else {
					testLines[k].answer[0] = Multilines.Convert(vCard[freeIndices[testLines[k].QNr]].backSide, "\\n");
				}
				answers[0] = testLines[k].QNr;

				// answers[0] is the question card, so distractors differ from it and each other.
				for (int k3 = 1; k3 < nAnswers; k3++) {
					do {
						answers[k3] = rnd.Next(nvCard);
						duplicate = false;
						for (int k2 = 0; k2 < k3; k2++) {
							if (answers[k3] == answers[k2]) {
								// diese Karte wurde unter den Antworten schon gefunden
								duplicate = true;
								break;
							}
						}
					} while (duplicate);
					if (umgekehrt) {
						testLines[k].answer[k3] = Multilines.Convert(vCard[freeIndices[answers[k3]]].frontSide, "\\n");
					} else {
						testLines[k].answer[k3] = Multilines.Convert(vCard[freeIndices[answers[k3]]].backSide, "\\n");
					}
				}
			}
			return testLines;
		}
		/// <summary>
		/// lastAnswer stays within 0..2.
		/// </summary>
		void decLastAnswer(card card)
		{
			card.lastAnswer--;
			if (card.lastAnswer < 0) {
				card.lastAnswer = 0;
			}
		}
		void incLastAnswer(card card)
		{
			card.lastAnswer++;
			if (card.lastAnswer > 2) {
				card.lastAnswer = 2;
			}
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
