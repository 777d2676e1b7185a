/*
 * Loads the language window's XAML content; its code-behind adds no behaviour.
 */
using System.Windows;

namespace ConfigurationSoftware
{
    public partial class LanguageSelectionWindow : Window
    {
        public LanguageSelectionWindow()
        {
            InitializeComponent();
        }
    }
}
