using System;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model of the help tab: the version, the help page and the language.
    /// </summary>
    public interface IHelpViewModel
    {
        event Action LanguageChanged;

        event Action<string, string> LanguageChangedNew;

        string Version { get; }

        RelayCommand HelpCommand { get; }

        ComboBoxItem SelectedLanguage { set; }
    }
}
