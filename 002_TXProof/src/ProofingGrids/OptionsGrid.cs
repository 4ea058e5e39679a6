using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using NorvoZo.Proofing;

namespace ProofingGrids
{
	class OptionsGrid : DataGridView
	{
		#region Members
		bool m_isOnOptionsDialog;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public OptionsGrid()
		{
			// size for the whole control gets calculated
			// according to contents (GetPreferredSize); the grid is
			// docked, and under Mono an AutoSize grid resizes itself
			// to its columns on each paint, which the docking undoes
			this.AutoSize = false;

			// size of the columns gets calculated according
			// to the text width of the column headers
			this.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
			this.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

			// custom DataGridView object fills all remaining screen space
			this.Dock = DockStyle.Fill;

			// no DataGridView header at beginning of row
			this.RowHeadersVisible = false;

			// it is just a selection list, user
			// can't add rows,
			this.AllowUserToAddRows = false;

			// can't resize rows and columns via mouse
			this.AllowUserToResizeRows = false;
			this.AllowUserToResizeColumns = false;

			// size of the header cells gets calculated according
			// to contents
			this.ColumnHeadersHeightSizeMode =
				DataGridViewColumnHeadersHeightSizeMode.AutoSize;

			// only vertical scroll bars allowed
			this.ScrollBars = ScrollBars.Vertical;

			// in order to activate the commit of the changes
			// to the check box immediately and not only when
			// the next cell is clicked
			// http://www.codeproject.com/KB/grid/DataGridViewCheckBox_Sol.aspx
			this.CurrentCellDirtyStateChanged +=
				new EventHandler(CurrentCellDirtyStateChangedAction);

			// Keeps the inherited font family and sets the size to 8 points.
			this.Font = new Font(this.Font.FontFamily, 8);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Sets values specific to Spell Check Dialog or Options Dialog
		/// into the custom data grid view.
		/// </summary>
		/// <param name="headers">
		/// The headers string array.
		/// </param>
		/// <param name="cols">
		/// The array must contain <see cref="ReadOnlyTextColumn"/>
		/// or <see cref="StatusCheckColumn"/> objects.
		/// Each of them is appended to the <see cref="OptionsGrid"/>
		/// object in the order of the passed array.
		/// </param>
		internal void AddColumns(string[] headers, DataGridViewColumn[] cols)
		{
			// Must run after the grid is placed on a form. Before that FindForm returns null, the
			// grid counts as not on an OptionsDialog, and the language column is not added.
			this.m_isOnOptionsDialog = this.FindForm() is OptionsDialog;

			// attach header cells to the data grid view
			Columns.Add(new ReadOnlyTextColumn(headers[0]));

			// attach the columns to the data grid view
			for (int i = 0; i < cols.Length; i++)
			{
				// for checkboxes, store reference to
				// the grid view
				if (cols[i] is StatusCheckColumn)
				{
					((StatusCheckColumn)cols[i]).
						checkedText = headers[headers.Length - 3];

					((StatusCheckColumn)cols[i]).
						uncheckedText = headers[headers.Length - 2];

					((StatusCheckColumn)cols[i]).
						Grid = this;
				}
				// don't allow sorting of the columns
				cols[i].SortMode = DataGridViewColumnSortMode.NotSortable;

				// add column to the data grid view
				Columns.Add(cols[i]);
			}

			// OptionsDialog only
			if (this.m_isOnOptionsDialog)
			{ 
				DataGridViewTextBoxColumn languageColumn =
					new DataGridViewTextBoxColumn();

				// The last header names the language column, so on an OptionsDialog the headers
				// array ends with checked text, unchecked text and language name.
				languageColumn.Name = headers[headers.Length - 1];
				languageColumn.ReadOnly = true;
				languageColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
				Columns.Add(languageColumn);
			}
		}

		/// <summary>
		/// Does a fill resizing of the columns. The specified
		/// column gets the remaining width, the other columns
		/// get the given values
		/// </summary>
		/// <param name="widthValues">
		/// These values are the minimum widths of the
		/// columns in Pixel, independent from the
		/// logical DPI settings as determined by the Windows DisplayScaling-property
		/// The minimum width of the filling column
		/// is the width calculated via the text
		/// it contains
		/// </param>
		/// <param name="columnWithRemainingWidth">
		/// The column that gets the remaining width
		/// </param>
		internal void SizeColumns(PointF dpiScaleValues, int columnWithRemainingWidth, params int[] widthValues)
		{
			DataGridViewColumn col;

			// if no values for the columns are set
			if (widthValues.Length == 0)
			{
				// Without given widths every column gets 130 scaled by the horizontal DPI factor,
				// except the last one, which gets 130 on an OptionsDialog and 85 elsewhere. For
				// example, three columns elsewhere start as 130, 130 and 85 before scaling.
				int defaultWidth = Helper.AwareOfDPI(130, dpiScaleValues.X);
				widthValues = new int[this.ColumnCount];

				for (int i = 0; i < widthValues.Length - 1; i++)
				{
					widthValues[i] = defaultWidth;
				}

				// the last column is wider if this grid is part of an OptionsDialog form
				widthValues[ColumnCount - 1] = Helper.AwareOfDPI(this.m_isOnOptionsDialog ? 130 : 85, dpiScaleValues.X);
			}
			else // minimum widths are set
			{
				// Given widths are scaled in place, so an array passed by the caller holds the
				// scaled values afterwards. It needs at least ColumnCount entries.
				for (int i = 0; i < widthValues.Length; i++)
				{
					// consider DPI settings, Pixel is the atom of a picture, not
					// the unit Pixel as set at the DPI settings
					widthValues[i] = Helper.AwareOfDPI(widthValues[i], dpiScaleValues.X);
				}
			}

			// loop through the columns
			for (int i = 0; i < this.ColumnCount; i++)
			{
				col = Columns[i];

				// width is fixed
				col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;

				// minimum width
				col.MinimumWidth = widthValues[i];

				// if not the remaining width column,
				// set fixed width
				if (i != columnWithRemainingWidth)
				{
					// Starting at the minimum and then switching to AllCells lets the column grow
					// to its content but never shrink below the given width.
					col.Width = col.MinimumWidth;

					// calculate needed width (header and cells: Mono
					// does not leave the width of a ColumnHeader column
					// out of the width it gives the Fill column)
					col.AutoSizeMode =
						DataGridViewAutoSizeColumnMode.AllCells;
				}
				// if remaining width for specified column
				else
				{
					// Only this column stretches, and MinimumWidth keeps it from shrinking below
					// its given width.
					col.AutoSizeMode =
						DataGridViewAutoSizeColumnMode.Fill;
				}
			}
		}

		/// <summary>
		/// Returns the width the whole data grid view requires
		/// regardless of its designated bounds.
		/// </summary>
		/// <param name="proposedSize">
		/// The specified bounds of the data grid view.
		/// </param>
		/// <returns></returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			// get Preferred Size by the base DataGridView object
			Size originalPreferedSize = base.GetPreferredSize(proposedSize);

			// determine required width to display all columns without clipping
			int newPreferedWidth = 0;

			// For example, columns of 130, 130 and 85 pixels with a margin of 3 on each side give
			// a preferred width of 351.
			foreach (DataGridViewColumn col in Columns)
			{
				newPreferedWidth += col.Width;
			}

			// margin is added
			newPreferedWidth += this.Margin.Horizontal;

			// return the new desired size for height and width
			return new Size(newPreferedWidth, originalPreferedSize.Height);
		}

