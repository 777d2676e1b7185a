/*
 * Drives a language picker window: choosing an item loads that language's XAML resource dictionary
 * and makes it the application's merged dictionary, and the enter command swaps the picker for the
 * main window. The constructor selects the first list entry through the setter, so English
 * resources are merged before any binding reads them.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using UsbLibrary;

namespace ConfigurationSoftware
{
    public class LanguageSelectionViewModel : NotificationObject
    {
        /// <summary>
        /// Holds the last dictionary that loaded; a failed load leaves it unchanged, so the
        /// previously loaded language is merged again.
        /// </summary>
        ResourceDictionary langRd = null;
        ObservableCollection<LanguageItem> languageList =
            new ObservableCollection<LanguageItem>
            {
                new LanguageItem{ItemName = "English",LanguageOption = LanguageOption.English,Uri = "English.xaml"},
                new LanguageItem{ItemName = "Chinese",LanguageOption = LanguageOption.Chinese,Uri = "Chinese.xaml"},
                new LanguageItem{ItemName = "French",LanguageOption = LanguageOption.French,Uri = "French.xaml"},
                new LanguageItem{ItemName = "Spanish",LanguageOption = LanguageOption.Spanish,Uri = "Spanish.xaml"}
            };

        LanguageItem selectedLanguageItem;
        public LanguageItem SelectedLanguageItem
        {
            get
            {
                return selectedLanguageItem;
            }
            set
            {
                if (selectedLanguageItem == value)
                {
                    return;
                }

                selectedLanguageItem = value;
                try
                {
                    // A relative URI such as "English.xaml" is loaded as a component of the
                    // application, and any load failure is swallowed.
                    langRd = Application.LoadComponent(new Uri(selectedLanguageItem.Uri, UriKind.Relative)) as ResourceDictionary;
                }
                catch
                { }
                if (langRd != null)
                {
                    // Clearing first means every merged dictionary, not only an earlier language,
                    // is replaced by the one just loaded.
                    Application.Current.Resources.MergedDictionaries.Clear();
                    Application.Current.Resources.MergedDictionaries.Add(langRd);
                }
                RaisePropertyChanged("SelectedLanguageItem");
            }
        }
        public ObservableCollection<LanguageItem> LanguageList
        {
            get
            {
                return languageList;
            }
            set
            {
                if (languageList == value)
                {
                    return;
                }

                languageList = value;
                RaisePropertyChanged("LanguageList");
            }
        }

        public DelegateCommand EnterCommand { get; set; }

        public LanguageSelectionViewModel()
        {
            EnterCommand = new DelegateCommand();
            EnterCommand.ExecuteAction = new Action<object>(Enter);
            SelectedLanguageItem = LanguageList[0];
        }

        private void Enter(object parameter)
        {
            Window languageWindow = parameter as Window;
            // The main window is created before the picker closes, so a window stays open during
            // the switch; the parameter is expected to be the picker Window passed by the binding.
            MainWindow mainWindow = new MainWindow();
            languageWindow.Close();
            mainWindow.Show();
        }
    }
    public class LanguageItem
    {
        public string ItemName { get; set; }
        public LanguageOption LanguageOption { get; set; }
        public string Uri { get; set; }
    }
}
