/*
 * Declares five event-handler signatures. Each takes the raising object and its own event-args
 * type, covering dialog buttons, menu clicks, and opening or closing of the options and
 * spell-check dialogs.
 */
namespace NorvoZo.WPF.Proofing
{
    public delegate void DialogButtonHandler(object sender, DialogButtonEventArgs e);

    public delegate void MenuItemClickedHandler(object sender, MenuItemClickedEventArgs e);

    public delegate void OptionsDialogOpeningHandler(object sender, OptionsDialogOpeningEventArgs e);

    public delegate void SpellCheckDialogClosingHandler(object sender, SpellCheckDialogClosingEventArgs e);

    public delegate void SpellCheckDialogOpeningHandler(object sender, SpellCheckDialogOpeningEventArgs e);
}
