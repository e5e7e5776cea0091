/*
 * Replacement for the maker's themed message box: shows the text through WPF's own MessageBox.
 */
using System.Windows;

namespace Gigabyte.MetroControls
{
    public static class MetroMessageBox
    {
        public static MessageBoxResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }
    }
}
