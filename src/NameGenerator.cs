/*
 * GetName picks a random template for the requested kind, and ParseName splits it at the first '.'
 * into one or two phrases. ParsePhrase then fills each {TAG} with a random, capitalized word from
 * the matching list, loaded once when the object is built. Monster and item templates carry a verb
 * phrase before the dot, so they return two strings. Quest and place templates return one, which
 * is why QuestBar indexes [0].
 */
using System;
using System.Collections.Generic;

namespace acre6
{
	/// <summary>
	/// Builds random names from templates whose {TAG} placeholders are filled from the word lists
	/// in content/dictionary.txt.
	/// </summary>
	public class NameGenerator
	{
	    private WordList[] words;

		public NameGenerator ()
		{
			words = GetWords ();
		}

		public string[] GetName(NameType nameType)
		{
			string[] phraseChoices = null;
			switch (nameType) {
			case NameType.monster:
				phraseChoices = new string[] { "{KILL}.{ADJECTIVE} {MONSTER}",
					"{KILL}.{NOUN}-{MONSTER}",
					"{KILL}.{ADJECTIVE}-{NOUN} {MONSTER}",
					"{KILL}.{PERSON} the {NOUN}",
                    "{KILL}.{ADJECTIVE} {PERSON}",
                };
				break;
            case NameType.item:
                phraseChoices = new string[] { "{ACQUIRE}.{ADJECTIVE} {NOUN}",
                    "{ACQUIRE}.{PERSON}'s {ADJECTIVE} {NOUN}",
                    "{ACQUIRE}.{NOUN} of {ADJECTIVE} {PERSON}",
                    "{ACQUIRE}.{MONSTER} {NOUN}"
				};
                break;
            case NameType.quest:
                phraseChoices = new string[] { "{ADJECTIVE} {PERSON}'s {QUESTNOUN}",
                    "{QUESTNOUN} of {ADJECTIVE} {PERSON}",
                    "{QUESTNOUN} of the {ADJECTIVE} {MONSTER}",
                    "{ADJECTIVE} {MONSTER}'s {QUESTNOUN}",
                    "{QUESTNOUN} of the {NOUN}",
                    "The {QUESTNOUN} of {ADJECTIVE} {PERSON}"
                };
                break;
            case NameType.place:
                phraseChoices = new string[] { "{PERSON}'s {GEOGRAPHY}",
                    "{GEOGRAPHY} of the {NOUN}",
                    "The {ADJECTIVE} {GEOGRAPHY}",
                    "{ADJECTIVE} {PERSON}'s {GEOGRAPHY}",
                    "{ADJECTIVE} {GEOGRAPHY} of the {NOUN}",
                    "{GEOGRAPHY} of {PERSON}'s {QUESTNOUN}"
                };
                break;
			}

			int count = phraseChoices.Length;
			int chosen = Helpers.random.Next (count);
			return ParseName (phraseChoices [chosen]);
		}

		private string[] ParseName(string rawName)
		{
			string[] names = new string[2];
			// Only the first '.' splits: "{KILL}.{ADJECTIVE} {MONSTER}" becomes [kill word,
			// "Adjective Monster"].
			int split = rawName.IndexOf ('.');
			if (split < 0) {
				return new string[1] { ParsePhrase (rawName) };
			}

			string firstName = rawName.Substring (0, split);
			names[0] = ParsePhrase (firstName);

			string secondName = rawName.Substring (split + 1, rawName.Length - split - 1);
			names[1] = ParsePhrase (secondName);
			return names;
		}

		private string ParsePhrase(string phrase)
		{
			// Each pass takes the first tag, and Replace swaps every copy of it, so a repeated tag
			// gets the same word. The loop ends once no '{' or no '}' remains.
			while (true) {
				int start = phrase.IndexOf ("{", 0, StringComparison.CurrentCultureIgnoreCase);
				int end = phrase.IndexOf ("}", 0, StringComparison.CurrentCultureIgnoreCase);
				if (start < 0 || end < 0) {
					return phrase;
				}

				string tag = phrase.Substring (start + 1, end - start - 1);
				string word = GetRandomWord (tag);
				// Capitalizes the first letter so a lowercase dictionary entry reads as a title
				// word.
				word = Char.ToUpper (word[0]) + word.Substring (1);
				phrase = phrase.Replace ("{" + tag + "}", word);
			}
		}

		private string GetRandomWord(string type)
		{
			WordList list = GetList (type);
			int count = list.words.Length;
			int chosen = Helpers.random.Next (count);
			return list.words [chosen];
		}

		private WordList GetList(string type)
		{
			for (int i = 0; i < words.Length; i++) {
				// The match ignores case; an unknown tag falls back to the first list in the file.
				if (string.Compare (words [i].name, type, true) == 0) {
					return words [i];
				}
			}
			return words [0];
		}

	    private WordList[] GetWords()
	    {
            List<WordList> wordLists = new List<WordList>();
            string file = Helpers.GetFileContents("content/dictionary.txt");
            // Blank lines are dropped, so they can separate lists in the file.
            string[] wordStrings = file.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
	        for (int i = 0; i < wordStrings.Length; i++)
	        {
	            // A line containing '{' opens a list named by the trimmed text before the brace.
	            // The lines after it, up to one containing '}', are its trimmed words. The outer
	            // loop does not skip the body, so only lines with '{' start lists.
	            if (wordStrings[i].Contains("{"))
	            {
	                WordList newList = new WordList();
	                int tagIndex = wordStrings[i].IndexOf("{");
	                newList.name = wordStrings[i].Substring(0, tagIndex).Trim();

                    List<string> subStrings = new List<string>();
	                for (int j = i + 1; j < wordStrings.Length; j++)
	                {
	                    if (wordStrings[j].Contains("}"))
	                    {
	                        break;
	                    }
                        subStrings.Add(wordStrings[j].Trim());
	                }
                    newList.words = subStrings.ToArray();
	                wordLists.Add(newList);
	            }
	        }
	        return wordLists.ToArray();
	    }
	}
}
