using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using ProofingGrids;

namespace NorvoZo.Proofing
{
	// UserDictionaryDialog class.
	/// <summary>
	/// This class represents the form, opened from the options dialog, through which the user dictionaries
	/// are created, renamed, added from a file, removed, made editable or not, and their words are edited.
	/// </summary>
	internal class UserDictionaryDialog : Form
	{
		#region Fields.
		private TXSpellChecker m_txsChecker;
		private ResourceManager m_oResourceManager = new ResourceManager(typeof(TXSpell));
		private bool m_bFillingList;
		private GroupBox m_gbxUserDictionaries;
		private OptionsGrid m_ogUserDictionaries;
		private FlowLayoutPanel m_flpButtons;
		private Button m_btnNew;
		private Button m_btnEditDictionary;
		private Button m_btnEditWordList;
		private Button m_btnAddDictionary;
		private Button m_btnRemove;
		private Panel m_pnlOK;
		private Button m_btnOK;
		#endregion Fields.

		#region Ctor.
		/// <summary>
		/// Initializes a new instance of the <see cref="UserDictionaryDialog"/> class.
		/// </summary>
		/// <param name="p_txsChecker">The spell checker whose user dictionaries are managed.</param>
		internal UserDictionaryDialog(TXSpellChecker p_txsChecker)
		{
			// Changes are written to the spell checker at once, so this dialog offers only OK, and
			// Escape closes it the same way.
			this.InitializeComponent();

			m_txsChecker = p_txsChecker;

			Text = m_oResourceManager.GetString("HDR_USER_DICTIONARY_DIALOG");

			m_gbxUserDictionaries.Text = m_oResourceManager.GetString("LBL_USER_DICTIONARIES");
			m_btnNew.Text = m_oResourceManager.GetString("BTN_NEW_USER_DICTIONARY");
			m_btnEditDictionary.Text = m_oResourceManager.GetString("BTN_EDIT_USER_DICTIONARY");
			m_btnEditWordList.Text = m_oResourceManager.GetString("BTN_EDIT_WORD_LIST");
			m_btnAddDictionary.Text = m_oResourceManager.GetString("BTN_ADD_USER_DICTIONARY");
			m_btnRemove.Text = m_oResourceManager.GetString("BTN_REMOVE_USER_DICTIONARY");
			m_btnOK.Text = m_oResourceManager.GetString("BTN_OK");

			// the last header names the language column, which only the options dialog shows
			string[] astrHeaders = new string[]
			{
				m_oResourceManager.GetString("DGV_USER_DICTIONARIES_DICTIONARY"),
				m_oResourceManager.GetString("DGV_USER_DICTIONARIES_EDITABLE"),
				m_oResourceManager.GetString("DGV_USER_DICTIONARIES_ENABLED"),
				m_oResourceManager.GetString("DGV_USER_DICTIONARIES_DISABLED"),
				m_oResourceManager.GetString("DGV_DICTIONARIES_LANGUAGE")
			};

			m_ogUserDictionaries.AddColumns(astrHeaders, new DataGridViewColumn[]
			{
				new OptionsGrid.StatusCheckColumn() { Name = astrHeaders[1] }
			});

			// Scales the fixed widths from 96 DPI; at 144 DPI the factor is 1.5 in each direction.
			using (Graphics gDialog = this.CreateGraphics())
			{
				// the editable column is as wide as the status columns of the options dialog
				m_ogUserDictionaries.SizeColumns(new PointF(gDialog.DpiX / 96F, gDialog.DpiY / 96F), 0, 130, 130);
			}

			// Runs last because it reads the spell checker, which must be set first.
			FillList();
		}
		#endregion Ctor.

		#region Methods (not event).

		#region Private.

