/*
 * Plain data for one flash card: both sides and its learning counters.
 */
using System.Runtime;

namespace Pauker
{
    class card
	{
		public int Nr;
		public string frontSide;
		public string backSide;
		public int bonus;
		public int malus;
		public int level;
		public int lastAnswer;
		public int reach;
		public int exclusive;
    }
}