		/// <summary>
		/// Determines whether or not vertical scroll bar is visible.
		/// </summary>
		internal bool IsVerticalScrollBarVisible
		{
			get
			{
				// VerticalScrollBar is protected in DataGridView, so this property exposes only
				// its visibility.
				return this.VerticalScrollBar.Visible;
			}
		}
		#endregion

		#region Handlers
		/// <summary>
		/// Immediately commit the page selection for the next page range
		/// to the underlying data set.
		/// </summary>
		void CurrentCellDirtyStateChangedAction(object sender, EventArgs e)
		{
			// A check box toggle only marks the cell dirty. Committing here raises
			// CellValueChanged at once instead of when the cell loses focus.
			if (IsCurrentCellDirty)
			{
				CommitEdit(DataGridViewDataErrorContexts.Commit);
			}
		}
		#endregion

		#region Subclasses
		/// <summary>
		/// Represents a custom DataGridViewColumn where the text
		/// is not going to be edited. Must be handled as the templates
		/// for columns to add to the <see cref="OptionsGrid"/>
		/// object.
		/// </summary>
		internal class ReadOnlyTextColumn : DataGridViewColumn
		{
			internal ReadOnlyTextColumn(string headertext)
			{
				this.Name = headertext;
				this.ReadOnly = true;
				this.SortMode = DataGridViewColumnSortMode.NotSortable;
				this.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			}

