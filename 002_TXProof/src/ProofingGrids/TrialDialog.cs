/*
 * Builds a fixed-size dialog that explains the trial version and shows the component's version, a
 * contact link and read-only notes, arranged by two table layout panels. The constructor lays out
 * the controls, then overwrites the placeholder version text. The OK button is both the accept and
 * the cancel button, so Enter, Escape or a click closes the form.
 */
namespace ProofingGrids
{
    using System;
    using System.Windows.Forms;

    internal class TrialDialog : Form
    {
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.TableLayoutPanel mainLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel infoLayoutPanel;
        private System.Windows.Forms.TextBox questionsTextBox;
        private System.Windows.Forms.LinkLabel contactLinkLabel;
        private System.Windows.Forms.TextBox forumTextBox;
        private System.Windows.Forms.TextBox storeTextBox;
        private System.Windows.Forms.TextBox trialTextBox;
        private System.Windows.Forms.GroupBox infoGroupBox;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Label versionCaptionLabel;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.Label copyrightLabel;

        internal TrialDialog()
        {
            this.InitializeComponent();
            System.Reflection.AssemblyName name = System.Reflection.Assembly.GetAssembly(typeof(NorvoZo.Proofing.TXSpellChecker)).GetName();
            this.versionLabel.Text = name.Version.Major.ToString() + "." + name.Version.Minor.ToString();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void ContactLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start gets the label's own text, so editing that text changes the target
            // that opens.
            System.Diagnostics.Process.Start(this.contactLinkLabel.Text);
        }

        private void TrialTextBox_Enter(object sender, EventArgs e)
        {
            // Each read-only note passes focus straight to OK, so a caret never rests in the text.
            this.okButton.Focus();
        }

        private void QuestionsTextBox_Enter(object sender, EventArgs e)
        {
            this.okButton.Focus();
        }

        private void ForumTextBox_Enter(object sender, EventArgs e)
        {
            this.okButton.Focus();
        }

