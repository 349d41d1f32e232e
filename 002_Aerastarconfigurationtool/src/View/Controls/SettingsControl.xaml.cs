/*
 * Code-behind that follows the settings view model's PartChanged event. When a part is announced,
 * the tab whose Tag equals that part's id is selected. The external-override and week-program
 * parts also trigger a message. The subscription moves with the DataContext, so only the current
 * view model drives the tabs.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Unity;

using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    public partial class SettingsControl : UserControl
    {
        public SettingsControl()
        {
            InitializeComponent();

            DataContextChanged += SettingsControlDataContextChanged;
            IsVisibleChanged += SettingsControl_IsVisibleChanged;
        }

        /// <summary>
        /// The new context is subscribed before the old one is unsubscribed. Without the removal, a
        /// replaced view model would keep switching this control's tabs and would keep holding a
        /// reference to the control.
        /// </summary>
        void SettingsControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var newVm = e.NewValue as ISettingsViewModel;
            if (newVm != null)
            {
                newVm.PartChanged += PartChanged;
            }
            var oldVm = e.OldValue as ISettingsViewModel;
            if (oldVm != null)
            {
                oldVm.PartChanged -= PartChanged;
            }
        }

        public void SettingsControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var dataContext = this.DataContext as SettingsViewModel;
            if (dataContext != null && (bool)e.NewValue)
            {
                int i = tabCtrlSettings.SelectedIndex;
            }
        }

        /// <summary>
        /// Scans every tab without stopping at the first match. The cast expects each TabItem's Tag
        /// to hold a CitizenId.
        /// </summary>
        private void PartChanged(SettingPartViewModel obj)
        {
            foreach (var item in tabCtrlSettings.Items)
            {
                var tabItem = item as TabItem;
                if (tabItem != null && (CitizenId)tabItem.Tag == obj.Id)
                {
                    tabItem.IsSelected = true;

                    // For the external-override part, a message is requested when either digital
                    // input is set to fan step zero or four. These are the same values that make
                    // the enum selector's Selected setter show its warning box.
                    if (obj.Id == CitizenId.SettingExternalOverride)
                    {
                        var extOvBindingItem = obj as ExternalOverrideSettingsViewModel;

                        if (extOvBindingItem.DI1.Selected.Value.Equals(DigitalInput1Kind.FanStepZero) ||
                            extOvBindingItem.DI1.Selected.Value.Equals(DigitalInput1Kind.FanStepFour) ||
                            extOvBindingItem.DI2.Selected.Value.Equals(DigitalInput2Kind.FanStepZero) ||
                            extOvBindingItem.DI2.Selected.Value.Equals(DigitalInput2Kind.FanStepFour))
                        {
                            extOvBindingItem.ShowMessage(null);
                        }
                    }
                    // The week-program message goes through the concrete SettingsViewModel type,
                    // so a context that only implements ISettingsViewModel gets no message here.
                    if (obj.Id == CitizenId.SettingWeekProg11)
                    {
                        var dataContext = this.DataContext as SettingsViewModel;
                        if (dataContext != null)
                        {
                            dataContext.WeekProgramShowMessage();
                        }
                    }
                }
            }
        }
    }
}
