using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace NorvoZo.Proofing
{
	// DictNameDialog class: its event handlers.
	internal partial class DictNameDialog
	{
		#region Methods (event).

		/// <summary>
		/// Fills the language list and selects the dictionary's language (edit) or the current input language (new).
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void DictNameDialog_Load(object p_oSender, System.EventArgs p_eArgs)
		{
			List<CultureInfo> lstCultures = new List<CultureInfo>(CultureInfo.GetCultures(CultureTypes.AllCultures));
			// the invariant culture is no language: an invariant input language selects "(no language)"
			lstCultures.RemoveAll(ciCulture => ciCulture.Name.Length == 0);
			// Sorts by culture name using the current culture's string ordering.
			lstCultures.Sort(new CultureNameComparer());

			// Index 0 is always "no language". m_btnOK_Click maps index 0 back to a null Language.
			m_cmbxLanguage.Items.Add(m_oResourceManager.GetString("LBL_NO_LANGUAGE"));

			CultureInfo ciSelected = m_bEditDictionary ? m_udDictionary.Language : InputLanguage.CurrentInputLanguage.Culture;
			// Stays 0 when ciSelected is null or no culture has the same IETF tag.
			int iSelected = 0;

			foreach (CultureInfo ciCulture in lstCultures)
			{
				if (ciSelected != null && ciCulture.IetfLanguageTag == ciSelected.IetfLanguageTag)
				{
					// Items.Count before the Add is the index this culture receives, shifted by
					// one for the leading entry. For example, the first culture gets index 1.
					iSelected = m_cmbxLanguage.Items.Count;
				}
				m_cmbxLanguage.Items.Add(ciCulture);
			}

			m_cmbxLanguage.SelectedIndex = iSelected;
		}

		/// <summary>
		/// Gives the dictionary the entered name and the chosen language.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_btnOK_Click(object p_oSender, System.EventArgs p_eArgs)
		{
			// Index 0 is the "no language" entry, not a CultureInfo, so it cannot be cast.
			if (m_cmbxLanguage.SelectedIndex == 0)
			{
				m_udDictionary.Language = null;
			}
			else
			{
				m_udDictionary.Language = (CultureInfo)m_cmbxLanguage.SelectedItem;
			}

			m_udDictionary.Name = m_tbxName.Text;
		}

		#endregion Methods (event).
	}
}
