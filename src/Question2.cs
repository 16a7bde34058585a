/*
 * One multiple-choice test line: question text, answer choices and indices.
 */
using System;
using System.Runtime;

namespace Pauker
{
public class Question2
	{
		public String question;
		public String[] answer;
		public int correctAnswer;
		public int currentAnswer;
		public int QNr;
	}
}
