/*
 * Shows a small fixed-size dialog where the user types a name for a user dictionary, with a
 * language drop-down below it. The constructor builds the controls, replaces their design-time
 * captions with strings from the TXSpell resources, and picks the new or edit title from the edit
 * flag. In edit mode the name box starts with the dictionary's string form. OK starts disabled,
 * and the name box's TextChanged handler enables it only while the name is non-empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace NorvoZo.Proofing
{
	// DictNameDialog class.
	/// <summary>
	/// This class represents a Form through which a user dictionary can be named.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal partial class DictNameDialog : Form
	{
		#region Fields.
		/// <summary>
		/// Dictionary supplied by the caller; in edit mode its ToString result becomes the initial
		/// name.
		/// </summary>
		private UserDictionary m_udDictionary;
		private ResourceManager m_oResourceManager;
		private bool m_bEditDictionary;
		private IContainer m_cComponents;
		private TableLayoutPanel m_tlpMainPanel;
		private Button m_btnOK;
		private Button m_btnCancel;
		private TableLayoutPanel m_tlpUserDictionary;
		private Label m_lblName;
		private Label m_lblLanguage;
		private TextBox m_tbxName;
		private ComboBox m_cmbxLanguage;
		#endregion Fields.

		#region Ctor.
		/// <summary>
		/// Initializes a new instance of the <see cref="DictNameDialog"/> class.
		/// </summary>
		/// <param name="p_udDictionary">The dictionary being manipulated.</param>
		/// <param name="p_bEditDictionary">Is this an edit dialog.</param>
		internal DictNameDialog(UserDictionary p_udDictionary, bool p_bEditDictionary)
		{
			// Must run first: every control the following lines caption is created here, and the
			// resource strings replace the designer's default texts.
			this.InitializeComponent();

			m_oResourceManager = new ResourceManager(typeof(TXSpell));
			Text = p_bEditDictionary ?
				m_oResourceManager.GetString("HDR_EDIT_USER_DICTIONARY_DIALOG") :
				m_oResourceManager.GetString("HDR_NEW_USER_DICTIONARY_DIALOG");

			m_lblName.Text = m_oResourceManager.GetString("LBL_NAME");

			m_btnOK.Text = m_oResourceManager.GetString("BTN_OK");
			m_btnCancel.Text = m_oResourceManager.GetString("BTN_CANCEL");

			m_lblLanguage.Text = m_oResourceManager.GetString("LBL_LANGUAGE");

			m_bEditDictionary = p_bEditDictionary;
			m_udDictionary = p_udDictionary;

			// Setting Text raises TextChanged, which enables OK when the name is non-empty. If
			// ToString returns an empty string, Text does not change and OK stays disabled.
			if (m_bEditDictionary)
			{
				m_tbxName.Text = p_udDictionary.ToString();
			}
		}
		#endregion Ctor.

		#region Methods (not event).

		#region Private.

		/// <summary>
		/// Creates and lays out the controls of the dialog.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_tlpMainPanel = new TableLayoutPanel();
			this.m_tlpUserDictionary = new TableLayoutPanel();
			this.m_lblName = new Label();
			this.m_lblLanguage = new Label();
			this.m_tbxName = new TextBox();
			this.m_cmbxLanguage = new ComboBox();
			this.m_btnCancel = new Button();
			this.m_btnOK = new Button();
			this.m_tlpMainPanel.SuspendLayout();
			this.m_tlpUserDictionary.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tlpMainPanel
			// 
			this.m_tlpMainPanel.AutoSize = true;
			this.m_tlpMainPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_tlpMainPanel.ColumnCount = 3;
			this.m_tlpMainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.m_tlpMainPanel.ColumnStyles.Add(new ColumnStyle());
			this.m_tlpMainPanel.ColumnStyles.Add(new ColumnStyle());
			this.m_tlpMainPanel.Controls.Add(this.m_tlpUserDictionary, 0, 0);
			this.m_tlpMainPanel.Controls.Add(this.m_btnCancel, 2, 1);
			this.m_tlpMainPanel.Controls.Add(this.m_btnOK, 1, 1);
			this.m_tlpMainPanel.Dock = DockStyle.Fill;
			this.m_tlpMainPanel.Location = new Point(8, 11);
			this.m_tlpMainPanel.Margin = new Padding(0);
			this.m_tlpMainPanel.Name = "m_tlpMainPanel";
			this.m_tlpMainPanel.RowCount = 2;
			this.m_tlpMainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.m_tlpMainPanel.RowStyles.Add(new RowStyle());
			this.m_tlpMainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
			this.m_tlpMainPanel.Size = new Size(277, 140);
			this.m_tlpMainPanel.TabIndex = 0;
			// 
			// m_tlpUserDictionary
			// 
			this.m_tlpUserDictionary.AutoSize = true;
			this.m_tlpUserDictionary.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_tlpUserDictionary.ColumnCount = 1;
			this.m_tlpMainPanel.SetColumnSpan(this.m_tlpUserDictionary, 3);
			this.m_tlpUserDictionary.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.m_tlpUserDictionary.Controls.Add(this.m_lblName, 0, 0);
			this.m_tlpUserDictionary.Controls.Add(this.m_lblLanguage, 0, 2);
			this.m_tlpUserDictionary.Controls.Add(this.m_tbxName, 0, 1);
			this.m_tlpUserDictionary.Controls.Add(this.m_cmbxLanguage, 0, 3);
			this.m_tlpUserDictionary.Dock = DockStyle.Top;
			this.m_tlpUserDictionary.Location = new Point(0, 0);
			this.m_tlpUserDictionary.Margin = new Padding(0);
			this.m_tlpUserDictionary.Name = "m_tlpUserDictionary";
			this.m_tlpUserDictionary.RowCount = 4;
			this.m_tlpUserDictionary.RowStyles.Add(new RowStyle());
			this.m_tlpUserDictionary.RowStyles.Add(new RowStyle());
			this.m_tlpUserDictionary.RowStyles.Add(new RowStyle());
			this.m_tlpUserDictionary.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.m_tlpUserDictionary.Size = new Size(277, 100);
			this.m_tlpUserDictionary.TabIndex = 0;
			// 
			// m_lblName
			// 
			this.m_lblName.AutoSize = true;
			this.m_lblName.Dock = DockStyle.Top;
			this.m_lblName.Location = new Point(0, 0);
			this.m_lblName.Margin = new Padding(0, 0, 0, 8);
			this.m_lblName.Name = "m_lblName";
			this.m_lblName.Size = new Size(277, 15);
			this.m_lblName.TabIndex = 2;
			this.m_lblName.Text = "Name:";
			// 
			// m_lblLanguage
			// 
			this.m_lblLanguage.AutoSize = true;
			this.m_lblLanguage.Dock = DockStyle.Top;
			this.m_lblLanguage.Location = new Point(0, 61);
			this.m_lblLanguage.Margin = new Padding(0, 15, 0, 8);
			this.m_lblLanguage.Name = "m_lblLanguage";
			this.m_lblLanguage.Size = new Size(277, 15);
			this.m_lblLanguage.TabIndex = 4;
			this.m_lblLanguage.Text = "Language:";
			// 
			// m_tbxName
			// 
			this.m_tbxName.Dock = DockStyle.Top;
			this.m_tbxName.Location = new Point(3, 23);
			this.m_tbxName.Margin = new Padding(3, 0, 0, 0);
			this.m_tbxName.Name = "m_tbxName";
			this.m_tbxName.Size = new Size(274, 23);
			this.m_tbxName.TabIndex = 3;
			this.m_tbxName.TextChanged += new EventHandler(this.m_tbxName_TextChanged);
			// 
			// m_cmbxLanguage
			// 
			this.m_cmbxLanguage.Dock = DockStyle.Top;
			this.m_cmbxLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
			this.m_cmbxLanguage.FormattingEnabled = true;
			this.m_cmbxLanguage.Location = new Point(3, 84);
			this.m_cmbxLanguage.Margin = new Padding(3, 0, 0, 3);
			this.m_cmbxLanguage.Name = "m_cmbxLanguage";
			this.m_cmbxLanguage.Size = new Size(274, 23);
			this.m_cmbxLanguage.TabIndex = 5;
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.AutoSize = true;
			this.m_btnCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_btnCancel.DialogResult = DialogResult.Cancel;
			this.m_btnCancel.Dock = DockStyle.Top;
			this.m_btnCancel.Location = new Point(202, 112);
			this.m_btnCancel.Margin = new Padding(0, 12, 0, 3);
			this.m_btnCancel.MinimumSize = new Size(75, 23);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new Size(75, 25);
			this.m_btnCancel.TabIndex = 7;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			// 
			// m_btnOK
			// 
			this.m_btnOK.AutoSize = true;
			this.m_btnOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.m_btnOK.DialogResult = DialogResult.OK;
			this.m_btnOK.Dock = DockStyle.Top;
			this.m_btnOK.Enabled = false;
			this.m_btnOK.Location = new Point(116, 112);
			this.m_btnOK.Margin = new Padding(0, 12, 11, 3);
			this.m_btnOK.MinimumSize = new Size(75, 23);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new Size(75, 25);
			this.m_btnOK.TabIndex = 6;
			this.m_btnOK.Text = "OK";
			this.m_btnOK.UseVisualStyleBackColor = true;
			this.m_btnOK.Click += new EventHandler(this.m_btnOK_Click);
			// 
			// DictNameDialog
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new Size(296, 159);
			this.Controls.Add(this.m_tlpMainPanel);
			this.Font = new Font("Segoe UI", 9F);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(312, 39);
			this.Name = "DictNameDialog";
			this.Padding = new Padding(8, 11, 11, 8);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "New User Dictionary:";
			this.Load += new EventHandler(this.DictNameDialog_Load);
			this.m_tlpMainPanel.ResumeLayout(false);
			this.m_tlpMainPanel.PerformLayout();
			this.m_tlpUserDictionary.ResumeLayout(false);
			this.m_tlpUserDictionary.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Private.

		#region Override.

		#region Protected.

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (m_cComponents != null))
			{
				m_cComponents.Dispose();
			}
			// Runs whether or not disposing is true, so the Form always releases its own handles.
			base.Dispose(disposing);
		}

		#endregion Protected.

		#endregion Override.

		#endregion Methods (not event).

		#region Methods (event).

		/// <summary>
		/// Validates the state of the Ok Button according to whether a name has been specified.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_tbxName_TextChanged(object p_oSender, System.EventArgs p_eArgs)
		{
			// Any character counts, whitespace included: "  " has length 2 and enables OK, while
			// "" disables it.
			m_btnOK.Enabled = m_tbxName.Text.Length > 0;
		}

		#endregion Methods (event).

		#region Nested classes

		// CultureNameComparer class.
		/// <summary>
		/// Compares two <see cref="CultureInfo"/> instances alphabetically.
		/// </summary>
		private class CultureNameComparer : IComparer<CultureInfo>
		{
			/// <summary>
			/// Compares two <see cref="CultureInfo"/> instances alphabetically.
			/// </summary>
			/// <param name="x">The first X <see cref="CultureInfo"/> instance to compare.</param>
			/// <param name="y">The second <see cref="CultureInfo"/> instance to compare.</param>
			/// <returns>An integer that indicates whether x precedes, follows or occurs in the same position in the sort order as Y.</returns>
			public int Compare(CultureInfo x, CultureInfo y)
			{
				// Orders by the culture's Name string, for example "de-DE" before "en-US", using
				// String.CompareTo's culture-sensitive comparison.
				return x.Name.CompareTo(y.Name);
			}
		}
		#endregion
	}
}