        private void StoreTextBox_Enter(object sender, EventArgs e)
        {
            this.okButton.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            // Child components are released only on explicit disposal, not during finalization.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titleLabel = new System.Windows.Forms.Label();
            this.versionCaptionLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.copyrightLabel = new System.Windows.Forms.Label();
            this.infoGroupBox = new System.Windows.Forms.GroupBox();
            this.storeTextBox = new System.Windows.Forms.TextBox();
            this.forumTextBox = new System.Windows.Forms.TextBox();
            this.contactLinkLabel = new System.Windows.Forms.LinkLabel();
            this.questionsTextBox = new System.Windows.Forms.TextBox();
            this.trialTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.mainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.infoLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.infoGroupBox.SuspendLayout();
            this.mainLayoutPanel.SuspendLayout();
            this.infoLayoutPanel.SuspendLayout();
            base.SuspendLayout();
            this.titleLabel.AutoSize = true;
            this.mainLayoutPanel.SetColumnSpan(this.titleLabel, 4);
            this.titleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14f, System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.titleLabel.Location = new System.Drawing.Point(0, 0);
            this.titleLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0x11);
            this.titleLabel.Name = "label1";
            this.titleLabel.Size = new System.Drawing.Size(0x150, 0x18);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "TX Spell .NET";
            this.versionCaptionLabel.AutoSize = true;
            this.versionCaptionLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.versionCaptionLabel.Location = new System.Drawing.Point(0, 0x29);
            this.versionCaptionLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.versionCaptionLabel.Name = "label2";
            this.versionCaptionLabel.Size = new System.Drawing.Size(0x2d, 13);
            this.versionCaptionLabel.TabIndex = 1;
            this.versionCaptionLabel.Text = "Version:";
            this.versionLabel.AutoSize = true;
            this.versionLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.versionLabel.Location = new System.Drawing.Point(0x33, 0x29);
            this.versionLabel.Name = "lblVersion";
            this.versionLabel.Size = new System.Drawing.Size(0x16, 13);
            this.versionLabel.TabIndex = 2;
            this.versionLabel.Text = "0.0";
            this.copyrightLabel.AutoSize = true;
            this.mainLayoutPanel.SetColumnSpan(this.copyrightLabel, 4);
            this.copyrightLabel.Location = new System.Drawing.Point(0, 0x42);
            this.copyrightLabel.Margin = new System.Windows.Forms.Padding(0, 12, 0, 12);
            this.copyrightLabel.Name = "label3";
            this.copyrightLabel.Size = new System.Drawing.Size(0xc9, 13);
            this.copyrightLabel.TabIndex = 3;
            this.copyrightLabel.Text = "Copyright: Spell Vendor GmbH 1991-2023";
            this.infoGroupBox.AutoSize = true;
            this.infoGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainLayoutPanel.SetColumnSpan(this.infoGroupBox, 4);
            this.infoGroupBox.Controls.Add(this.infoLayoutPanel);
            this.infoGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.infoGroupBox.Location = new System.Drawing.Point(0, 0x5b);
            this.infoGroupBox.Margin = new System.Windows.Forms.Padding(0);
            this.infoGroupBox.Name = "groupBox1";
            this.infoGroupBox.Padding = new System.Windows.Forms.Padding(7);
            this.infoGroupBox.Size = new System.Drawing.Size(0x150, 0x103);
            this.infoGroupBox.TabIndex = 4;
            this.infoGroupBox.TabStop = false;
            this.storeTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.storeTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.storeTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.storeTextBox.Location = new System.Drawing.Point(0, 0xba);
            this.storeTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.storeTextBox.Multiline = true;
            this.storeTextBox.Name = "textBox3";
            this.storeTextBox.ReadOnly = true;
            this.storeTextBox.Size = new System.Drawing.Size(0x142, 30);
            this.storeTextBox.TabIndex = 4;
            this.storeTextBox.Text = "To obtain a full version of TX Spell .NET, please use the Online Store at www.spellvendor.example, or contact your local dealer.";
            this.storeTextBox.Enter += new EventHandler(this.StoreTextBox_Enter);
            this.forumTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.forumTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.forumTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.forumTextBox.Location = new System.Drawing.Point(0, 0x7f);
            this.forumTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.forumTextBox.Multiline = true;
            this.forumTextBox.Name = "textBox2";
            this.forumTextBox.ReadOnly = true;
            this.forumTextBox.Size = new System.Drawing.Size(0x142, 0x38);
            this.forumTextBox.TabIndex = 3;
            this.forumTextBox.Text = "We recommend that you have a look at the TX Spell .NET Discussion Forum on our website where you can join the TX Spell .NET Community and find answers to the majority of all support questions.";
            this.forumTextBox.Enter += new EventHandler(this.ForumTextBox_Enter);
            this.contactLinkLabel.AutoSize = true;
            this.contactLinkLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.contactLinkLabel.Location = new System.Drawing.Point(0, 0x6c);
            this.contactLinkLabel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.contactLinkLabel.Name = "llblContact";
            this.contactLinkLabel.Size = new System.Drawing.Size(0x142, 13);
            this.contactLinkLabel.TabIndex = 2;
            this.contactLinkLabel.TabStop = true;
            this.contactLinkLabel.Text = "http://www.spellvendor.example/contact/info/";
            this.contactLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ContactLinkLabel_LinkClicked);
            this.questionsTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.questionsTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.questionsTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.questionsTextBox.Location = new System.Drawing.Point(0, 0x2e);
            this.questionsTextBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.questionsTextBox.Multiline = true;
            this.questionsTextBox.Name = "textBox1";
            this.questionsTextBox.ReadOnly = true;
            this.questionsTextBox.Size = new System.Drawing.Size(0x142, 0x38);
            this.questionsTextBox.TabIndex = 1;
            this.questionsTextBox.Text = "The trial version can be replaced by the full version at any time without you having to change code in your application. Should you have any questions about TX Spell .NET, please visit our website at:";
            this.questionsTextBox.Enter += new EventHandler(this.QuestionsTextBox_Enter);
            this.trialTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.trialTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.trialTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.trialTextBox.Location = new System.Drawing.Point(0, 0);
            this.trialTextBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.trialTextBox.Multiline = true;
            this.trialTextBox.Name = "tbTrialText";
            this.trialTextBox.ReadOnly = true;
            this.trialTextBox.Size = new System.Drawing.Size(0x142, 0x2b);
            this.trialTextBox.TabIndex = 0;
            this.trialTextBox.Text = "From the functionality point of view, the trial version of TX Spell .NET is identical to the full version. The only difference is that a nag screen will appear every fifteen minutes.";
            this.trialTextBox.Enter += new EventHandler(this.TrialTextBox_Enter);
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.okButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.okButton.Location = new System.Drawing.Point(0x105, 0x165);
            this.okButton.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.okButton.MinimumSize = new System.Drawing.Size(0x49, 0x17);
            this.okButton.Name = "btnOK";
            this.okButton.Size = new System.Drawing.Size(0x4b, 0x17);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.OkButton_Click);
            this.mainLayoutPanel.AutoSize = true;
            this.mainLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainLayoutPanel.ColumnCount = 4;
            this.mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this.mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mainLayoutPanel.Controls.Add(this.okButton, 3, 4);
            this.mainLayoutPanel.Controls.Add(this.infoGroupBox, 0, 3);
            this.mainLayoutPanel.Controls.Add(this.versionCaptionLabel, 0, 1);
            this.mainLayoutPanel.Controls.Add(this.copyrightLabel, 0, 2);
            this.mainLayoutPanel.Controls.Add(this.titleLabel, 0, 0);
            this.mainLayoutPanel.Controls.Add(this.versionLabel, 1, 1);
            this.mainLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainLayoutPanel.Location = new System.Drawing.Point(7, 7);
            this.mainLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mainLayoutPanel.Name = "tableLayoutPanel1";
            this.mainLayoutPanel.RowCount = 5;
            this.mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this.mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainLayoutPanel.Size = new System.Drawing.Size(0x150, 380);
            this.mainLayoutPanel.TabIndex = 6;
            this.infoLayoutPanel.AutoSize = true;
            this.infoLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.infoLayoutPanel.ColumnCount = 1;
            this.infoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.infoLayoutPanel.Controls.Add(this.trialTextBox, 0, 0);
            this.infoLayoutPanel.Controls.Add(this.storeTextBox, 0, 4);
            this.infoLayoutPanel.Controls.Add(this.questionsTextBox, 0, 1);
            this.infoLayoutPanel.Controls.Add(this.forumTextBox, 0, 3);
            this.infoLayoutPanel.Controls.Add(this.contactLinkLabel, 0, 2);
            this.infoLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.infoLayoutPanel.Location = new System.Drawing.Point(7, 20);
            this.infoLayoutPanel.Name = "tableLayoutPanel2";
            this.infoLayoutPanel.RowCount = 6;
            this.infoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.infoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.infoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.infoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.infoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.infoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this.infoLayoutPanel.Size = new System.Drawing.Size(0x142, 0xe8);
            this.infoLayoutPanel.TabIndex = 5;
            base.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            base.CancelButton = this.okButton;
            base.ClientSize = new System.Drawing.Size(350, 394);
            base.Controls.Add(this.mainLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            base.Name = "TrialBox";
            base.Padding = new System.Windows.Forms.Padding(7);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TX Spell .NET Trial Version";
            this.infoGroupBox.ResumeLayout(false);
            this.infoGroupBox.PerformLayout();
            this.mainLayoutPanel.ResumeLayout(false);
            this.mainLayoutPanel.PerformLayout();
            this.infoLayoutPanel.ResumeLayout(false);
            this.infoLayoutPanel.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
