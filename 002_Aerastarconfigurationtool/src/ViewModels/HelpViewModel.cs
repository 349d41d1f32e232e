/*
 * Backs the about tab. It exposes the running assembly's version, a command that opens the
 * configured help address, and a write-only language selection. Choosing a culture that differs
 * from the saved UI culture stores it, saves the user settings and raises LanguageChangedNew with
 * the old and new culture codes.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Controls;
using C = Valbetra.Dornezo.Configurator.Properties.Resources;
using Valbetra.Dornezo.Configurator.Policy;
using GalaSoft.MvvmLight.Command;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class HelpViewModel : CitizenViewModel, IHelpViewModel
    {
        public HelpViewModel() : base(CitizenId.TabAbout)
        {
            helpCommand = new RelayCommand(OpenHelp);
            version = Assembly.GetExecutingAssembly().GetName().Version;
        }

        private string curLang = "";

        private string newLang = "";

        public event Action LanguageChanged;
        public event Action<string, string> LanguageChangedNew;

        private readonly Version version;

        private readonly RelayCommand helpCommand;

        public string Version
        {
            get { return version.ToString(); }
        }

        public RelayCommand HelpCommand
        {
            get { return helpCommand; }
        }

        public ComboBoxItem SelectedLanguage
        {
            set
            {
                // The item's Tag must hold the culture code; a null item or Tag throws here.
                string culture = value.Tag.ToString();
                if (culture != Properties.Settings.Default.UICulture)
                {
                    // The old culture is read before the setting is overwritten, so the event can
                    // report both.
                    curLang = Properties.Settings.Default.UICulture;
                    newLang = culture;
                    Properties.Settings.Default.UICulture = culture;
                    Properties.Settings.Default.Save();
                    if (LanguageChangedNew != null) 
                        LanguageChangedNew(curLang, newLang);
                }
            }
        }

        private void OpenHelp()
        {
            // With UseShellExecute set, the system opens the address with its default handler,
            // such as a browser for a web link.
            Process.Start(new ProcessStartInfo(Properties.Settings.Default.HelpUri) { UseShellExecute = true });
        }
    }
}
