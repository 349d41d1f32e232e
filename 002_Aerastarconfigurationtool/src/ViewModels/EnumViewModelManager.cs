/*
 * A generic selector over a fixed list of values. The constructor wraps each value in an item view
 * model with a title. The selection changes through binding, through SetSelected, or quietly
 * through SetSelectedWithoutNotify. Binding changes mark IsUserChanged, raise Changed, and show a
 * warning box for fan step zero or four. Di1ViewModelManager fixes the list to six digital-input-1
 * functions with localized titles.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Unity;

using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;

using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public abstract class EnumViewModelManager<T, I> : ViewModelLocal
       where I : IEnumItemViewModel<T>, new()
    {
        private readonly ObservableCollection<I> items;

        #region Construction

        protected EnumViewModelManager(T selected, IEnumerable<T> collection, Func<T, string> titleGetter)
        {
            items = new ObservableCollection<I>();

            foreach (var item in collection)
            {
                // For a reference-type item a new instance is created. For a value-type item the
                // zeroed default is used, and the local copy is filled by Init before it is added.
                var vm = default(I) == null ? Activator.CreateInstance<I>() : default(I);
                // Without a titleGetter, the value's ToString is used as the title.
                var title = titleGetter != null ? titleGetter(item) : item.ToString();
                vm.Init(item, title);
                items.Add(vm);

                // If several values equal selected, the last one becomes the selection. If none
                // does, the selection stays default.
                if (Object.Equals(item, selected))
                {
                    sel = vm;
                }
            }

            // False after construction. Only the Selected setter sets it to true, so programmatic
            // selection does not count as a user change.
            IsUserChanged = false;
        }

        #endregion Construction

        #region Items

        public IEnumerable<I> Items
        {
            get
            {
                return items;
            }
        }

        #endregion Items

        #region Selected

        private I sel;

        public I Selected
        {
            get
            {
                return sel;
            }
            // Selected and Changed are notified before the warning box, so Changed handlers run
            // even when a warning follows. Equals against a different enum type is false, so only
            // comparisons with T's own enum can match.
            set
            {
                sel = value;
                IsUserChanged = true;
                RaisePropertyChanged("Selected");
                RaiseChanged();
                if (sel.Value.Equals(DigitalInput1Kind.FanStepZero) || sel.Value.Equals(DigitalInput1Kind.FanStepFour)
                    || sel.Value.Equals(DigitalInput2Kind.FanStepZero) || sel.Value.Equals(DigitalInput2Kind.FanStepFour))
                {
                    CustomMessageBox.Show(Resources.ExtOverrideSettings_AttensionMessage, Resources.ErrorMessageDialogTitel, MessageBoxButton.OK);
                }
            }
        }

        #endregion Selected

        #region Changed

        public event Action<I> Changed;

        public void RaiseChanged()
        {
            var handler = Changed;
            if (handler != null)
            {
                handler(Selected);

            }
        }

        #endregion Changed

        /// <summary>
        /// Scans all items without stopping, selecting and notifying each matching item in turn.
        /// With no match, the selection is left as it was.
        /// </summary>
        public void SetSelected(T newSelect)
        {
            foreach (var item in Items)
            {
                if (Object.Equals(newSelect, item.Value))
                {
                    sel = item;
                    RaisePropertyChanged("Selected");
                    RaiseChanged();
                }
            }
        }

        /// <summary>
        /// Selects the first matching item and raises only PropertyChanged, not Changed. With no
        /// match, the selection is cleared to default.
        /// </summary>
        internal void SetSelectedWithoutNotify(T newSelect)
        {
            foreach (var item in Items)
            {
                if (Object.Equals(newSelect, item.Value))
                {
                    sel = item;
                    RaisePropertyChanged("Selected");
                    return;
                }
            }
            sel = default(I);
            RaisePropertyChanged("Selected");
        }

        public bool IsUserChanged
        {
            get; 
            private set;
        }
    }

    public class Di1ViewModelManager : EnumViewModelManager<DigitalInput1Kind, Di1ItemViewModel>
    {
        #region IsEnabled

        private bool isEnabled;

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        #endregion IsEnabled
        /// <summary>
        /// The cast -1 is passed as the initial selection, so an item is selected at start only if
        /// one of the six listed values equals it.
        /// </summary>
        public Di1ViewModelManager()
            : base((DigitalInput1Kind)(-1), new[] {
                DigitalInput1Kind.FanStepZero,
                DigitalInput1Kind.FanStepOne,
                DigitalInput1Kind.FanStepTwo,
                DigitalInput1Kind.FanStepThree,
                DigitalInput1Kind.FanStepFour,
                DigitalInput1Kind.SmokeAlarm
            }, GetTitle)
        {
            isEnabled = true;
        }

        /// <summary>
        /// Maps each listed value to its localized title; any other value falls back to its enum
        /// name.
        /// </summary>
        private static string GetTitle(DigitalInput1Kind value)
        {
            switch (value)
            {
                case DigitalInput1Kind.FanStepZero:
                    return Resources.SettingsTab_ExtOver_FanStepZero;

                case DigitalInput1Kind.FanStepOne:
                    return Resources.SettingsTab_ExtOver_FanStepOne;

                case DigitalInput1Kind.FanStepTwo:
                    return Resources.SettingsTab_ExtOver_FanStepTwo;

                case DigitalInput1Kind.FanStepThree:
                    return Resources.SettingsTab_ExtOver_FanStepThree;

                case DigitalInput1Kind.FanStepFour:
                    return Resources.SettingsTab_ExtOver_FanStepFour;

                case DigitalInput1Kind.SmokeAlarm:
                    return Resources.SettingsTab_ExtOver_SmokeAlarm;

                default:
                    return value.ToString();
            }
        }
    }
}
