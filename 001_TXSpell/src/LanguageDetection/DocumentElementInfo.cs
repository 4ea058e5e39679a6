/*
 * DocumentElementInfo takes a one-time snapshot of a document element's properties through the
 * accessor. Which properties it reads depends on the element's runtime type name. WordRecord does
 * the same for one misspelled word: it reads the values through the accessor or, when the accessor
 * is null, from an IncorrectWord. It also keeps the element snapshot. Matches compares these
 * cached values with a live word object and its formatted text. The IsDuplicate and IsFlagged
 * setters update the cache and the underlying object together.
 */
using System.Globalization;

namespace LanguageDetection
{
	/// <summary>
	/// Every getter returns the value cached at construction, so changes to the element made later
	/// are not seen.
	/// </summary>
	class DocumentElementInfo
	{
		private object element;
		private string elementTypeName;
		private object headerText;
		private object headerFooterText;
		private int headerFooterIndex;
		private bool isHeaderContext;
		private int position;
		private object formatting;
		private object extraData;

		internal DocumentElementInfo(object obj, ObteZoAccessor accessor)
		{
			element = obj;
			elementTypeName = element.GetType().Name;
			// Types are told apart by their runtime class name. For a "MainText" element only
			// Element and ElementTypeName are filled, and every other field keeps its default
			// (null, 0 or false).
			if (elementTypeName != "MainText")
			{
				// For a header or footer, the kind is stored as a string, along with its section
				// index. Position, Formatting and ExtraData stay at their defaults.
				if (elementTypeName == "HeaderFooter")
				{
					headerFooterText = accessor.GetHeaderFooterType(element).ToString();
					headerFooterIndex = accessor.GetSectionIndex(element);
				}
				else
				{
					// For any other element, HeaderText is read only when GetVersion returns 0x11
					// and stays null otherwise. Position, location and size are read in either
					// case.
					isHeaderContext = (accessor.GetVersion() == 0x11);
					if (isHeaderContext)
						headerText = accessor.GetInsertionMode(element).ToString();
					position = accessor.GetTextPosition(element);
					formatting = accessor.GetLocation(element);
					extraData = accessor.GetSize(element);
				}
			}
		}

		internal object Element
		{
			get
			{
				return element;
			}
		}
		internal string ElementTypeName
		{
			get
			{
				return elementTypeName;
			}
		}
		internal object HeaderText
		{
			get
			{
				return headerText;
			}
		}
		internal object HeaderFooterText
		{
			get
			{
				return headerFooterText;
			}
		}
		internal int HeaderFooterIndex
		{
			get
			{
				return headerFooterIndex;
			}
		}
		internal bool IsHeaderContext
		{
			get
			{
				return isHeaderContext;
			}
		}
		internal int Position
		{
			get
			{
				return position;
			}
		}
		internal object Formatting
		{
			get
			{
				return formatting;
			}
		}
		internal object ExtraData
		{
			get
			{
				return extraData;
			}
		}
	}

	class WordRecord
	{
		private ObteZoAccessor accessor;
		private object wordObject;

		private int start;
		private int length;
		private string text;
		private bool isDuplicate;
		private bool isFlagged;
		private System.Globalization.CultureInfo language;
		private DocumentElementInfo elementInfo;

		internal WordRecord(object @object, DocumentElementInfo elementInfo, ObteZoAccessor accessor)
		{
			wordObject = @object;
			this.accessor = accessor;

			this.elementInfo = elementInfo;

			if (this.accessor != null)
			{
				this.start = this.accessor.GetMisspelledStart(wordObject);
				this.length = this.accessor.GetMisspelledLength(wordObject);
				this.text = this.accessor.GetMisspelledText(wordObject);
				this.isDuplicate = this.accessor.GetIsDuplicate(wordObject);
				this.isFlagged = this.accessor.GetIsIgnored(wordObject);
				this.language = this.accessor.GetCulture(wordObject);
			}
			else
			{
				this.start = ((NorvoZo.Proofing.IncorrectWord)@object).Start;
				this.length = ((NorvoZo.Proofing.IncorrectWord)@object).Length;
				this.text = ((NorvoZo.Proofing.IncorrectWord)@object).Text;
				this.isDuplicate = ((NorvoZo.Proofing.IncorrectWord)@object).IsDuplicate;
				this.language = ((NorvoZo.Proofing.IncorrectWord)@object).Language;
			}
		}

		/// <summary>
		/// Length is not compared. Cultures match by LCID, so two CultureInfo instances for the
		/// same culture are equal here. The language cached at construction must be non-null.
		/// </summary>
		internal bool Matches(object obj, object formattedText)
		{
			int otherStart = this.accessor.GetMisspelledStart(obj);
			string otherText = this.accessor.GetMisspelledText(obj);
			bool otherIsDuplicate = this.accessor.GetIsDuplicate(obj);
			bool otherIsFlagged = this.accessor.GetIsIgnored(obj);
			CultureInfo otherLanguage = this.accessor.GetCulture(obj);

			return this.start == otherStart &&
				this.text == otherText &&
				this.isDuplicate == otherIsDuplicate &&
				this.isFlagged == otherIsFlagged &&
				this.language.LCID == otherLanguage.LCID &&
				NorvoZo.Proofing.Helper.IFormattedTextComparison(this.elementInfo, formattedText, this.accessor);
		}

		internal object WordObject
		{
			get
			{
				return wordObject;
			}
		}
		/// <summary>
		/// Returns null when the record was built without element info.
		/// </summary>
		internal object ElementObject
		{
			get
			{
				if (elementInfo != null)
					return elementInfo.Element;
				return null;
			}
		}
		internal DocumentElementInfo ElementInfo
		{
			get
			{
				return elementInfo;
			}
		}
		internal int Start
		{
			get
			{
				return start;
			}
		}
		internal string Text
		{
			get
			{
				return text;
			}
		}
		internal CultureInfo Language
		{
			get
			{
				return language;
			}
		}
		internal int Length
		{
			get
			{
				return length;
			}
		}
		internal bool IsDuplicate
		{
			get
			{
				return isDuplicate;
			}
			// When there is an accessor, the value is written through it and then cached.
			// Otherwise the chained assignment sets the IncorrectWord and the cache in one step.
			set
			{
				if (accessor != null)
				{
					accessor.SetIsDuplicate(wordObject, value);
					this.isDuplicate = value;
				}
				else
					this.isDuplicate = ((NorvoZo.Proofing.IncorrectWord)wordObject).IsDuplicate = value;
			}
		}
		internal bool IsFlagged
		{
			get
			{
				return isFlagged;
			}
			// Without an accessor, only the cached flag changes.
			set
			{
				if (accessor != null)
				{
					accessor.SetIsIgnored(wordObject, value);
					this.isFlagged = value;
				}
				else
					this.isFlagged = value;
			}
		}
	}
}
