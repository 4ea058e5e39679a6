using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using NorvoZo.Proofing;

namespace LanguageDetection
{
	/// <summary>
	/// Hauptklasse des SpellCheckers. Hier findet die eigentliche Prüfung statt.
	/// </summary>
	class SpellChecker
	{
		/// <summary>
		/// Prüft einen einzelnen Text.
		/// </summary>
		/// <param name="text">Zu prüfender Text</param>
		internal bool IsCorrect(IncorrectWord text)
		{
			// Words already flagged by an earlier pass (repeated word or z-word) count as wrong
			// without a lookup.
			if (text.IsSuggestion || text.IsPosSuggestion) return false;

			// CheckWord replaces Result, so the test below sees only this lookup. Control
			// characters 0x1D to 0x1F are removed first.
			CheckWord(controlCharRegex.Replace(text.m_strText, ""), dictionary);

			if (Result.Parts.Length == 0) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Prüft einen einzelnen Text mit mehreren Wörterbüchern. Sobald ein Wörterbuch das Wort erkennt, wird der Rest ignoriert.
		/// </summary>
		/// <param name="text">Zu prüfender Text</param>
		/// <param name="dics">Wörterbuchliste</param>
		internal bool IsCorrect(IncorrectWord text, List<Dictionary> dics)
		{
			// Dictionaries are tried in list order and the first hit wins. SetDictionary is not
			// restored, so the last dictionary tried stays active. An empty list yields false.
			foreach (Dictionary dic in dics) {
				this.SetDictionary(dic);
				if (IsCorrect(text)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Prüft alle IncorrectWords einer IncorrectWordCollection.
		/// </summary>
		/// <param name="words">Zu prüfende Wörter</param>
		/// <param name="dic">Haupt-Wörterbuch</param>
		/// <param name="breakChars">Trennzeichen für zusammengesetzte Wörter</param>
		internal void Check(IncorrectWordCollection words, Dictionary dic, string breakChars)
		{
			SetDictionary(dic);

			// Each call starts a new result collection.
			IncorrectWords = new IncorrectWordCollection();

			string iwHelp = null;
			int start = -1;

			foreach (IncorrectWord iw in words) {

				// Control characters are stripped only from OriginalText; Text is used as it is.
				string help = (iw.OriginalText != null) ? controlCharRegex.Replace(iw.OriginalText, "") : iw.Text;
				string iwText = help.ToLower();

				// Gaps between words are measured in checkedText, the text of the last string
				// Check call, using the Start offsets of the collection.
				if (IsRepeatedWord(iw, iwText, iwHelp, checkedText, start, out start)) {
					continue;
				}

				iwHelp = iw.Text.ToLower();
				start = iw.Start + iw.Length;
				// Words already flagged are passed through and reset lastWasError, so the next
				// word can be reported as a repeat of this one.
				if (iw.IsSuggestion || iw.IsPosSuggestion) {
					lastWasError = false;
					AddTrimmed(iw);
					continue;
				}
				CheckWord(help, dic);
				if (Result.Parts.Length == 0) {
					lastWasError = true;
					// A failed word is still accepted if its parts between break characters are
					// known.
					if (!IsSplitCorrect(help, dic, new object[] { dic.m_cndConditions.WordPattern, breakChars })) {
						AddTrimmed(iw);
					}
					continue;
				}
				lastWasError = false;
				LearnCompound(dic);
			}
		}

		/// <summary>
		/// Prüft einen String.
		/// </summary>
		/// <param name="text">Zu prüfender Text</param>
		/// <param name="dic">Wörterbuch</param>
		/// <param name="args">Optional: Wort-Regex und Trennzeichen</param>
		internal void Check(string text, Dictionary dic, params object[] args)
		{
			IncorrectWords = new IncorrectWordCollection();

			checkedText = text;

			string iwHelp = null;
			int start = -1;

			SetDictionary(dic);

			// A word regex in args[0] replaces the dictionary's pattern; args[1] then supplies the
			// break characters for CheckSplit.
			matches = args.Length == 0 ? conditions.WordPattern.Matches(checkedText) : (args[0] as Regex).Matches(checkedText);

			// SkipEmail and SkipUrl raise skipCount to step over later matches inside the address.
			// The increment uses it before it is reset at the top of the next pass.
			for (int i = 0; i < matches.Count; i += 1 + skipCount) {

				skipCount = 0;
				// Cleared so that the branch below only sees a node recorded while looking up this
				// word.
				lastNode = null;

				Match m = matches[i];

				// The order matters: a z-word is never tested as e-mail, and e-mail is tested
				// before URLs and digits.
				if (IsMarkedZWord(m)) {
					continue;
				} else {
					if (SkipEmail(m, i)) {
						continue;
					}
				}

				//Test auf URLs
				if (SkipUrl(m, checkedText, i)) {
					continue;
				}

				//Test für Zahl innerhalb eines Worts
				if (SkipWordWithDigits(m)) {
					continue;
				}

				//Datenstruktur testen
				string help = controlCharRegex.Replace(m.Value, "");
				string iwText = help.ToLower();

				// Repeats are detected before the lookup, so the second of two identical words is
				// flagged even when spelled correctly.
				if (IsRepeatedWord(m, iwText, iwHelp, checkedText, start, out start)) {
					continue;
				}

				iwHelp = iwText;
				start = m.Index + m.Length;
				// AppendDot reads the character after matches[matchIndex] to find a trailing dot.
				matchIndex = i;

				CheckWord(help, dic);
				// Fehlerhaftes Wort
				if (Result.Parts.Length == 0) {
					if (IsIgnoredAllCaps(help)) {
						lastWasError = false;
						continue;
					} else if (!IsSplitCorrect(currentWord, dic, args)) {
						AddIncorrectWord(m.Value, m.Index, m.Length);
						lastWasError = true;
						// The word is checked again with case ignored. If it is still unknown and
						// the full-length node is not a value node, that node is marked terminal.
						// Later lookups of this length then stop in SearchSuffixes with true,
						// leaving Result as CheckWord reset it, so the word is still reported.
						if (lastNode != null) {
							bool oldVal = IgnoreCase;
							IgnoreCase = true;
							// If IsSplitCorrect looked up parts, currentWord holds the last part
							// looked up.
							if (!CheckWord(currentWord, dic) && !(lastNode is TrieValueNode) && lastNode.m_iLength == help.Length) {
								lastNode.IsTerminal = true;
							}
							IgnoreCase = oldVal;
						}
						continue;
					}
				}
				lastWasError = false;

				// After a successful split check, Result holds the analysis of the last part
				// looked up, not of the whole word.
				LearnCompound(dic);
			}

			return;
		}

		/// <summary>
		/// Setzt die Wörterbücher und deren Komponenten auf die Variablen der Klasse.
		/// </summary>
		/// <param name="dic">Wörterbuch</param>
		private void SetDictionary(Dictionary dic)
		{
			dictionary = dic;
			prefixRoot = dic.m_acnPFXTreeRoot;
			suffixRoot = dic.m_acnSFXTreeRoot;
			wordRoot = dic.m_wcnWordTreeRoot;
			conditions = dic.m_cndConditions;

			// Only OpenOffice dictionaries get affix start nodes and empty-prefix rules. For other
			// dictionaries the affix search sees only nodes reached along the word.
			if (dic is OpenOfficeDictionary) {
				prefixStartNodes = GetStartNodes(prefixRoot);
				emptyPrefixRules = GetEmptyPrefixRules(prefixRoot);
				suffixStartNodes = GetStartNodes(suffixRoot);
			} else {
				prefixStartNodes = new TrieChildrenNode[0];
				emptyPrefixRules = new AffixNodePair[0];
				suffixStartNodes = new TrieChildrenNode[0];
			}
		}

		/// <summary>
		/// Setzt ein Array aller möglichen Nodes auf die Wurzel der Initialenstruktur.
		/// </summary>
		/// <param name="dicRoot">Wurzel</param>
		private TrieChildrenNode[] GetStartNodes(TrieBranch dicRoot)
		{
			// The child under (char)0 is added to every affix node collection (see
			// CollectPrefixNodes), whatever the letters of the word.
			TrieBranch root = (TrieBranch)Helper.GetChildNode(dicRoot, (char)0);

			if (root != null && root is TrieChildrenNode) {
				return new TrieChildrenNode[] { (TrieChildrenNode)root };
			}
			return new TrieChildrenNode[0];
		}

		/// <summary>
		/// Setzt ein Array aller möglichen Conditions auf die Wurzel der Initialenstruktur.
		/// </summary>
		/// <param name="dicRoot">Wurzel</param>
		private AffixNodePair[] GetEmptyPrefixRules(TrieBranch dicRoot)
		{
			TrieBranch root = (TrieBranch)Helper.GetChildNode(dicRoot, (char)0);

			if (root != null && root is TrieChildrenNode) {
				foreach (AffixGroup tuple in ((TrieChildrenNode)root).Children) {
					// The rules of the first group with an empty strip are used; any later such
					// group is ignored.
					if (tuple.Strip.Length == 0)
						return tuple.Rules;
				}
			}
			return new AffixNodePair[0];
		}

		/// <summary>
		/// Markiert Wörter, die mit 'z' beginnen, als fehlerhaft, sofern eingestellt.
		/// </summary>
		private bool IsMarkedZWord(Match m) {
			// Requires a non-empty match. Z-words are flagged as position suggestions and are not
			// looked up.
			if (this.MarkZWords && char.ToLower(m.Value[0]) == 'z') {
				AddMatch(m).IsPosSuggestion = true;
				lastWasError = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Überspringt Gliederungsnummern und, falls eingestellt, Wörter mit Zahlen.
		/// </summary>
		private bool SkipWordWithDigits(Match m) {
			// Outline numbers are skipped even when IgnoreWordsWithNumbers is off.
			if (digitRegex.IsMatch(m.Value)) {
				if (IsNumbering(m.Value)) {
					lastWasError = false;
					return true;
				} else if (IgnoreWordsWithNumbers) {
					lastWasError = false;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Prüft, ob der Text eine Gliederungsnummerierung (z.B. 1.1.1) ist.
		/// </summary>
		private bool IsNumbering(string value) {
			// The value is checked in chunks of at most 5 characters, so each regex call sees at
			// most 5. A dot that would start the next chunk takes the preceding character with it.
			// For example, "10.11.12" gives the chunk "10.1" and the rest "1.12", which is then
			// one chunk; both match, so the result is true.
			bool endDottedWord = true;
			while (endDottedWord && value.Length > 0) {
				
				// Equals min(length, 5).
				int p = value.Length / 5;
				p = (p == 0) ? (value.Length % 5) : 5;

				string part = value.Substring(0, p);
				string dotAfter = value.Substring(p);
				//Falls gerade durch das 5er Splitting ein Punkt abgeschnitten worden ist...
				if (dotAfter.Length > 0 && dotAfter[0] == '.') {
					//...wird das letzte Zeichen des Teilstrings dem Rest vorangestellt...
					dotAfter = part[part.Length - 1] + dotAfter;
					//...und aus dem Teilstring entfernt.
					part = part.Substring(0, part.Length - 1);
				}
				value = dotAfter;
				// The loop stops at the first chunk that does not match.
				endDottedWord = numberingRegex.IsMatch(part);
			}
			return endDottedWord;
		}

		/// <summary>
		/// Prüft, ob eine URL im Text vorhanden ist und übersprungen werden kann.
		/// </summary>
		private bool SkipUrl(Match m, string strText, int i) {
			if (webStartRegex.IsMatch(m.Value)) {
				// The match starts with a letter, so the first non-space run found from m.Index
				// starts there.
				Match wp = nonSpaceRegex.Matches(strText, m.Index)[0];
				String helpwp = wp.Value;
				if (urlPrefixRegex.IsMatch(helpwp)) {
					int j = i;
					// Counts every later match that ends within the URL. Matches are ordered, so
					// these are the ones directly after i.
					while (j < matches.Count - 1) {
						j += 1;
						Match n = matches[j];
						if (n.Index + n.Length <= m.Index + helpwp.Length) {
							skipCount += 1;
						}
					}
					// The whole URL is reported as one word, trimmed by AddTrimmed.
					if (!IgnoreUrls) {
						this.AddIncorrectWord(helpwp, wp.Index, helpwp.Length);
					}
					lastWasError = false;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Prüft, ob eine E-Mail-Adresse im Text enthalten und überspringbar ist.
		/// </summary>
		private bool SkipEmail(Match m, int i) {
			//Das Wortmuster enthält kein '@': geprüft wird das Stück bis zum nächsten Leerraum, ohne Satzzeichen am Ende
			Match wp = wordCoreRegex.Match(nonSpaceRegex.Match(checkedText, m.Index).Value);
			// A quick test before the full address pattern.
			if (atRegex.IsMatch(wp.Value)) {
				String eMail = wp.Value;
				if (emailRegex.IsMatch(eMail)) {
					// wp.Index is an offset inside the non-space run; adding m.Index gives the
					// position in checkedText when that run starts at m.Index. Later matches that
					// start before the address ends are skipped.
					for (int j = i + 1; j < matches.Count && matches[j].Index < m.Index + wp.Index + eMail.Length; j++) {
						skipCount += 1;
					}
					if (!IgnoreEmails) {
						AddIncorrectWord(eMail, m.Index + wp.Index, eMail.Length);
					}
					lastWasError = false;
					return true;
				}
			} 
			return false;
		}

		/// <summary>
		/// Doppelt vorkommende Wörter werden entdeckt. Gleichzeitig wird das doppelte Wort als Vorschlag markiert.
		/// </summary>
		private bool IsRepeatedWord(Match m, string iwText, string iwHelp, string strText, int start, out int outStart) {
			//Redundanz-Test
			outStart = start;
			// Only a word that follows a word not flagged as an error can be a repeat. The first
			// word has iwHelp null.
			if (!IgnoreRepeatedWords && iwHelp != null && !this.lastWasError) {
				if (iwHelp == iwText) {
					// This is the gap between the previous word and this one, and case is ignored.
					// separatorRegex matches a gap holding a newline or any non-space character.
					// So "the the" is a repeat, while "the, the" and a line break between the two
					// words are not.
					string letter = strText.Substring(start, m.Index - start);
					if (!separatorRegex.IsMatch(letter)) {
						IncorrectWord help = AddMatch(m);
						help.IsSuggestion = true;
						iwHelp = iwText;
						// The next gap is measured from the end of this repeat.
						outStart = m.Index + m.Length;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Doppelt vorkommende Wörter werden entdeckt. Gleichzeitig wird das doppelte Wort als Vorschlag markiert.
		/// </summary>
		private bool IsRepeatedWord(IncorrectWord iw, string iwText, string iwHelp, string strText, int start, out int outStart) {
			//Redundanz-Test
			outStart = start;
			if (!IgnoreRepeatedWords && iwHelp != null && !this.lastWasError) {
				if (iwHelp == iwText) {
					// Same rule as the Match overload, using the Start offsets of the collection.
					string letter = strText.Substring(start, iw.Start - start);
					if (!separatorRegex.IsMatch(letter)) {
						iw.IsSuggestion = true;
						AddTrimmed(iw);
						iwHelp = iwText;
						outStart = iw.Start + iw.Length;
						return true;
					}
				}
			}
			return false;
		}

		private bool IsIgnoredAllCaps(string word) {
			// True only when the option is set and every character is an uppercase letter. A digit
			// or hyphen disqualifies the word.
			return IgnoreAllCapsWords && !nonUpperRegex.IsMatch(word);
		}

		private bool IsSplitCorrect(string word, Dictionary dic, params object[] args) {
			return CheckSplit(dic, word, false, args);
		}

		/// <summary>
		/// Ignoriert ein Wort, wenn seine durch Trennzeichen getrennten Teile korrekt sind.
		/// </summary>
		/// <param name="dic">Wörterbuch</param>
		/// <param name="word">Text</param>
		/// <param name="checkWhole">Ob das Wort selbst ebenfalls geprüft wird</param>
		/// <param name="args">Optional: Wort-Regex und Trennzeichen</param>
		private bool CheckSplit(Dictionary dic, string word, bool checkWhole, params object[] args) {
			// The top call (checkWhole false) does not look up the whole word. An empty side
			// counts as correct, so "Haus-" passes if "Haus" is known.
			bool ignore = checkWhole && (word.Length == 0 || IsKnown(dic, word));
			// args[1] is read whenever args is given.
			string breakChars = args.Length == 0 ? dic.m_cndConditions.BreakChars : args[1] as string;
			Regex regex = args.Length == 0 ? dic.m_cndConditions.WordPattern : args[0] as Regex;
			for (int index = 0; !ignore && (index < breakChars.Length); ++index) {
				char breakChar = breakChars[index];
				int pos;
				// Only the first occurrence of each break character splits the word; later ones
				// are handled by recursion on the right side. Both sides are cut to their first
				// word-pattern match. With "-", "Haus-Tür-Schild" splits into "Haus" and
				// "Tür-Schild", which splits again.
				if ((pos = word.IndexOf(breakChar)) >= 0) {
					string textBefore = word.Substring(0, pos);
					string textAfter = word.Substring(pos + 1);
					if (CheckSplit(dic, regex.Match(textBefore).Value, true, args) && CheckSplit(dic, regex.Match(textAfter).Value, true, args))
						return true;
				}
			}
			return ignore;
		}

		/// <summary>
		/// Hilfsmethode. Sucht das Wort im Wörterbuch.
		/// </summary>
		/// <param name="dic">Wörterbuch</param>
		/// <param name="word">Suchwort</param>
		private bool IsKnown(Dictionary dic, string word)
		{
			CheckWord(word, dic);
			// An ignored all-caps word counts as known.
			if (Result.Parts.Length == 0 && !IsIgnoredAllCaps(word)) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Hilfsmethode. Fügt ein fehlerhaftes Wort zur IncorrectWordCollection hinzu.
		/// </summary>
		/// <param name="pValue">Text des IncorrectWord.</param>
		/// <param name="pStart">Anfang des IncorrectWords im Text.</param>
		/// <param name="pLength">Länge des IncorrectWords im Text.</param>
		private IncorrectWord AddIncorrectWord(string pValue, int pStart, int pLength)
		{
			IncorrectWord iw = new IncorrectWord();
			iw.m_iStart = pStart;
			iw.m_iLength = pLength;
			// Unlike AddMatch, this also sets OriginalText.
			iw.OriginalText = iw.m_strText = pValue;
			AddTrimmed(iw);
			return iw;
		}

		/// <summary>
		/// Entfernt Satzzeichen am Rand und fügt das Wort in die IncorrectWordCollection ein.
		/// </summary>
		/// <param name="iw"></param>
		private void AddTrimmed(IncorrectWord iw)
		{
			// wordCoreRegex spans from the first to the last character outside the punctuation set
			// and needs at least two such characters, so a one-character word is left as it is. A
			// quoted Haus followed by a period becomes Haus, with Start moved by 1 and Length 4.
			Match m = wordCoreRegex.Match(iw.Text);
			if (m.Length != iw.Length && m.Length > 0) {
				iw.m_strText = m.Value;
				iw.m_iLength = m.Length;
				iw.m_iStart += m.Index;
			}
			IncorrectWords.Add(iw);
		}

		private IncorrectWord AddMatch(Match m) {
			IncorrectWord r = new IncorrectWord();
			r.m_iStart = m.Index;
			r.m_iLength = m.Length;
			r.m_strText = m.Value;
			AddTrimmed(r);
			return r;
		}

		/// <summary>
		/// Nimmt ein aus mehreren Teilen bzw. mit Affixen erkanntes Wort als Ganzes in das Wörterbuch auf.
		/// </summary>
		/// <param name="dic">Wörterbuch</param>
		private void LearnCompound(Dictionary dic)
		{
			// Only words analysed into several segments or with an affix are learned.
			if ((Result.Segments.Length != 1) || (Result.Segments[0].PrefixRule != null) || (Result.Segments[0].SuffixRule != null)) {
				string tmpWord = "";
				foreach (WordPart info in Result.Parts)
					tmpWord += info.Text;

				// InCompound makes GetCaseCapabilities skip its first-letter adjustment during the
				// recheck.
				bool oldVal = InCompound;
				InCompound = true;
				// Words of up to 2 characters are not learned. The concatenation must pass a fresh
				// lookup, which replaces Result.
				if (tmpWord.Length > 2 && (CheckWord(tmpWord, dic) && Result.Parts.Length > 0)) {
					// One length per segment except the last.
					int[] prefixLength = new int[Result.Parts.Length - 1];
					for (int i = 0; i < prefixLength.Length; i++) {
						prefixLength[i] = Result.Segments[i].Text.Length;
					}
					NorvoZo.Proofing.Parser.AddWordToRoot(dictionary, tmpWord, false, -1, false, prefixLength);
				}
				InCompound = oldVal;
			}
		}

		/// <summary>
		/// Hauptmethode des Rechtschreibprüfers.
		/// </summary>
		/// <param name="word">Zu prüfendes Wort</param>
		/// <param name="dic">Zu verwendendes Wörterbuch</param>
		internal bool CheckWord(string word, Dictionary dic)
		{
			bool upper = true;
			bool lower = true;

			// Result is replaced on every call; callers read it right after.
			Result = new CompoundWord();
			// Pruefung auf allgemeine Zeichen-Ersetzungen
			currentWord = ApplyReplacements(word);
			
			// Pruefung auf Gross-/Kleinschreibung
			visited = new bool[currentWord.Length];
			// One flag per character of currentWord, so "Haus" gives T,F,F,F. visited has the same
			// length, and both grow by one when AppendDot adds a dot.
			upperFlags = new bool[currentWord.Length];
			for (int i = 0; i < currentWord.Length; i++) {
				bool isUpper = char.IsUpper(currentWord[i]);
				upperFlags[i] = isUpper;
				upper &= isUpper;
				lower &= !isUpper;
			}
			// This is the effective case mode for this word only; the IgnoreCase option is
			// unchanged. Characters that are not uppercase, such as digits, count as lowercase:
			// "abc1" is all lower, while "ABC1" is not all upper.
			ignoreCase = IgnoreCase || (IgnoreCaseIfAllUpper && upper) || (IgnoreCaseIfAllLower && lower);

			// User dictionaries are matched as whole words, without affix or compound analysis.
			if (dic is UserDictionary) {
				bool initUpper = SentenceStart || (currentWord.Length > 0 && char.IsUpper(currentWord[0]) && AllowCapitalizedWords);
				if ((dic as UserDictionary).ContainsWord(currentWord, ignoreCase, initUpper)) {
					WordPart uwInfo = new WordPart();
					uwInfo.Text = currentWord;
					Result.Parts = new WordPart[] { uwInfo };
					return true;
				} else {
					return false;
				}
			}
			return this.Search(currentWord, Result, dic);
		}

		/// <summary>
		/// Prüft ein Wort für die Silbentrennung. m_hyphen erhält das Analyse-Resultat (null, wenn das Wort nicht erkannt wurde).
		/// </summary>
		/// <param name="word">Zu trennendes Wort</param>
		/// <param name="dic">Zu verwendendes Wörterbuch</param>
		internal void Hyphenate(string word, Dictionary dic)
		{
			SetDictionary(dic);
			// m_hyphen is null when the word is not recognized.
			m_hyphen = CheckWord(word, dic) ? Result : null;
		}

		/// <summary>
		/// Hilfsmethode. Ersetzt die in den Conditions festgelegten Zeichenfolgen.
		/// </summary>
		/// <param name="text">Ursprungstext</param>
		private string ApplyReplacements(string text)
		{
			// ReplaceFrom and ReplaceTo are parallel arrays. Replacements run in table order, each
			// on the output of the previous ones, and the loop bound is re-evaluated against the
			// changed text.
			for (int i = 0; i < conditions.ReplaceFrom.Length; i++) {
				string from = conditions.ReplaceFrom[i];
				for (int j = 0; j < (text.Length - from.Length + 1); j++) {
					bool match = true;
					for (int k = 0; match && k < from.Length; k++) {
						match &= (text[j + k] == from[k]);
					}
					if (match) {
						string pre = text.Substring(0, j);
						string repl = conditions.ReplaceTo[i];
						string post = text.Substring(j + from.Length);
						text = pre + repl + post;
					}
				}
			}
			return text;
		}

		/// <summary>
		/// Hilfsmethode. Lädt bei Bedarf fehlende Wörterbucheinträge nach und sucht das Wort.
		/// </summary>
		/// <param name="word">Das zu prüfende Wort</param>
		/// <param name="info">Das Infoelement des Analyseergebnisses</param>
		/// <param name="dic">Das Wörterbuch</param>
		private bool Search(string word, CompoundWord info, Dictionary dic)
		{
			// visited has one slot per character of currentWord, so the first two tests mean the
			// parts cover the whole word.
			if (info.CoveredLength == visited.Length && info.CoveredLength > 0 && Helper.GetCorrectWordLength(info) == currentWord.Length) {
				Result = info;
				return true;
			}
			// Entries are loaded lazily, at most once per branch. Once the word has at least
			// m_iLoadDepth characters, the entries under its first m_iLoadDepth characters are
			// loaded and that branch is removed. With depth 3, "Hausbau" loads branch "hau".
			if (dic is OpenOfficeDictionary && ((OpenOfficeDictionary)dic).PendingRoot != null && word.Length > dic.m_iLoadDepth - 1) {
				int[][] pos = FindBounds(word, ((OpenOfficeDictionary)dic).PendingRoot);
				if (pos != null) {
					LoadWords(pos, dic);
					Helper.RemoveLoadedBranch(((OpenOfficeDictionary)dic).PendingRoot, word.Substring(0, dic.m_iLoadDepth).ToLower());
				}
			}
			// Plain stems are tried before prefixed forms.
			return SearchStem(word, info, dic) || SearchPrefixed(word, info, dic);
		}

		/// <summary>
		/// Hilfsmethode. Sucht das Wort ab der aktuellen Position im Wortbaum.
		/// </summary>
		/// <param name="word">Das zu prüfende Wort</param>
		/// <param name="info">Das Infoelement des Analyseergebnisses</param>
		/// <param name="dic">Das Wörterbuch</param>
		private bool SearchStem(string word, CompoundWord info, Dictionary dic)
		{
			// The stem search from each start offset runs at most once per CheckWord; a later
			// attempt from the same offset fails at once.
			if (!visited[info.CoveredLength]) {
				visited[info.CoveredLength] = true;
				if (this.SearchNode(wordRoot, word, info, null, dic)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Hilfsmethode für Präfixebene 1.
		/// </summary>
		/// <param name="word">Das zu prüfende Wort</param>
		/// <param name="info">Das Infoelement des Analyseergebnisses</param>
		/// <param name="dic">Das Wörterbuch</param>
		private bool SearchPrefixed(string word, CompoundWord info, Dictionary dic)
		{
			int a;
			TrieChildrenNode[] root;
			if ((root = CollectPrefixNodes(word, prefixRoot, prefixStartNodes)).Length != 0) {
				// p is the length of text covered by earlier parts. a is 1 when this part starts
				// the word and its first letter may be capital, so case masks are compared from
				// index 1.
				int p = info.m_strText.Length;
				a = AllowCapitalizedWords && p == 0 && upperFlags[0] || SentenceStart && p == 0 ? 1 : 0;
				foreach (TrieChildrenNode pre in root) {
					foreach (AffixGroup separation in pre.Children) {
						// Groups that neither strip nor append are skipped.
						if (separation.Strip.Length == 0 && separation.Append.Length == 0)
							continue;
						// This builds the stem to look up: the strip plus the rest after the
						// prefix. A prefix node "un" with m_iLength 2 and an empty strip turns
						// "unklar" into "klar".
						string sub = separation.Strip + word.Substring(pre.m_iLength);
						// Requires a non-empty rest after the strip.
						if (sub.Length != separation.Strip.Length) {
							AffixNodePair[] root3;
							if ((root3 = FilterPrefixRules(pre, p, a, separation.Rules, sub)) != null) {
								AffixGroup group = new AffixGroup();
								group.Append = separation.Append;
								group.Strip = separation.Strip;
								group.Rules = root3;
								// The rebuilt stem may lie in a branch not yet loaded.
								if (dic is OpenOfficeDictionary && ((OpenOfficeDictionary)dic).PendingRoot != null && sub.Length > dic.m_iLoadDepth - 1) {
									int[][] pos = FindBounds(sub, ((OpenOfficeDictionary)dic).PendingRoot);
									if (pos != null) {
										LoadWords(pos, dic);
										Helper.RemoveLoadedBranch(((OpenOfficeDictionary)dic).PendingRoot, sub.Substring(0, dic.m_iLoadDepth).ToLower());
									}
								}
								if (this.SearchNode(wordRoot, sub, info, group, dic)) {
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Hilfsmethode. Durchläuft den Wortbaum Zeichen für Zeichen und prüft auf jeder Stufe Wortende, Punkt und Suffixe.
		/// </summary>
		/// <param name="node">Aktueller Knoten</param>
		/// <param name="word">Das zu prüfende Wort</param>
		/// <param name="info">Das Infoelement des Analyseergebnisses</param>
		/// <param name="prefixGroup">Gefundene Präfixgruppe</param>
		/// <param name="dic">Das Wörterbuch</param>
		private bool SearchNode(TrieTerminal node, string word, CompoundWord info, AffixGroup prefixGroup, Dictionary dic)
		{
			// At each child the order is trailing dot, longer stem, word end, then suffixes.
			// Longer stems are therefore tried before shorter splits.
			if (node.m_iLength < word.Length) {
				TrieTerminal child;
				if ((child = (TrieTerminal)Helper.GetChildNode(node, word[node.m_iLength])) != null) {
					if (this.SearchWithDot(child, word, info, prefixGroup, dic)) {
						return true;
					}
					if (this.SearchNode(child, word, info, prefixGroup, dic)) {
						return true;
					}
					if (this.SearchWordEnd(child, word, info, prefixGroup, dic)) {
						return true;
					}
					if (this.SearchSuffixes(child, word, info, prefixGroup, dic)) {
						return true;
					}
				}
				// The root also tries suffixes on an empty stem.
				if (node.m_ndParent == null) {
					if (this.SearchSuffixes(node, word, info, prefixGroup, dic)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Hilfsmethode. Prüft das Wort mit einem nachfolgenden Punkt (Abkürzung).
		/// </summary>
		/// <param name="node">Aktueller Knoten</param>
		/// <param name="word">Wort</param>
		/// <param name="info">Infoelement</param>
		/// <param name="prefixGroup">Gefundene Präfixgruppe</param>
		/// <param name="dic">Wörterbuch</param>
		private bool SearchWithDot(TrieTerminal node, string word, CompoundWord info, AffixGroup prefixGroup, Dictionary dic)
		{
			// Applies only when the node reaches the end of the word.
			if (node.IsWord && (node.m_iLength - 1) == (word.Length - 1)) {
				string tmpWord;
				if ((tmpWord = AppendDot(word)) != "") {
					bool ret = this.SearchNode(node, tmpWord, info, prefixGroup, dic);
					if (!ret) {
						// Bei fehlgeschlagener Suche die Änderungen rückgängig machen
						currentWord = currentWord.Substring(0, currentWord.Length - 1);
						upperFlags = Helper.RemoveLastBool(upperFlags);
						visited = Helper.RemoveLastBool(visited);
					}
					return ret;
				}
			}
			return false;
		}

		/// <summary>
		/// Hilfsmethode für die Wort-Rest-Analyse. Prüft, ob an diesem Knoten ein Wort endet, und sucht mit dem Rest weiter.
		/// </summary>
		/// <param name="node">Aktueller Knoten</param>
		/// <param name="word">Das zu prüfende Wort</param>
		/// <param name="info">Das Analyseinfoelement</param>
		/// <param name="prefixGroup">Gefundene Präfixgruppe</param>
		/// <param name="dic">Das zu verwendende Wörterbuch</param>
		private bool SearchWordEnd(TrieTerminal node, string word, CompoundWord info, AffixGroup prefixGroup, Dictionary dic)
		{
			if (node is TrieValueNode) {
				ConditionsPair[] cap;
				// GetCapabilities returns null when no capitalisation option fits the spelling.
				if ((cap = GetCapabilities((TrieValueNode)node, word, info, prefixGroup)) != null) {
					WordPart uwInfo = new WordPart();
					string help2 = word.Substring(0, node.m_iLength);
					uwInfo.Text = help2;
					if (prefixGroup != null) {
						foreach (AffixNodePair con in prefixGroup.Rules) {
							uwInfo.PrefixRule = con;
							uwInfo.Text = con.Parts[1] + help2.Substring(con.Parts[0].Length);
							// hasMore is true when text follows this part.
							if (this.AcceptPart(uwInfo, cap, info.CoveredLength == 0, !(word.Length == node.m_iLength))) {
								CompoundWord tmpWordInfo = this.Append(info, uwInfo);
								// Each prefix rule is tried until one leads to a full analysis.
								if (this.Search(word.Substring(node.m_iLength), tmpWordInfo, dic)) {
									return true;
								}
							}
						}
					} else {
						if (this.AcceptPart(uwInfo, cap, info.CoveredLength == 0, !(word.Length == node.m_iLength))) {
							CompoundWord tmpWordInfo = this.Append(info, uwInfo);
							// Indices are recorded only on this no-prefix path.
							tmpWordInfo.Indices = (node is TrieValueNode) ? ((TrieValueNode)node).Indices : null;
							// The result of this path is returned as it is. Empty-prefix rules are
							// tried only when the bare part is rejected.
							return this.Search(word.Substring(node.m_iLength), tmpWordInfo, dic);
						} else {
							return this.SearchWithEmptyPrefix(node, cap, word, info, uwInfo, dic);
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Hilfsmethode. Merkt sich den Knoten am Wortende und sucht nach Suffixen.
		/// </summary>
		private bool SearchSuffixes(TrieTerminal node, string word, CompoundWord info, AffixGroup prefixGroup, Dictionary dic)
		{
			// A node marked terminal at full length ends the search with true (see Check).
			// Otherwise a node reaching the full length is kept in lastNode.
			if (!node.IsTerminal || (node.m_iLength != currentWord.Length)) {
				if (node.m_iLength == currentWord.Length) {
					lastNode = node;
				}
				return SearchSuffixNodes(node, word, info, prefixGroup, dic);
			}
			return true;
		}

		/// <summary>
		/// Hilfsmethode für den Fall, dass auf das Wort im Text ein Punkt folgt. Das Wort wird dann um den Punkt erweitert.
		/// </summary>
		/// <param name="word">Aktuelles Wort</param>
		/// <returns>Der um einen Punkt erweiterte string oder ein leerer string</returns>
		private string AppendDot(string word)
		{
			string help = "";
			// Ohne geprüften Text (IsCorrect, Silbentrennung) folgt dem Wort kein Punkt
			if (matches == null) {
				return help;
			}
			// skipCount is 0 while Check looks up a word, so this is the current match.
			Match m = matches[matchIndex + skipCount];
			int pos = m.Index + m.Length;
			int tmpPos = pos;
			if (pos < checkedText.Length && checkedText[tmpPos] == '.') {
				word += ".";
				currentWord += ".";
				upperFlags = Helper.AddNewBool(upperFlags, char.IsUpper('.'));			//Boolean des hinzugefügten Punktes (wird immer auf False gesetzt)
				visited = Helper.AddNewBool(visited, false);
				return word;
			}
			return help;
		}

		/// <summary>
		/// Gibt die Kapitalisierungsoptionen eines Knotens zurück, die zur Schreibweise des Wortes passen.
		/// </summary>
		/// <param name="node">Zu durchsuchender Knoten.</param>
		/// <param name="word">Das zu prüfende Wort.</param>
		/// <param name="info">Informationsknoten des zu prüfenden Wortteils.</param>
		/// <param name="prefixGroup">Gefundene Präfixgruppe.</param>
		/// <returns>Gibt ein Array der Kapitalisierungsoptionen zurück.</returns>
		private ConditionsPair[] GetCapabilities(TrieValueNode node, string word, CompoundWord info, AffixGroup prefixGroup)
		{
			ConditionsPair[] cap;
			if ((cap = GetCaseCapabilities(prefixGroup, node, null, info)) != null) {
				// When the part is not alone, only options tested by the compound checks in
				// AcceptPart (0 to 4) are kept, plus those barred from standing alone by
				// CheckWhole (6). The result is null if none remain.
				if (info.Parts.Length != 0 || word.Length > node.m_iLength) {
					ConditionsPair[] capInfoHelp = new ConditionsPair[cap.Length];
					int l = 0;
					for (int i = 0; i < cap.Length; i++) {
						bool[] opt = cap[i].Options;
						if (opt[0] || opt[1] || opt[2] || opt[3] || opt[4] || opt[6])
						{
							capInfoHelp[l] = cap[i];
							l++;
						}
					}
					if (l == 0) {
						return null;
					}
					cap = new ConditionsPair[l];
					for (int i = 0; i < l; i++) {
						cap[i] = capInfoHelp[i];
					}
				}
			}
			return cap;
		}

		/// <summary>
		/// Hilfsmethode. Prüft alle zum Wortrest passenden Suffixknoten.
		/// </summary>
		private bool SearchSuffixNodes(TrieTerminal node, string word, CompoundWord info, AffixGroup prefixGroup, Dictionary dic)
		{
			// The suffix tree is walked with the rest of the word after the node, deepest nodes
			// first.
			foreach (TrieChildrenNode suffix in CollectPrefixNodes(word.Substring(node.m_iLength), suffixRoot, suffixStartNodes)) {
				if (this.SearchSuffix(word, info, node, suffix, prefixGroup, dic)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Hilfsmethode. Prüft das Wort mit den Suffixen eines Suffixknotens.
		/// </summary>
		/// <param name="word">Das Wort, das analysiert werden soll</param>
		/// <param name="info">Das Infoelement des Analyse-Resultats</param>
		/// <param name="node">Der aktuelle Knoten im Wortbaum</param>
		/// <param name="suffix">Der Suffixknoten</param>
		/// <param name="prefixGroup">Gefundene Präfixgruppe</param>
		/// <param name="dic">Das Hauptwörterbuch</param>
		private bool SearchSuffix(string word, CompoundWord info, TrieTerminal node, TrieChildrenNode suffix, AffixGroup prefixGroup, Dictionary dic)
		{
			foreach (AffixGroup sufInfo in suffix.Children) {
				// This is the stem with the strip restored; it may lie in a branch not yet loaded.
				string sub = word.Substring(0, node.m_iLength) + sufInfo.Strip;

				if (dic is OpenOfficeDictionary && ((OpenOfficeDictionary)dic).PendingRoot != null && sub.Length > dic.m_iLoadDepth - 1) {
					int[][] pos = FindBounds(sub, ((OpenOfficeDictionary)dic).PendingRoot);
					if (pos != null) {
						LoadWords(pos, dic);
						Helper.RemoveLoadedBranch(((OpenOfficeDictionary)dic).PendingRoot, sub.Substring(0, dic.m_iLoadDepth).ToLower());
					}
				}
				TrieValueNode ownNode;
				// Stem plus strip must end on a value node.
				if ((ownNode = (TrieValueNode)this.FindValueNode(node, sufInfo.Strip)) != null) {
					AffixNodePair[] root3;
					if ((root3 = FilterSuffixRules(suffix, info, prefixGroup, node.m_iLength, sufInfo.Rules)) != null) {
						// Suffix conditions are matched against the lowercase form.
						string sub2 = word.Substring(0, node.m_iLength).ToLower() + sufInfo.Strip;
						foreach (AffixNodePair sufCondition in root3) {
							if (this.MatchesSuffixCondition(sub2, sufCondition.Parts[2])) {
								// The suffix key must be allowed by the stem's entries or by a
								// prefix rule.
								if (this.ContainsAffix(sufCondition.Key, ownNode, prefixGroup)) {
									ConditionsPair[] cap;
									if ((cap = this.GetCaseCapabilities(prefixGroup, ownNode, sufCondition, info)) != null) {
										WordPart wordInfo = new WordPart();
										wordInfo.SuffixRule = sufCondition;
										if (prefixGroup != null) {
											foreach (AffixNodePair con in prefixGroup.Rules) {
												int diff = con.Parts[1].Length - con.Parts[0].Length;
												// diff is the length change caused by the prefix.
												// For a stem of 4, diff 2 and a suffix append of 2,
												// the part takes 8 characters of currentWord and
												// consumes 6 characters of word.
												wordInfo.Text = currentWord.Substring(info.m_strText.Length, node.m_iLength + diff + sufCondition.Parts[1].Length);
												int l = wordInfo.Text.Length - diff;
												wordInfo.PrefixRule = con;
												if (this.AcceptPart(wordInfo, cap, info.CoveredLength == 0, !(word.Length == l))) {
													CompoundWord tmpWordInfo = this.Append(info, wordInfo);
													// The first accepted prefix rule decides; its result
													// is returned without trying the others.
													return this.Search(word.Substring(l), tmpWordInfo, dic);
												}
											}
										} else {
											wordInfo.Text = currentWord.Substring(info.m_strText.Length, node.m_iLength + sufCondition.Parts[1].Length);
											int l2 = wordInfo.Text.Length;
											if (this.AcceptPart(wordInfo, cap, info.CoveredLength == 0, !(word.Length == l2))) {
												CompoundWord tmpWordInfo = this.Append(info, wordInfo);
												return this.Search(word.Substring(l2), tmpWordInfo, dic);
											}
											if (this.SearchWithEmptyPrefix(node, cap, word, info, wordInfo, dic)) {
												return true;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Hilfsmethode. Durchläuft den Wortbaum mit dem übergebenen Text und gibt den erreichten Endknoten zurück.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="word"></param>
		private TrieTerminal FindValueNode(TrieTerminal node, string word)
		{
			// An empty strip returns the node itself if it is a value node.
			if (word.Length > 0) {
				char ch = word[0];
				TrieTerminal child;
				if ((child = (TrieTerminal)Helper.GetChildNode(node, ch)) != null) {
					return this.FindValueNode(child, word.Substring(1));
				} else {
					return null;
				}
			} else {
				if (node is TrieValueNode) {
					return node;
				} else {
					return null;
				}
			}
		}

		/// <summary>
		/// Hilfsmethode. Filtert die Suffix-Conditions nach der Schreibweise des Wortes.
		/// </summary>
		private AffixNodePair[] FilterSuffixRules(TrieChildrenNode affixNode, CompoundWord info, AffixGroup prefixGroup, int offset, AffixNodePair[] rules)
		{
			// Start nodes (m_iLength 0) and case-insensitive lookups are not filtered by case.
			if (ignoreCase || affixNode.m_iLength == 0) {
				return rules;
			}

			int len1 = 0;
			if (prefixGroup != null) {
				len1 = prefixGroup.Append.Length - prefixGroup.Strip.Length;
			}
			// This is the index in currentWord where the suffix begins: earlier parts, plus the
			// prefix length change, plus the stem. With 4 earlier characters, no prefix and a stem
			// of 3, it is 7.
			int len2 = info.m_strText.Length + len1 + offset;

			bool[] wordCase = this.GetCase(len2, affixNode.m_iLength);
			AffixNodePair[] rRet = this.FilterByCase(rules, wordCase, 0); 
			return  rRet;
		}

		/// <summary>
		/// Hilfsmethode. Gibt die Conditions zurück, deren Schreibweise mit den Tests übereinstimmt.
		/// </summary>
		private AffixNodePair[] FilterByCase(AffixNodePair[] rules, bool[] tests, int start)
		{
			AffixNodePair[] tmpCon = new AffixNodePair[rules.Length];
			int k = 0;
			foreach (AffixNodePair con in rules) {
				bool eq = true;
				for (int i = start; eq && i < tests.Length; i++) {
					eq &= (tests[i] == con.CaseMask[i]);
				}
				if (eq) {
					tmpCon[k] = con;
					k++;
				}
			}
			// Returns the input array itself when every rule matches, and null when none does.
			if (k != 0) {
				if (k == rules.Length) {
					return rules;
				}
				AffixNodePair[] result = new AffixNodePair[k];
				for (int i = 0; i < k; i++) {
					result[i] = tmpCon[i];
				}
				return result;
			}
			return null;
		}

		/// <summary>
		/// Hilfsmethode. Gibt TRUE zurück, wenn das Wortende mit der Condition übereinstimmt.
		/// </summary>
		private bool MatchesSuffixCondition(string suffix, string condition)
		{
			if (condition.Length > 0) {
				if (suffix.Length > 0) {
					// Conditions are matched from the end backwards. A bracket class matches when
					// the character is in it, or, with ^, when it is not. So "[^aeiou]y" matches
					// "try" but not "play". A condition longer than the word fails; an empty one
					// always matches.
					int consLength = condition.Length - 1;
					char ch = suffix[suffix.Length - 1];
					char ch2 = condition[consLength];
					if (ch2 == ']') {
						consLength -= 1;
						bool temp = false;
						bool temp2 = false;
						while ((ch2 = condition[consLength]) != '[') {
							temp = temp || ch == ch2;
							temp2 = temp2 || ch2 == '^';
							consLength -= 1;
						}
						return (temp != temp2) && this.MatchesSuffixCondition(suffix.Substring(0, suffix.Length - 1), condition.Substring(0, consLength));
					} else {
						if (suffix[suffix.Length - 1] == condition[condition.Length - 1]) {
							return this.MatchesSuffixCondition(suffix.Substring(0, suffix.Length - 1), condition.Substring(0, consLength));
						} else {
							return false;
						}
					}
				} else {
					return false;
				}
			} else {
				return true;
			}
		}

		/// <summary>
		/// Hilfsmethode. Prüft, ob ein Affixschlüssel in den Einträgen des Knotens oder den Präfix-Conditions vorkommt.
		/// </summary>
		private bool ContainsAffix(string key, TrieValueNode node, AffixGroup prefixGroup)
		{
			bool found = false;
			for (int l = 0; !found && l < node.Edges.Length; l++) {
				// Key texts are fixed-width runs of keys, so each text length must be a multiple
				// of key.Length. With 2-character keys, "AbCd" holds "Ab" and "Cd".
				for (int k = 0; k < node.Edges[l].Text.Length; k += key.Length) {
					found |= (node.Edges[l].Text.Substring(k, key.Length) == key);
				}
			}
			if (!found && prefixGroup != null) {
				for (int l = 0; !found && l < prefixGroup.Rules.Length; l++) {
					AffixNodePair con = prefixGroup.Rules[l];
					for (int k = 0; !found && k < con.AllowedKeys.Length; found |= (con.AllowedKeys.Substring(k, key.Length) == key), k += key.Length) ;
				}
			}
			return found;
		}

		/// <summary>
		/// Hilfsmethode. Gibt alle Präfix-Conditions zurück, die zum Wortrest und zur Schreibweise passen.
		/// </summary>
		private AffixNodePair[] FilterPrefixRules(TrieChildrenNode affixNode, int pos, int start, AffixNodePair[] rules, string rest)
		{
			// For start nodes and case-insensitive lookups only the conditions are checked.
			// Otherwise case masks are also compared from index start.
			if (ignoreCase || affixNode.m_iLength == 0) {
				int l = 0;
				AffixNodePair[] tmpCon = new AffixNodePair[rules.Length];
				foreach (AffixNodePair con in rules) {
					if (this.MatchesPrefixCondition(rest, con.Parts[2])) {
						tmpCon[l] = con;
						l++;
					}
				}
				if (l == 0) {
					return null;
				}
				if (rules.Length == l) {
					return rules;
				}
				rules = new AffixNodePair[l];
				for (int i = 0; i < rules.Length; i++) {
					rules[i] = tmpCon[i];
				}

				return rules;
			} else {
				bool[] wordCase = this.GetCase(pos, affixNode.m_iLength);
				return this.FilterByCaseAndCondition(rules, wordCase, start, rest);
			}
		}

		/// <summary>
		/// Hilfsmethode. Gibt TRUE zurück, wenn der Wortanfang mit der Condition übereinstimmt.
		/// </summary>
		private bool MatchesPrefixCondition(string prefix, string condition)
		{
			if (condition.Length > 0) {
				if (prefix.Length > 0) {
					// Mirrors MatchesSuffixCondition, matching from the start forwards: "[^aeiou]"
					// matches "klar".
					int consLength = 0;
					char ch = prefix[0];
					char ch2 = condition[consLength];
					if (ch2 == '[') {
						consLength += 1;
						bool temp = false;
						bool temp2 = false;
						while ((ch2 = condition[consLength]) != ']') {
							temp = temp || ch == ch2;
							temp2 = temp2 || ch2 == '^';
							consLength += 1;
						}
						return (temp != temp2) && this.MatchesPrefixCondition(prefix.Substring(1), condition.Substring(consLength + 1));
					} else {
						if (prefix[0] == condition[0]) {
							return this.MatchesPrefixCondition(prefix.Substring(1), condition.Substring(consLength + 1));
						} else {
							return false;
						}
					}
				} else {
					return false;
				}
			} else {
				return true;
			}
		}

		/// <summary>
		/// Hilfsmethode. Gibt die Conditions zurück, die zur Schreibweise und zum Wortrest passen.
		/// </summary>
		private AffixNodePair[] FilterByCaseAndCondition(AffixNodePair[] rules, bool[] tests, int start, string rest)
		{
			AffixNodePair[] tmpCon = new AffixNodePair[rules.Length];
			int k = 0;
			foreach (AffixNodePair con in rules) {
				bool eq = true;
				for (int i = start; eq && i < tests.Length; i++) {
					eq &= (tests[i] == con.CaseMask[i]);
				}
				if (eq && this.MatchesPrefixCondition(rest, con.Parts[2])) {
					tmpCon[k] = con;
					k++;
				}
			}
			if (k != 0) {
				if (k == rules.Length) {
					return rules;
				}
				AffixNodePair[] result = new AffixNodePair[k];
				for (int i = 0; i < k; i++) {
					result[i] = tmpCon[i];
				}

				return result;
			}
			return null;
		}

		/// <summary>
		/// Hilfsmethode. Prüft den Wortteil mit den Präfix-Conditions ohne abzutrennende Zeichen.
		/// </summary>
		private bool SearchWithEmptyPrefix(TrieTerminal node, ConditionsPair[] caps, string word, CompoundWord info, WordPart part, Dictionary dic)
		{
			// Only rules whose condition matches the word start are tried; part.PrefixRule is set
			// in place for each one.
			if (emptyPrefixRules.Length != 0) {
				foreach (AffixNodePair condition in emptyPrefixRules) {
					if (this.MatchesPrefixCondition(word, condition.Parts[2])) {
						part.PrefixRule = condition;
						if (this.AcceptPart(part, caps, info.CoveredLength == 0, !(word.Length == part.Text.Length))) {
							CompoundWord tmpWordInfo = this.Append(info, part);
							if (this.Search(word.Substring(part.Text.Length), tmpWordInfo, dic)) {
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Prüft, ob ein Wortteil mit einer der Kapitalisierungsoptionen an seiner Position im Wort zulässig ist.
		/// </summary>
		/// <param name="part">Wortteil</param>
		/// <param name="caps">Kapitalisierungsoptionen</param>
		/// <param name="isFirst">Ob der Teil am Wortanfang steht</param>
		/// <param name="hasMore">Ob weitere Teile folgen</param>
		private bool AcceptPart(WordPart part, ConditionsPair[] caps, bool isFirst, bool hasMore)
		{
			bool pre = part.PrefixRule != null;
			string pc = (pre) ? part.PrefixRule.Key : "";			//pc = precondition
			bool suf = part.SuffixRule != null;
			string sc = (suf) ? part.SuffixRule.Key : "";			//sc = suffixcondition
			// Parts shorter than MinWordLength are allowed only when they are the whole word. With
			// a minimum of 3, "ab" passes alone but not as a compound part.
			if (part.Text.Length < conditions.MinWordLength && part.Text.Length != currentWord.Length) {
				return false;
			}

			// The first option that passes all checks is stored on the part.
			foreach (ConditionsPair cap in caps) {
				if (this.AffixesAllowed(part, cap, pre, suf, pc, sc)) {
					if (this.ForceAffixSatisfied(cap, pre, suf)) {
						if (isFirst) {
							if (hasMore) {
								if (!this.CheckFirstOfCompound(part, cap, pre, suf)) {
									continue;
								}
							} else {
								if (!this.CheckWhole(part, cap, pre, suf)) {
									continue;
								}
							}
						} else {
							if (hasMore) {
								if (!this.CheckMiddleOfCompound(part, cap, pre, suf)) {
									continue;
								}
							} else {
								if (!this.CheckLastOfCompound(part, cap, pre, suf)) {
									continue;
								}
							}
						}
					} else {
						continue;
					}
					if (this.OppositeMatches(part, pre, suf)) {
						part.Capability = cap;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Hilfsmethode. Prüft, ob Präfix und Suffix des Wortteils miteinander und mit der Kapitalisierungsoption zulässig sind.
		/// </summary>
		private bool AffixesAllowed(WordPart part, ConditionsPair cap, bool pre, bool suf, string pc, string sc)
		{
			bool cpre = false;
			bool csuf = false;
			if (pre) {
				cpre = cap.Text.Contains(pc);
			}
			if (suf) {
				csuf = cap.Text.Contains(sc);
			}
			// A prefix not listed in the option is accepted only if the suffix is listed and its
			// allowed keys include the prefix key. The same holds the other way round.
			if (pre && !cpre) {
				if (!this.SuffixAllows(part, csuf, pc)) {
					return false;
				}
			}
			if (suf && !csuf) {
				if (!this.PrefixAllows(part, cpre, sc)) {
					return false;
				}
			}
			// The part is rejected when every affix present carries option 8; one affix without it
			// is enough to allow it.
			if ((pre && part.PrefixRule.Options[8] && (!suf || part.SuffixRule.Options[8])) || (suf && part.SuffixRule.Options[8] && (!pre || part.PrefixRule.Options[8]))) {
				return false;
			}
			return true;
		}

		private bool PrefixAllows(WordPart part, bool allowed, string key)
		{
			if (!allowed) {
				return false;
			}
			if (!part.PrefixRule.AllowedKeys.Contains(key)) {
				return false;
			}
			return true;
		}

		private bool SuffixAllows(WordPart part, bool allowed, string key)
		{
			if (!allowed) {
				return false;
			}
			if (!part.SuffixRule.AllowedKeys.Contains(key)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Hilfsmethode. Verlangt die Kapitalisierungsoption ein Affix, muss ein Präfix oder Suffix vorhanden sein.
		/// </summary>
		private bool ForceAffixSatisfied(ConditionsPair cap, bool pre, bool suf)
		{
			// Option 5 requires at least one affix.
			if (cap.Options[5]) {
				if (!(pre | suf)) {
					return false;
				}
			}
			return true;
		}

		private bool CheckWhole(WordPart part, ConditionsPair cap, bool pre, bool suf)
		{
			// Option 6 on the capitalisation or option 9 on an affix bars the part from standing
			// alone.
			if (cap.Options[6] || ((pre && part.PrefixRule.Options[9]) || (suf && part.SuffixRule.Options[9]))) {
				return false;
			}
			return true;
		}

		private bool CheckFirstOfCompound(WordPart part, ConditionsPair cap, bool pre, bool suf)
		{
			// Options 0 or 2 allow the first position directly, and a suffix then needs option 7.
			// Otherwise an affix with option 1 or 3 must allow it.
			if (cap.Options[0] || cap.Options[2]) {
				if (suf && !part.SuffixRule.Options[7]) {
					return false;
				}
			} else {
				if (!(pre | suf)) {
					return false;
				}
				if ((suf && (part.SuffixRule.Options[1] || part.SuffixRule.Options[3])) || (pre && (part.PrefixRule.Options[1] || part.PrefixRule.Options[3]))) {
					if (suf && !part.SuffixRule.Options[7]) {
						return false;
					}
				} else {
					return false;
				}
			}
			// An affix with option 4 is never allowed in any position of a compound.
			if (suf && part.SuffixRule.Options[4]) {
				return false;
			}
			if (pre && part.PrefixRule.Options[4]) {
				return false;
			}
			return true;
		}

		private bool CheckMiddleOfCompound(WordPart part, ConditionsPair cap, bool pre, bool suf)
		{
			// Options 2 or 4 allow a middle position; if affixes are present, at least one needs
			// option 7. Otherwise an affix with option 3 or 6 must allow it.
			if (cap.Options[2] || cap.Options[4]) {
				if ((suf | pre) && (!suf || !part.SuffixRule.Options[7]) && (!pre || !part.PrefixRule.Options[7])) {
					return false;
				}
			} else {
				if (!(pre | suf)) {
					return false;
				}
				if ((suf && (part.SuffixRule.Options[3] || part.SuffixRule.Options[6])) || (pre && (part.PrefixRule.Options[3] || part.PrefixRule.Options[6]))) {
					if ((!suf || !part.SuffixRule.Options[7]) && (!pre || !part.PrefixRule.Options[7])) {
						return false;
					}
				} else {
					return false;
				}
			}
			if (suf && part.SuffixRule.Options[4]) {
				return false;
			}
			if (pre && part.PrefixRule.Options[4]) {
				return false;
			}
			return true;
		}

		private bool CheckLastOfCompound(WordPart part, ConditionsPair cap, bool pre, bool suf)
		{
			// Options 1, 2 or 3 allow the last position, and a prefix then needs option 7.
			// Otherwise an affix with option 2, 3 or 5 must allow it.
			if (cap.Options[1] || cap.Options[2] || cap.Options[3]) {
				if (pre) {
					if (!part.PrefixRule.Options[7]) {
						return false;
					}
				}
			} else {
				if (!(pre | suf)) {
					return false;
				}
				if ((suf && (part.SuffixRule.Options[2] || part.SuffixRule.Options[3] || part.SuffixRule.Options[5])) || (pre && (part.PrefixRule.Options[2] || part.PrefixRule.Options[3] || part.PrefixRule.Options[5]))) {
					if (pre && !part.PrefixRule.Options[7]) {
						return false;
					}
				} else {
					return false;
				}
			}
			if (suf && part.SuffixRule.Options[4]) {
				return false;
			}
			if (pre && part.PrefixRule.Options[4]) {
				return false;
			}
			return true;
		}

		private bool OppositeMatches(WordPart part, bool pre, bool suf)
		{
			// Option 0 must agree on both sides: an affix with it needs an opposite affix that has
			// it too, so a suffix alone with option 0 is rejected.
			if ((suf && part.SuffixRule.Options[0]) != (pre && part.PrefixRule.Options[0])) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Hilfsmethode. Erweitert das Analyseergebnis um das letzte gefundene Element.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="part"></param>
		private CompoundWord Append(CompoundWord info, WordPart part)
		{
			// A new object per step leaves info untouched, so a failed branch needs no undo.
			CompoundWord wordInfo = new CompoundWord();
			WordPart[] help = new WordPart[info.Parts.Length + 1];
			for (int i = 0; i < info.Parts.Length; i++) {
				help[i] = info.Parts[i];
				wordInfo.m_strText += info.Parts[i].Text;
			}
			help[info.Parts.Length] = part;
			wordInfo.Parts = help;
			wordInfo.m_strText += part.Text;
			wordInfo.CoveredLength = info.CoveredLength + part.Text.Length;
			return wordInfo;
		}

		/// <summary>
		/// Hilfsmethode. Sammelt alle Affixknoten, die entlang des Wortes im Affixbaum liegen.
		/// </summary>
		/// <param name="word"></param>
		/// <param name="root"></param>
		/// <param name="found"></param>
		private TrieChildrenNode[] CollectPrefixNodes(string word, TrieBranch root, TrieChildrenNode[] found)
		{
			// Nodes are prepended, so the deepest (longest affix) comes first and the start nodes
			// passed in come last.
			if (word.Length > 0) {
				TrieBranch node;
				if ((node = (TrieBranch)Helper.GetChildNode(root, word[0])) != null) {
					if (node is TrieChildrenNode) {
						TrieChildrenNode[] root3 = new TrieChildrenNode[found.Length + 1];
						root3[0] = (TrieChildrenNode)node;
						for (int i = 0; i < found.Length; i++) {
							root3[i + 1] = found[i];
						}
						found = root3;
					}
					return this.CollectPrefixNodes(word.Substring(1), node, found);
				}
			}
			return found;
		}

		/// <summary>
		/// Hilfsmethode. Gibt die Großschreibung eines Wortabschnitts zurück.
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="length"></param>
		private bool[] GetCase(int pos, int length)
		{
			bool[] wordCase = new bool[length];
			for (int i = 0; i < length; i++) {
				wordCase[i] = upperFlags[i + pos];
			}

			return wordCase;
		}

		/// <summary>
		/// Hilfsmethode. Gibt die Kapitalisierungsoptionen des Knotens zurück, die zur Schreibweise des Wortteils passen.
		/// </summary>
		/// <param name="prefixGroup"></param>
		/// <param name="node"></param>
		/// <param name="rule"></param>
		/// <param name="info"></param>
		private ConditionsPair[] GetCaseCapabilities(AffixGroup prefixGroup, TrieValueNode node, AffixNodePair rule, CompoundWord info)
		{
			if (ignoreCase) {
				return node.Edges;
			}

			int len = 0;
			int len1 = 0;

			if (prefixGroup != null) {
				len = prefixGroup.Strip.Length;
				len1 = prefixGroup.Append.Length;
			}
			int len2 = (rule != null) ? rule.Parts[0].Length : 0;
			int len3 = info.m_strText.Length + len1;
			int len4 = node.m_iLength - len - len2;

			bool oldVal = InCompound;
			// par is false only for the first part outside a compound recheck whose first letter
			// may be capital. That letter is then left out of the comparison.
			bool par = oldVal || ((len3 > 0) || (!SentenceStart && (!AllowCapitalizedWords || !upperFlags[0])));

			// For "Haus" at sentence start, with no affixes and node length 4, this gives position
			// 1, flag offset 1 and length 3. So "aus" is compared with Flags[1..3].
			len3 += par ? 0 : 1;
			len += par ? 0 : 1;
			len4 -= par ? 0 : 1;

			// With nothing left to compare, every option matches.
			bool[] wordCase = (len4 > 0) ? this.GetCase(len3, len4) : new bool[0];
			return this.FilterCapabilities(node.Edges, wordCase, len);
		}

		/// <summary>
		/// Hilfsmethode. Gibt die Kapitalisierungsoptionen zurück, deren Schreibweise mit den Tests übereinstimmt.
		/// </summary>
		/// <param name="caps"></param>
		/// <param name="cases"></param>
		/// <param name="start"></param>
		private ConditionsPair[] FilterCapabilities(ConditionsPair[] caps, bool[] cases, int start)
		{
			ConditionsPair[] tmpCapInfo = new ConditionsPair[caps.Length];
			int i_max = 0;
			foreach (ConditionsPair cap in caps) {
				bool eq = true;
				for (int i = 0; eq && i < cases.Length; i++) {
					eq &= (cases[i] == cap.Flags[i + start]);
				}
				if (eq) {
					tmpCapInfo[i_max] = cap;
					i_max++;
				}
			}
			if (i_max != 0) {
				if (i_max == caps.Length) {
					return caps;
				}
				ConditionsPair[] retCap = new ConditionsPair[i_max];
				for (int i = 0; i < i_max; i++) {
					retCap[i] = tmpCapInfo[i];
				}
				return retCap;
			}
			// Returns null when no option matches, and the input array itself when all do.
			return null;
		}

		/// <summary>
		/// Ermittelt die Wortgrenzen für das Wort.
		/// </summary>
		/// <param name="word">das zu prüfende Wort</param>
		/// <param name="root">Index der noch nicht geladenen Wörter</param>
		private int[][] FindBounds(string word, TrieRoot root)
		{
			// Descends the pending tree as far as the characters of the word lead. The table of
			// the deepest node reached is returned if that node is a table node.
			if (word.Length > 0 && root.m_rndChildren != null) {
				Node node = Helper.GetChildNode(root, word[0]);
				if (node != null) {
					return this.FindBounds(word.Substring(1), (TrieRoot)node);
				}
			}
			if (root is TrieTableNode) {
				return ((TrieTableNode)root).Table;
			}
			return null;
		}

		/// <summary>
		/// Fügt alle zugehörigen Wörterbucheinträge einem OpenOffice-basierten Wörterbuch hinzu.
		/// </summary>
		/// <param name="bounds">Eine Liste der Wortgrenzen (ausgelesen aus dem OpenOffice-Wörterbuch).</param>
		/// <param name="dic">Anzuhängendes OpenOffice-Wörterbuch.</param>
		private void LoadWords(int[][] bounds, Dictionary dic)
		{
			string[] words = ((OpenOfficeDictionary)dic).WordList;
			int l = 0;
			for (int i = 0; i < bounds.Length; i++) {
				// Each row is a start index and a count in WordList. {{10,3},{40,2}} loads 5
				// words: 10 to 12 and 40 to 41.
				l += bounds[i][1];
			}
			string[] helpWords = new string[l];
			int j = 0;
			for (int i = 0; i < bounds.Length; i++) {
				int len = bounds[i][1];
				Array.Copy(words, bounds[i][0], helpWords, j, len);
				j += len;
			}
			foreach (string word in helpWords) {
				Parser.AddOpenOfficeDictionaryWord(dic, word, -1, false);	 //Wörter durchlaufen - OpenOffice
			}
			return;
		}

		private TrieBranch suffixRoot;
		private TrieBranch prefixRoot;
		private TrieTerminal wordRoot;
		private AffixConditions conditions;
		private Dictionary dictionary;
		private TrieChildrenNode[] suffixStartNodes;
		private TrieChildrenNode[] prefixStartNodes;
		private AffixNodePair[] emptyPrefixRules;
		private bool[] upperFlags;
		private TrieTerminal lastNode;
		/// <summary>
		/// Set after each word; an error suppresses repeat detection for the next word.
		/// </summary>
		private bool lastWasError;
		private MatchCollection matches;
		/// <summary>
		/// Number of matches to skip after the current one; see Check.
		/// </summary>
		private int skipCount;
		private bool[] visited;
		internal bool IgnoreCaseIfAllLower;
		internal bool IgnoreCaseIfAllUpper;
		internal bool IgnoreCase;
		internal bool InCompound;
		internal bool SentenceStart;
		internal bool AllowCapitalizedWords;
		internal bool IgnoreEmails;
		internal bool ReservedOption;
		internal bool IgnoreAllCapsWords;
		internal bool IgnoreWordsWithNumbers;
		internal bool IgnoreRepeatedWords;
		internal bool IgnoreUrls;
		/// <summary>
		/// Effective per-word case mode, computed by CheckWord from the options above.
		/// </summary>
		private bool ignoreCase;
		internal bool MarkZWords;

		internal CompoundWord Result = new CompoundWord();
		internal CompoundWord m_hyphen;
		internal bool isCalledFromHyphenationList;
		private string currentWord = "";
		private string checkedText = "";
		private int matchIndex = -1;
		internal IncorrectWordCollection IncorrectWords = new IncorrectWordCollection();

		private Regex digitRegex = new Regex("\\d"),
			nonUpperRegex = new Regex("\\P{Lu}"),
			emailRegex = new Regex("^[x_5a-zA-Z0-9\\x2D]+([\\x2B\\x2e][x_5Fa-zA-Z0-9\\x2D]+)*@[a-zA-Z0-9\\x2D]+(\\.[a-zA-Z0-9\\x2D]+)*\\.(([0-9]{1,3})|([a-zA-Z]{2,3})|(aero|coop|info|museum|name))$"),
			urlPrefixRegex = new Regex("^(http://|https://|ftp://|www\\.)"),
			atRegex = new Regex("@"),
			webStartRegex = new Regex("^(http|https|ftp|www)"),
			separatorRegex = new Regex("\\n+|[^\\w]*[^\\s]+"),
			nonSpaceRegex = new Regex("\\S+"),
			controlCharRegex = new Regex("[\\x1D\\x1E\\x1F]"),
			numberingRegex = new Regex("^(\\d+[.\\d]*)+$"), //GliederungsNummerierungen : 1.1.1.1.1.1...
			wordCoreRegex = new Regex("[^\\x2a-\\x2c\\x2e\\x3a\\x3b\\x3f\\x7c\\x7e\\x21-\\x27\\xa1-\\xbf\\.\\!\\?\\:;,]+.*[^\\x2a-\\x2c\\x2e\\x3a\\x3b\\x3f\\x7c\\x7e\\x21-\\x27\\xa1-\\xbf\\.\\!\\?\\:;,]+");	//Wortkern ohne führende und abschließende Satzzeichen
	}
}