		/// <summary>
		/// Creates and lays out the controls of the dialog.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_gbxUserDictionaries = new GroupBox();
			this.m_ogUserDictionaries = new OptionsGrid();
			this.m_flpButtons = new FlowLayoutPanel();
			this.m_btnNew = new Button();
			this.m_btnEditDictionary = new Button();
			this.m_btnEditWordList = new Button();
			this.m_btnAddDictionary = new Button();
			this.m_btnRemove = new Button();
			this.m_pnlOK = new Panel();
			this.m_btnOK = new Button();
			this.SuspendLayout();
			// 
			// m_gbxUserDictionaries
			// 
			this.m_gbxUserDictionaries.Dock = DockStyle.Fill;
			this.m_gbxUserDictionaries.Padding = new Padding(8);
			this.m_gbxUserDictionaries.Controls.Add(this.m_ogUserDictionaries);
			this.m_ogUserDictionaries.MultiSelect = false;
			this.m_ogUserDictionaries.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.m_ogUserDictionaries.CellValueChanged += new DataGridViewCellEventHandler(this.m_ogUserDictionaries_CellValueChanged);
			this.m_ogUserDictionaries.SelectionChanged += new EventHandler(this.m_ogUserDictionaries_SelectionChanged);
			// 
			// m_flpButtons
			// 
			this.m_flpButtons.Dock = DockStyle.Right;
			this.m_flpButtons.FlowDirection = FlowDirection.TopDown;
			this.m_flpButtons.Padding = new Padding(8, 6, 0, 0);
			this.m_flpButtons.Width = 150;
			this.m_flpButtons.WrapContents = false;
			this.m_flpButtons.Controls.AddRange(new Control[] { this.m_btnNew, this.m_btnEditDictionary, this.m_btnEditWordList, this.m_btnAddDictionary, this.m_btnRemove });
			foreach (Button btnButton in this.m_flpButtons.Controls)
			{
				btnButton.Size = new Size(140, 25);
				btnButton.Margin = new Padding(0, 0, 0, 6);
				btnButton.UseVisualStyleBackColor = true;
			}
			this.m_btnNew.Click += new EventHandler(this.m_btnNew_Click);
			this.m_btnEditDictionary.Click += new EventHandler(this.m_btnEditDictionary_Click);
			this.m_btnEditWordList.Click += new EventHandler(this.m_btnEditWordList_Click);
			this.m_btnAddDictionary.Click += new EventHandler(this.m_btnAddDictionary_Click);
			this.m_btnRemove.Click += new EventHandler(this.m_btnRemove_Click);
			// 
			// m_pnlOK
			// 
			this.m_pnlOK.Dock = DockStyle.Bottom;
			this.m_pnlOK.Height = 40;
			this.m_pnlOK.Padding = new Padding(0, 8, 0, 8);
			this.m_pnlOK.Controls.Add(this.m_btnOK);
			this.m_btnOK.DialogResult = DialogResult.OK;
			this.m_btnOK.Dock = DockStyle.Right;
			this.m_btnOK.Width = 75;
			this.m_btnOK.UseVisualStyleBackColor = true;
			// 
			// UserDictionaryDialog
			// 
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnOK;
			this.ClientSize = new Size(490, 260);
			this.Controls.Add(this.m_gbxUserDictionaries);
			this.Controls.Add(this.m_flpButtons);
			this.Controls.Add(this.m_pnlOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UserDictionaryDialog";
			this.Padding = new Padding(8, 8, 8, 0);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Fills the grid with the user dictionaries of the spell checker and selects the last one.
		/// </summary>
		private void FillList()
		{
			// Raised before the rows are cleared, because clearing and adding rows fire the grid
			// events that must not write back to dictionaries.
			m_bFillingList = true;
			m_ogUserDictionaries.Rows.Clear();

			foreach (Dictionary dicDictionary in m_txsChecker.Dictionaries)
			{
				// Exact type match, so subclasses of UserDictionary are not listed.
				if (dicDictionary.GetType() == typeof(UserDictionary))
				{
					int iRow = m_ogUserDictionaries.Rows.Add(dicDictionary.ToString(), ((UserDictionary)dicDictionary).IsEditable);
					// The row keeps its dictionary; the selection and the editable check box are
					// mapped back through this tag.
					m_ogUserDictionaries.Rows[iRow].Tag = dicDictionary;
				}
			}

			// Lowered before the current cell is set, so the selection change below updates the
			// buttons normally.
			m_bFillingList = false;

			if (m_ogUserDictionaries.Rows.Count > 0)
			{
				// The last row becomes current; with no rows nothing is selected.
				m_ogUserDictionaries.CurrentCell = m_ogUserDictionaries.Rows[m_ogUserDictionaries.Rows.Count - 1].Cells[0];
			}

			// Also covers the empty grid, where no row can become current.
			UpdateButtons();
		}

		/// <summary>
		/// Gets the selected user dictionary, or null.
		/// </summary>
		private UserDictionary GetSelectedDictionary()
		{
			// Null when no row is current, for example on an empty grid.
			return m_ogUserDictionaries.CurrentRow != null ? (UserDictionary)m_ogUserDictionaries.CurrentRow.Tag : null;
		}

		/// <summary>
		/// Enables the buttons that need a selected user dictionary; editing the words needs an editable one.
		/// </summary>
		private void UpdateButtons()
		{
			UserDictionary udSelected = GetSelectedDictionary();

			m_btnEditDictionary.Enabled = m_btnRemove.Enabled = udSelected != null;
			m_btnEditWordList.Enabled = udSelected != null && udSelected.IsEditable;
		}

		#endregion Private.

		#endregion Methods (not event).

		#region Methods (event).

		/// <summary>
		/// Makes a user dictionary editable or not.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_ogUserDictionaries_CellValueChanged(object p_oSender, DataGridViewCellEventArgs p_eArgs)
		{
			// Ignores refills, header cells (row -1) and every column except the editable one
			// (index 1).
			if (m_bFillingList || p_eArgs.RowIndex < 0 || p_eArgs.ColumnIndex != 1)
			{
				return;
			}

			((UserDictionary)m_ogUserDictionaries.Rows[p_eArgs.RowIndex].Tag).IsEditable =
				(bool)m_ogUserDictionaries[p_eArgs.ColumnIndex, p_eArgs.RowIndex].Value;

			// Editability decides whether the word list can be edited.
			UpdateButtons();
		}

		/// <summary>
		/// Updates the buttons for the selected user dictionary.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_ogUserDictionaries_SelectionChanged(object p_oSender, EventArgs p_eArgs)
		{
			if (!m_bFillingList)
			{
				UpdateButtons();
			}
		}

		/// <summary>
		/// Creates a user dictionary named in the DictNameDialog and adds it to the dictionaries.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_btnNew_Click(object p_oSender, EventArgs p_eArgs)
		{
			UserDictionary udDictionary = new UserDictionary();

			using (DictNameDialog dndDialog = new DictNameDialog(udDictionary, false))
			{
				if (dndDialog.ShowDialog(this) == DialogResult.OK)
				{
					// The new dictionary is kept only on OK; a cancelled one is dropped.
					m_txsChecker.Dictionaries.Add(udDictionary);
					FillList();
				}
			}
		}

		/// <summary>
		/// Renames the selected user dictionary or changes its language.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_btnEditDictionary_Click(object p_oSender, EventArgs p_eArgs)
		{
			// Reachable only with a selection, because the button is disabled otherwise.
			using (DictNameDialog dndDialog = new DictNameDialog(GetSelectedDictionary(), true))
			{
				if (dndDialog.ShowDialog(this) == DialogResult.OK)
				{
					FillList();
				}
			}
		}

		/// <summary>
		/// Edits the words of the selected user dictionary.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_btnEditWordList_Click(object p_oSender, EventArgs p_eArgs)
		{
			using (EditWordListDialog ewlDialog = new EditWordListDialog(GetSelectedDictionary()))
			{
				// The result is ignored; the dialog writes the words to the dictionary itself.
				ewlDialog.ShowDialog(this);
			}
		}

		/// <summary>
		/// Adds a user dictionary from a .txd file.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_btnAddDictionary_Click(object p_oSender, EventArgs p_eArgs)
		{
			using (OpenFileDialog ofdDialog = new OpenFileDialog())
			{
				ofdDialog.Title = m_oResourceManager.GetString("HDR_ADD_DICTIONARY");
				ofdDialog.Filter = "User Dictionary (*.txd)|*.txd";
				ofdDialog.RestoreDirectory = true;

				if (ofdDialog.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				this.Cursor = Cursors.WaitCursor;

				// A return of -1 is treated as a rejected file and leaves the list unchanged.
				if (m_txsChecker.Dictionaries.Add(new UserDictionary(ofdDialog.FileName)) != -1)
				{
					FillList();
				}
				else
				{
					MessageBox.Show(this,
						m_oResourceManager.GetString("ERR_INVALID_DICTIONARY_FILE"),
						m_oResourceManager.GetString("ERR_WARNING"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				}

				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Removes the selected user dictionary from the dictionaries.
		/// </summary>
		/// <param name="p_oSender">Control raising the event.</param>
		/// <param name="p_eArgs">Event arguments.</param>
		private void m_btnRemove_Click(object p_oSender, EventArgs p_eArgs)
		{
			// The button is enabled only with a selection.
			m_txsChecker.Dictionaries.Remove(GetSelectedDictionary());
			FillList();
		}

		#endregion Methods (event).
	}
}
