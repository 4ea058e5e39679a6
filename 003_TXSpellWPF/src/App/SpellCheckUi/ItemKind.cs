/*
 * Names three item kinds with the explicit values 0, 1 and 2.
 */
namespace App.SpellCheckUi
{
    internal enum ItemKind
    {
        Primary = 0,
        Secondary = 1,
        Tertiary = 2,
    }
}
