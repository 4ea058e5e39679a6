using System;
using System.Drawing;
using System.Windows.Forms;
using NorvoZo;
using NorvoZo.Proofing;

// A TextBox and the ObteZo stand-in, corrected with the TXSpellChecker's spell-check dialog,
// its options dialog and its right-click menu (Debian's en_US dictionary).
class Program : Form
{
	TXSpellChecker checker = new TXSpellChecker();
	TextBox textBox = new TextBox { Multiline = true, Text = "Thiss is a tset. It it works.", Bounds = new Rectangle(10, 10, 300, 80) };
	ObteZo obteZo = new ObteZo { Bounds = new Rectangle(320, 10, 300, 80), BackColor = Color.White };
	ContextMenuStrip menu = new ContextMenuStrip();
	string checkedText; // the text box text of the last check: what the menu ignores lasts until the text changes

	Program()
	{
		Text = "TXSpell";
		ClientSize = new Size(630, 140);
		checker.DictionariesDirectoryPath = "/usr/share/hunspell";
		checker.HyphenationLanguage = "(none)";
		checker.SynonymLanguage = "(none)";
		checker.Create();
		checker.IncorrectWordChanging += (s, e) => textBox.Text = e.CorrectedText;
		obteZo.Text = "Thiss is a tset. It it works.";
		obteZo.SpellChecker = checker;

		AddButton("Check text box", 10, (s, e) => checker.SpellCheckDialog.Show(textBox.Text));
		AddButton("Check ObteZo", 170, (s, e) => checker.SpellCheckDialog.Show(obteZo));
		AddButton("Options", 330, (s, e) => checker.OptionsDialog());
		Controls.Add(textBox);
		Controls.Add(obteZo);
		textBox.ContextMenu = null; // Mono's own text box menu would come first
		textBox.ContextMenuStrip = menu;
		obteZo.ContextMenuStrip = menu;
		menu.Opening += OnMenuOpening;
	}

	void AddButton(string text, int x, EventHandler click)
	{
		Button button = new Button { Text = text, Bounds = new Rectangle(x, 100, 150, 28) };
		button.Click += click;
		Controls.Add(button);
	}

	// the menu for the misspelled word under the mouse in the text box, or the first one of the ObteZo not ignored
	void OnMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
	{
		menu.Items.Clear();
		NorvoZo.Proofing.MenuItem[] items = null;
		if (menu.SourceControl == textBox)
		{
			int position = textBox.GetCharIndexFromPosition(textBox.PointToClient(Cursor.Position));
			if (textBox.Text != checkedText)
			{
				checker.Check(checkedText = textBox.Text);
			}
			foreach (IncorrectWord word in checker.IncorrectWords)
			{
				if (word.Start <= position && position <= word.Start + word.Length)
				{
					items = checker.GetMenuItems(word, textBox.Text, 5);
				}
			}
		}
		else
		{
			MisspelledWord word = obteZo.MisspelledWords.GetItem(1, MisspelledWordKind.NotIgnored | MisspelledWordKind.Duplicate);
			if (word != null)
			{
				items = checker.GetMenuItems(word, obteZo, 5);
			}
		}
		if (items == null)
		{
			e.Cancel = true;
			return;
		}
		menu.Items.AddRange(items);
	}

	[STAThread]
	static void Main()
	{
		Application.Run(new Program());
	}
}
