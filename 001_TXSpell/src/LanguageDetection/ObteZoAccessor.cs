/*
 * Wraps a host text control that is reached only through reflection, so the proofing code can read
 * and change its misspelled words, paragraphs, selection, text parts and text frames without a
 * compile-time reference. The constructor walks the host's type hierarchy to find the version,
 * rejects anything below 17, then resolves types, methods and properties once from the assembly
 * that defines the host's MisspelledWords object. The accessor methods invoke these cached members
 * on objects passed in by the caller, so each argument must be an instance of the matching type.
 * Some members are resolved only for certain versions and stay null otherwise.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Reflection; 
using System.Resources;
using NorvoZo.Proofing;

namespace LanguageDetection
{
	/// <summary>
	/// Reflection based access to the obtezo
	/// </summary>
  internal class ObteZoAccessor
  {
  	/// <summary>
  	/// object in ObteZo Assembly
  	/// </summary>
  	internal object hostControl;
  	/// <summary>
  	/// Version found while walking the host's type hierarchy; the constructor rejects values below
  	/// 17 and uses it to decide which version-specific members to resolve, and GetVersion returns
  	/// it.
  	/// </summary>
  	private int m_iTXVersion;

  	/// <summary>
  	/// types in ObteZo Assembly
  	/// </summary>
  	internal System.Type headerFooterType;
    internal System.Type formattedTextType;
    internal System.Type mainTextType;
    internal System.Type misspelledWordType;
    /// <summary>
    /// These private types are used only in the constructor to resolve the member infos below.
    /// </summary>
    private System.Type MisspelledWordCollectionType;
    private System.Type MisspelledWordEnumeratorType;
    private System.Type MisspelledWordKindType;
    private System.Type ParagraphType;
    private System.Type ParagraphCollectionType;
    private System.Type SelectionType;
    internal System.Type hostType;
    internal System.Type textFrameType;
    private System.Type TextPartCollectionType;
    
    /// <summary>
    /// methodinfos in ObteZo Assembly
    /// </summary>
    MethodInfo MisspelledWord_Select;
    System.Reflection.MethodInfo MisspelledWordCollection_GetEnumerator;
    MethodInfo MisspelledWordCollection_GetItem;
    MethodInfo MisspelledWordCollection_GetItem2;
    /// <summary>
    /// This field and the next three stay null unless the version is 18 or higher, so the
    /// kind-based counts, kind-based item lookups and IgnoreWord need such a host.
    /// </summary>
    MethodInfo MisspelledWordCollection_GetItem_MisspelledWordKind;
    MethodInfo MisspelledWordCollection_GetItem_MisspelledWordKind_Int;
    MethodInfo MisspelledWordCollection_GetCount;
    MethodInfo MisspelledWordCollection_Ignore_Int;
    System.Reflection.MethodInfo MisspelledWordEnumerator_MoveNext;
    MethodInfo MisspelledWordCollection_Remove1;
    MethodInfo MisspelledWordCollection_Remove2;
    MethodInfo ParagraphCollection_GetItem;
    MethodInfo TextPartCollection_Activate;
    MethodInfo TextPartCollection_GetItem;
    MethodInfo TextPartCollection_GetMainText;

    /// <summary>
    /// properties in ObteZo Assembly
    /// </summary>
    System.Reflection.PropertyInfo HeaderFooter_Section;
    System.Reflection.PropertyInfo HeaderFooter_Type;
    System.Reflection.PropertyInfo IFormattedText_MisspelledWords; 
    System.Reflection.PropertyInfo IFormattedText_Paragraphs;
    System.Reflection.PropertyInfo IFormattedText_Selection;
    System.Reflection.PropertyInfo MisspelledWordProperty_IsDuplicate;
    System.Reflection.PropertyInfo MisspelledWordProperty_IsIgnored;
    System.Reflection.PropertyInfo MisspelledWordProperty_Length;
    System.Reflection.PropertyInfo MisspelledWordProperty_Number;
    System.Reflection.PropertyInfo MisspelledWordProperty_Start;
    System.Reflection.PropertyInfo MisspelledWordProperty_Text;
    /// <summary>
    /// Resolved only when the version is above 19; otherwise null and GetCulture cannot be used.
    /// </summary>
    System.Reflection.PropertyInfo MisspelledWordProperty_Culture;
    System.Reflection.PropertyInfo MisspelledWordCollection_Count;
    System.Reflection.PropertyInfo MisspelledWordCollection_Item;
    System.Reflection.PropertyInfo MisspelledWordEnumerator_Current;
    System.Reflection.PropertyInfo Paragraph_Text;
    System.Reflection.PropertyInfo Paragraph_Start;
    System.Reflection.PropertyInfo Paragraph_Length;
    System.Reflection.PropertyInfo Selection_Start;
    System.Reflection.PropertyInfo Selection_Length;
    System.Reflection.PropertyInfo Selection_Text;
    System.Reflection.PropertyInfo NorvoZo_HideSelection;
    System.Reflection.PropertyInfo NorvoZo_IsSpellCheckingEnabled;
    System.Reflection.PropertyInfo NorvoZo_TextParts;
    System.Reflection.PropertyInfo NorvoZo_SpellChecker;
    System.Reflection.MethodInfo NorvoZo_Focus;
    System.Reflection.PropertyInfo ObteZo_Text;
    /// <summary>
    /// Resolved only for version 17, so GetInsertionMode works only on that version.
    /// </summary>
    System.Reflection.PropertyInfo TextFrame_InsertionMode;
    System.Reflection.PropertyInfo TextFrame_Location;
    System.Reflection.PropertyInfo TextFrame_Size;
    System.Reflection.PropertyInfo TextFrame_TextPostion;

    private ResourceManager Resources;

  	/// <summary>
  	/// Order matters here: the version must be known before the version-gated lookups below, and
  	/// the MisspelledWords object must exist because its assembly is the source of every type
  	/// lookup. Each of these checks reports failure as ArgumentException with a localized message
  	/// from the TXSpell resources.
  	/// </summary>
  	internal ObteZoAccessor(object oObteZo)
  	{
      hostControl = oObteZo;
      hostType = hostControl.GetType();
      
      // initialize the resources
      Resources = new ResourceManager(typeof(TXSpell));

      // Search for the obtezo assembly by going through the class hierarchy
      // until we find an assembly with the necessary classes. Stop at the root
      // object, if not existent, otherwise return null
      if (GetObteZoAssembly(hostType, out m_iTXVersion) == null)
        throw new ArgumentException(Resources.GetString("ERR_PARAMETER_NOT_OBTEZO"));
      
      // Example: a host found at version 16 is rejected here, while 17 passes and gets the
      // InsertionMode property but none of the version 18 members.
      if (m_iTXVersion < 17)
        throw new ArgumentException(Resources.GetString("ERR_UNSUPPORTED_OBTEZO_VERSION"));

      // retrieve the later bound objects
      object oMisspelledWords = hostType.InvokeMember("MisspelledWords", 
        BindingFlags.GetProperty, null, hostControl, null);

      if (oMisspelledWords == null)
      {
        throw new ArgumentException(Resources.GetString("ERR_SERVEROBTEZO_NOT_CREATED")); 
      }

      // some properties are declared in the base class assembly instead of the
      // original assembly
      Assembly aObteZoTX = Assembly.GetAssembly(oMisspelledWords.GetType());

      // fill the types
      headerFooterType					    = aObteZoTX.GetType("NorvoZo.HeaderFooter");
      // Assembly.GetType returns null for a name it does not contain, so each of these names must
      // exist in that assembly; the property and method lookups below use the results directly.
      HeaderFooter_Section				  = headerFooterType.GetProperty("Section");
      HeaderFooter_Type					    = headerFooterType.GetProperty("Type");
      
      formattedTextType				      = aObteZoTX.GetType("NorvoZo.IFormattedText");
      mainTextType					        = aObteZoTX.GetType("NorvoZo.MainText");
      misspelledWordType				    = aObteZoTX.GetType("NorvoZo.MisspelledWord");
      MisspelledWordCollectionType  = aObteZoTX.GetType("NorvoZo.MisspelledWordCollection");
      // The plus sign is the reflection syntax for a nested type, here the enumerator declared
      // inside MisspelledWordCollection.
      MisspelledWordEnumeratorType  = aObteZoTX.GetType("NorvoZo.MisspelledWordCollection+MisspelledWordEnumerator");
      MisspelledWordKindType        = aObteZoTX.GetType("NorvoZo.MisspelledWordKind");
      ParagraphType					        = aObteZoTX.GetType("NorvoZo.Paragraph");
      ParagraphCollectionType		    = aObteZoTX.GetType("NorvoZo.ParagraphCollection");
      SelectionType					        = aObteZoTX.GetType("NorvoZo.Selection");
      textFrameType					        = aObteZoTX.GetType("NorvoZo.TextFrame");
      TextPartCollectionType		    = aObteZoTX.GetType("NorvoZo.TextPartCollection");

      // fill the methodinfos
      MisspelledWord_Select						                  = misspelledWordType.GetMethod("Select");
      MisspelledWordCollection_GetEnumerator		            = MisspelledWordCollectionType.GetMethod("GetEnumerator");
      // The empty type array selects the parameterless GetItem overload, while the next line picks
      // the one taking a single int; GetMethod with only a name would throw
      // AmbiguousMatchException when several overloads exist.
      MisspelledWordCollection_GetItem			                = MisspelledWordCollectionType.GetMethod("GetItem", new Type[]{});
      MisspelledWordCollection_GetItem2			                = MisspelledWordCollectionType.GetMethod("GetItem", new Type[]{typeof(int)});
      MisspelledWordEnumerator_MoveNext			                = MisspelledWordEnumeratorType.GetMethod("MoveNext");
      // Remove is resolved twice, with one MisspelledWord argument and with an added string,
      // backing RemoveWord and RemoveWordWithReason.
      MisspelledWordCollection_Remove1			                = MisspelledWordCollectionType.GetMethod("Remove", new Type[]{misspelledWordType});
      MisspelledWordCollection_Remove2			                = MisspelledWordCollectionType.GetMethod("Remove", new Type[]{misspelledWordType, typeof(string)});
      ParagraphCollection_GetItem					                = ParagraphCollectionType.GetMethod("GetItem", new Type[]{typeof(int)});
      TextPartCollection_Activate					                = TextPartCollectionType.GetMethod("Activate");
      TextPartCollection_GetItem					                = TextPartCollectionType.GetMethod("GetItem", new Type[]{});
      TextPartCollection_GetMainText				                = TextPartCollectionType.GetMethod("GetMainText");

      IFormattedText_MisspelledWords				                = formattedTextType.GetProperty("MisspelledWords");
      IFormattedText_Paragraphs					                  = formattedTextType.GetProperty("Paragraphs");
      IFormattedText_Selection					                  = formattedTextType.GetProperty("Selection");
      MisspelledWordProperty_IsDuplicate			              = misspelledWordType.GetProperty("IsDuplicate");
      MisspelledWordProperty_IsIgnored			                = misspelledWordType.GetProperty("IsIgnored");
      MisspelledWordProperty_Length				                = misspelledWordType.GetProperty("Length");
      MisspelledWordProperty_Number				                = misspelledWordType.GetProperty("Number");
      MisspelledWordProperty_Start				                = misspelledWordType.GetProperty("Start");
      MisspelledWordProperty_Text					                = misspelledWordType.GetProperty("Text");
      MisspelledWordCollection_Count				              = MisspelledWordCollectionType.GetProperty("Count");
      MisspelledWordCollection_Item				                = MisspelledWordCollectionType.GetProperty("Item");
      MisspelledWordEnumerator_Current			                = MisspelledWordEnumeratorType.GetProperty("Current");
      Paragraph_Text								                      = ParagraphType.GetProperty("Text");
      Paragraph_Start								                      = ParagraphType.GetProperty("Start");
      Paragraph_Length							                      = ParagraphType.GetProperty("Length");
      Selection_Start								                      = SelectionType.GetProperty("Start");
      Selection_Length							                      = SelectionType.GetProperty("Length");
      Selection_Text								                      = SelectionType.GetProperty("Text");
      // Host members are resolved on the host's concrete runtime type rather than on types from
      // the assembly, so a derived host type is searched including its inherited public members.
      NorvoZo_HideSelection					                = hostType.GetProperty("HideSelection");
      NorvoZo_IsSpellCheckingEnabled		              = hostType.GetProperty("IsSpellCheckingEnabled");
      NorvoZo_TextParts						                  = hostType.GetProperty("TextParts");
      NorvoZo_SpellChecker					                = hostType.GetProperty("SpellChecker");
      NorvoZo_Focus							                    = hostType.GetMethod("Focus");
      ObteZo_Text							                      = hostType.GetProperty("Text");
      if (m_iTXVersion == 17)
        TextFrame_InsertionMode                                   = textFrameType.GetProperty("InsertionMode");
      TextFrame_Location							                    = textFrameType.GetProperty("Location");
      TextFrame_Size								                      = textFrameType.GetProperty("Size");
      TextFrame_TextPostion						                    = textFrameType.GetProperty("TextPosition");

		  if(m_iTXVersion >= 18)
		  {
			  // Example: version 18 resolves these four, while version 17 leaves them null and
			  // GetIgnoredCount or GetNotIgnoredItem would then fail.
			  MisspelledWordCollection_GetItem_MisspelledWordKind	    = MisspelledWordCollectionType.GetMethod("GetItem", new Type[]{MisspelledWordKindType});
			  MisspelledWordCollection_GetItem_MisspelledWordKind_Int	= MisspelledWordCollectionType.GetMethod("GetItem", new Type[]{typeof(int), MisspelledWordKindType});
			  MisspelledWordCollection_GetCount						          = MisspelledWordCollectionType.GetMethod("GetCount", new Type[]{MisspelledWordKindType});	
			  MisspelledWordCollection_Ignore_Int					            = MisspelledWordCollectionType.GetMethod("Ignore", new Type[]{misspelledWordType, typeof(string)});
		  }

      // Strictly greater than 19, so Culture is resolved from version 20 on.
      if(m_iTXVersion > 19)
        MisspelledWordProperty_Culture              = misspelledWordType.GetProperty("Culture");
  	}

  	/// <summary>
  	/// Search for the ObteZo assembly by going through the class hierarchy.
  	/// </summary>
  	/// <param name="Tp">Type to search.</param>
  	/// <returns>ObteZo assembly, null if not found.</returns>
  	private Assembly GetObteZoAssembly(Type Tp, out int txVersion)
  	{
  		// Recurses from the given type towards System.Object; the first type that
  		// Helper.IsCorrectObteZoType accepts supplies both the returned assembly and the version.
  		// If no type in the chain matches, the recursion ends when BaseType is null and null is
  		// returned.
  		Assembly Res = Assembly.GetAssembly(Tp);
  		// An out parameter must be assigned on every path, and this keeps it at 0 when nothing
  		// matches.
  		txVersion = 0;
  		if (Helper.IsCorrectObteZoType(Tp, out txVersion))
  			return Res;

  		Type BaseType = Tp.BaseType;
  		if (BaseType != null)
  			return GetObteZoAssembly(BaseType, out txVersion);
  		else
  			return null;
  	}

  	/// <summary>
  	/// Section and Type are HeaderFooter properties, so the argument must be an instance of the
  	/// resolved HeaderFooter type.
  	/// </summary>
  	internal int GetSectionIndex(object headerFooter)
  	{
  		return (int)HeaderFooter_Section.GetValue(headerFooter, null);
  	}

    internal object GetHeaderFooterType(object headerFooter)
    {
      return HeaderFooter_Type.GetValue(headerFooter, null);
    }

  	/// <summary>
  	/// The value returned by the control must implement ICollection, otherwise the cast throws
  	/// InvalidCastException.
  	/// </summary>
  	internal ICollection GetMisspelledWords(object iFormattedText)
  	{
		return (ICollection) IFormattedText_MisspelledWords.GetValue(iFormattedText, null);
  	}

  	internal object GetParagraphs(object iFormattedText)
  	{
  		return IFormattedText_Paragraphs.GetValue(iFormattedText, null);
  	}

  	internal object GetSelection(object iFormattedText)
  	{
  		return IFormattedText_Selection.GetValue(iFormattedText, null);
  	}

  	/// <summary>
  	/// The misspelled word accessors below cast the boxed results directly, so they expect an
  	/// instance of the resolved MisspelledWord type.
  	/// </summary>
  	internal bool GetIsDuplicate(object iMW)
  	{
  		return (bool) MisspelledWordProperty_IsDuplicate.GetValue(iMW, null);
  	}

  	internal void SetIsDuplicate(object iMW, bool value)
  	{
  		MisspelledWordProperty_IsDuplicate.SetValue(iMW, value, null);
  	}

  	internal bool GetIsIgnored(object iMW)
  	{
  		return (bool) MisspelledWordProperty_IsIgnored.GetValue(iMW, null);
  	}

  	internal void SetIsIgnored(object iMW, bool value)
  	{
  		MisspelledWordProperty_IsIgnored.SetValue(iMW, value, null);
  	}

  	internal int GetMisspelledLength(object iMW)
  	{
  		return (int) MisspelledWordProperty_Length.GetValue(iMW, null);
  	}

  	internal int GetMisspelledStart(object iMW)
  	{
  		return (int) MisspelledWordProperty_Start.GetValue(iMW, null);
  	}

    internal int GetMisspelledNumber(object iMW)
  	{
  		return (int) MisspelledWordProperty_Number.GetValue(iMW, null);
  	}

  	internal void SelectWord(object iMW)
  	{
  		MisspelledWord_Select.Invoke(iMW, null);
  	}

  	internal string GetMisspelledText(object iMW)
  	{
  		return (string)MisspelledWordProperty_Text.GetValue(iMW, null);
  	}

	/// <summary>
	/// Works only when the version is above 19, since the property info is null otherwise.
	/// </summary>
	internal CultureInfo GetCulture(object iMW)
  	{
  		return (CultureInfo)MisspelledWordProperty_Culture.GetValue(iMW, null);
  	}

  	internal int GetCount(object iMWC)
  	{
  		return (int) MisspelledWordCollection_Count.GetValue(iMWC, null);
  	}
  	//TX 18

	internal int GetIgnoredCount(object MW_array)
	{
		// Calls the version 18 GetCount overload with the kind value 2; GetNotIgnoredCount and
		// GetCountOfKindFiveAlt both pass 5 and so return the same count.
		return (int)MisspelledWordCollection_GetCount.Invoke(MW_array, new object[]{2});
	}

	internal int GetNotIgnoredCount(object MW_array)
	{
		return (int)MisspelledWordCollection_GetCount.Invoke(MW_array, new object[]{5});
	}

	internal int GetCountOfKindFiveAlt(object MW_array)
	{
		return (int)MisspelledWordCollection_GetCount.Invoke(MW_array, new object[]{5});
	}

  	/// <summary>
  	/// The result is cast to IEnumerator; MoveNext and GetCurrent then call the nested enumerator
  	/// type's members, so they expect an enumerator of that type.
  	/// </summary>
  	internal IEnumerator GetEnumerator(object iMWC)
  	{
  		return (IEnumerator) MisspelledWordCollection_GetEnumerator.Invoke(iMWC, new object[]{});
  	}

  	/// <summary>
  	/// Uses the parameterless GetItem overload; GetItemAt passes an index to the int overload.
  	/// </summary>
  	internal object GetItem(object iMWC)
  	{
  		return MisspelledWordCollection_GetItem.Invoke(iMWC, new object[]{});
  	}

  	internal object GetItemAt(object iMWC, int index)
  	{
  		return MisspelledWordCollection_GetItem2.Invoke(iMWC, new object[]{index});
  	}

  	internal object GetIgnoredItem(object misspelledWords, int index)
  	{
  		// The version 18 overload takes the index first and the kind second, here the index and
  		// kind 2; GetNotIgnoredItem does the same with kind 5.
  		return MisspelledWordCollection_GetItem_MisspelledWordKind_Int.Invoke(misspelledWords, new object[]{index, 2});
  	}

  	internal object GetNotIgnoredItem(object misspelledWords, int index)
  	{
  		return MisspelledWordCollection_GetItem_MisspelledWordKind_Int.Invoke(misspelledWords, new object[]{index, 5});
  	}

  	internal object GetNotIgnoredItemAtInput(object misspelledWords)
  	{
  		// Kind-only overload without an index, called with kind 5.
  		return MisspelledWordCollection_GetItem_MisspelledWordKind.Invoke(misspelledWords, new object[]{5});
  	}

  	internal bool IgnoreWord(object misspelledWordCollection, object MW, string sIgnoreAll)
  	{
  		// Needs version 18 or higher; the string argument is passed unchanged to the control's
  		// Ignore method and its bool result is returned.
  		return (bool) MisspelledWordCollection_Ignore_Int.Invoke(misspelledWordCollection, new object[]{MW, sIgnoreAll});
  	}

  	internal object GetWordAt(object iMWC, int Index)
  	{
  		// Reads the collection's indexer, which reflection exposes as the Item property, with
  		// Index as the index argument.
  		return MisspelledWordCollection_Item.GetValue(iMWC, new object[]{Index});
  	}

  	internal bool RemoveWord(object misspelledWordCollection, object MW)
  	{
  		// Returns the bool result of the control's one-argument Remove; RemoveWordWithReason calls
  		// the overload that also takes a string.
  		return (bool) MisspelledWordCollection_Remove1.Invoke(misspelledWordCollection, new object[]{MW});
  	}

  	internal bool RemoveWordWithReason(object misspelledWordCollection, object MW, string sRemoveAll)
  	{
  		return (bool) MisspelledWordCollection_Remove2.Invoke(misspelledWordCollection, new object[]{MW, sRemoveAll});
  	}

  	internal object GetCurrent(object mwEnumerator)
  	{
  		return MisspelledWordEnumerator_Current.GetValue(mwEnumerator, null);
  	}

  	/// <summary>
  	/// Invokes the reflected enumerator type's MoveNext on the given object, so an IEnumerator of
  	/// another type makes the call fail with a TargetException.
  	/// </summary>
  	internal bool MoveNext(IEnumerator enumerator)
  	{
  		return (bool) MisspelledWordEnumerator_MoveNext.Invoke(enumerator, new object[]{});
  	}

    internal int GetVersion()
    {
      return m_iTXVersion;
    }

    /// <summary>
    /// Paragraph accessors take an instance of the resolved Paragraph type, such as one returned by
    /// GetParagraphAt.
    /// </summary>
    internal string GetParagraphText(object oParagraph)
    {
      return (string)Paragraph_Text.GetValue(oParagraph, null);
    }

    internal int GetParagraphStart(object oParagraph)
    {
      return (int)Paragraph_Start.GetValue(oParagraph, null);
    }

    internal int GetParagraphLength(object oParagraph)
    {
      return (int)Paragraph_Length.GetValue(oParagraph, null);
    }

    internal object GetParagraphAt(object paragraphCollection, int index)
    {
      return ParagraphCollection_GetItem.Invoke(paragraphCollection, new object[]{index});
    }

    // get the length from the selection object
    internal int GetSelectionLength(object oSelection)
    {
      return (int) Selection_Length.GetValue(oSelection, null);
    }

    // set the length in the selection object
    internal void SetSelectionLength(object oSelection, int iLength)
    {
      Selection_Length.SetValue(oSelection, iLength, null);
    }

    /// <summary>
    /// Selection accessors read and write properties of the resolved Selection type, so the
    /// argument must be an instance of it.
    /// </summary>
    internal int GetSelectionStart(object oSelection)
    {
      return (int) Selection_Start.GetValue(oSelection, null);
    }

    internal void SetSelectionStart(object oSelection, int iStart)
    {
      Selection_Start.SetValue(oSelection, iStart, null);
    }

    internal string GetSelectionText(object oSelection)
    {
      return (string)Selection_Text.GetValue(oSelection, null);
    }

    internal void SetSelectionText(object oSelection, string sText)
    {
      Selection_Text.SetValue(oSelection, sText, null);
    }

    internal bool GetHideSelection(object NorvoZo)
    {
      return (bool) NorvoZo_HideSelection.GetValue(NorvoZo, null);
    }

    internal void SetHideSelection(object NorvoZo, bool value)
    {
      NorvoZo_HideSelection.SetValue(NorvoZo, value, null);
    }

    internal void SetIsSpellCheckingEnabled(object NorvoZo, bool value)
    {
      NorvoZo_IsSpellCheckingEnabled.SetValue(NorvoZo, value, null);
    }

    internal ICollection GetTextParts(object NorvoZo)
    {
      return (ICollection)NorvoZo_TextParts.GetValue(NorvoZo, null);
    }

    internal object GetSpellChecker(object NorvoZo)
    {
      return NorvoZo_SpellChecker.GetValue(NorvoZo, null);
    }

    internal void FocusControl(object NorvoZo)
    {
      NorvoZo_Focus.Invoke(NorvoZo, null);
    }

    internal string GetHostText(object NorvoZo)
    {
      return (string)ObteZo_Text.GetValue(NorvoZo, null);
    }

    /// <summary>
    /// Only usable on version 17 hosts, since TextFrame_InsertionMode is resolved only then.
    /// </summary>
    internal object GetInsertionMode(object textframe)
    {
      return TextFrame_InsertionMode.GetValue(textframe, null);
    }

    /// <summary>
    /// Location, Size and TextPosition are TextFrame properties, so the argument must be a text
    /// frame whatever the parameter is called; the results are unboxed to Point, Size and int.
    /// </summary>
    internal Point GetLocation(object NorvoZo)
    {
      return (Point)TextFrame_Location.GetValue(NorvoZo, null);
    }

    internal Size GetSize(object NorvoZo)
    {
      return (Size)TextFrame_Size.GetValue(NorvoZo, null);
    }

    internal int GetTextPosition(object tf)
    {
      return (int)TextFrame_TextPostion.GetValue(tf, null);
    }

    /// <summary>
    /// ActivateTextPart, GetTextPartItem and GetMainText invoke TextPartCollection methods, so
    /// textParts must be an instance of that type; this one returns Activate's bool result for the
    /// given text frame.
    /// </summary>
    internal bool ActivateTextPart(object textParts, object textFrame)
    {
      return (bool)TextPartCollection_Activate.Invoke(textParts, new object[]{textFrame});
    }

    internal object GetTextPartItem(object textParts)
    {
      return TextPartCollection_GetItem.Invoke(textParts, new object[]{});
    }

    /// <summary>
    /// Invoke accepts null as the argument array for a parameterless method, as the other wrappers
    /// here also do.
    /// </summary>
    internal object GetMainText(object textParts)
    {
      return TextPartCollection_GetMainText.Invoke(textParts, null);
    }
  }
}
