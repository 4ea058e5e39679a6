using System;
using System.Drawing;
using System.ComponentModel;

namespace NorvoZo.Proofing
{
	/// <summary>
	/// Represents the text box which displays the current incorrect word in context.
	/// </summary>
	public sealed class Preview
	{
		#region Constructors and Destructors

		internal Preview(SpellCheckDialog p_scdDialog)
		{
			m_scdDialog = p_scdDialog;
		}

		#endregion // Constructors and Destructors
		#region Properties

		/// <summary>
		/// Returns or sets the color used for displaying incorrect words.
		/// </summary>
		public Color IncorrectWordColor
		{
			get
			{
				return IncorrectWordColorValue;
			}
			set
			{
				IncorrectWordColorValue = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the text can be changed within the preview control.
		/// </summary>
		/// <value><b>true</b> if the text is editable; otherwise, <b>false</b>. Default is <b>true</b>.</value>
		[DefaultValue(true)]
		public bool Editable
		{
			get
			{
				return EditableValue;
			}
			set
			{
				EditableValue = value;

				// Assign the field first, because ApplyEditable reads EditableValue rather than
				// the incoming value.
				ApplyEditable();
			}
		}

		#endregion // Properties
		#region Methods

		internal void ApplyEditable()
		{
			// Without a dialog form only the field changes, and nothing updates the text box here.
			if (m_scdDialog._dialogForm != null)
			{
				m_scdDialog._dialogForm.m_previewTextBox.ReadOnly = !EditableValue;
			}
		}
		private SpellCheckDialog m_scdDialog;
		/// <summary>
		/// Keep this equal to the DefaultValue attribute on Editable, because the attribute does
		/// not set the value.
		/// </summary>
		internal Boolean EditableValue = true;
		internal Color IncorrectWordColorValue = Color.Red;

		#endregion // Methods
	}
}
