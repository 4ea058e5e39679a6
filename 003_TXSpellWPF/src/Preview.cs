using System.ComponentModel;
using System.Windows.Media;

namespace NorvoZo.WPF.Proofing
{
    /// <summary>
    /// Specifies the preview of the spell check dialog.
    /// </summary>
    public sealed class Preview
    {
        /// <summary>
        /// Specified a Boolean value whether ths Preview control is editable.
        /// </summary>
        [DefaultValueAttribute(true)]
        public bool Editable
        {
            get { return editable; }
            set 
            {	
                editable = value;
                // Applied at once only while the window is open; OpenDialog applies it again after
                // creating the window, so a value set earlier still takes effect.
                ApplyReadOnly();
            }
        }
        internal bool editable = true;
        
        /// <summary>
        /// Indicates the color used for incorrect words.
        /// </summary>
        public Color IncorrectWordColor
        {
            get { return incorrectWordColor; }
            set { incorrectWordColor = value; }
        }
        internal Color incorrectWordColor = Colors.Red;
             
        internal void ApplyReadOnly()
        {
            if (m_SpellCheckDialog.m_DialogForm != null)
            {            
                // The preview text box is read-only exactly when Editable is false.
                m_SpellCheckDialog.m_DialogForm.previewTextBox.IsReadOnly = !editable;                
            }
        }

        private SpellCheckDialog m_SpellCheckDialog;
        internal Preview(SpellCheckDialog p_scdDialog)
        {
            m_SpellCheckDialog = p_scdDialog;            
        }          
    }
}