			public override DataGridViewCell CellTemplate
			{
				get
				{
					return (new DataGridViewTextBoxCell());
				}
			}
		}

		/// <summary>
		/// Represents a custom <see cref="DataGridViewCheckBoxColumn"/>.
		/// Must be handled as the templates
		/// for columns to add to the <see cref="OptionsGrid"/>
		/// object.
		/// Its cells get custom text representation for the checked and not
		/// checked state.
		/// </summary>
		internal class StatusCheckColumn :
			DataGridViewCheckBoxColumn
		{
			#region Members
			string m_text;
			OptionsGrid m_dg;
			public string uncheckedText = "";
			public string checkedText = "";
			public System.Drawing.Color checkedColor =
				System.Drawing.Color.Green;
			public System.Drawing.Color uncheckedColor =
				System.Drawing.Color.Red;
			#endregion

			#region Constructors
			internal StatusCheckColumn()
			{
				this.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			}
			#endregion

			#region Properties
			public string DefaultText
			{
				get
				{
					return m_text;
				}
				set
				{
					m_text = value;
				}
			}

			internal OptionsGrid Grid
			{
				get
				{
					return m_dg;
				}
				set
				{
					m_dg = value;
				}
			}

			public override DataGridViewCell CellTemplate
			{
				get
				{
					return new StatusCheckCell();
				}
			}
			#endregion
		}

		/// <summary>
		/// Represents a custom cell for the <see cref="StatusCheckColumn"/>
		/// class.
		/// </summary>
		class StatusCheckCell : DataGridViewCheckBoxCell
		{
			#region Members
			string m_text;
			#endregion

			#region Properties
			public string CaptionText
			{
				get
				{
					return m_text;
				}
				set
				{
					m_text = value;
				}
			}
			#endregion

			#region Methods
			protected override void Paint(
				Graphics graphics,
				Rectangle clipBounds,
				Rectangle cellBounds,
				int rowIndex,
				DataGridViewElementStates elementState,
				object value,
				object formattedValue,
				string errorText,
				DataGridViewCellStyle cellStyle,
				DataGridViewAdvancedBorderStyle advancedBorderStyle,
				DataGridViewPaintParts paintParts)
			{
				// The base call paints the background and the check box first, and the caption is
				// drawn on top.
				base.Paint(graphics, clipBounds, cellBounds, rowIndex,
					elementState, value, formattedValue, errorText,
					cellStyle, advancedBorderStyle, paintParts);

				// calculate bounds
				Rectangle boundingRect = GetContentBounds(rowIndex);
				Point new_loc = new Point();
				new_loc.Y = cellBounds.Y + 3;
				// The caption starts 2 pixels right of the check box content and 3 pixels below
				// the cell top. A cell at X 100 whose content ends at 20 gets its text at X 122.
				new_loc.X = cellBounds.X + boundingRect.Right + 2;

				// get custom column
				StatusCheckColumn column =
					(StatusCheckColumn)OwningColumn;

				// set default text if null
				if (this.CaptionText == null)
				{
					this.CaptionText = column.DefaultText;
				}

				// set default color
				Color clr = column.uncheckedColor;

				// checked or not, different text
				if (Value != null && ((bool)Value == true))
				{
					this.CaptionText = column.checkedText;
					clr = column.checkedColor;
				}
				else
				{
					this.CaptionText = column.uncheckedText;
				}

				// draw text
				TextRenderer.DrawText(
					graphics,
					this.CaptionText,
					column.Grid.Font,
					new_loc,
					clr);
			}
			#endregion
		}
		#endregion
	}
}
