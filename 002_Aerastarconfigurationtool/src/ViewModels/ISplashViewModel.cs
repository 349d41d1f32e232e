using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using Valbetra.Dornezo.Configurator.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model of the splash window: the boards found, board or demo mode.
    /// </summary>
    public interface ISplashViewModel
    {
        event Action HideWindow;

        ICommand NextCommand { get; }

        ICommand DemoCommand { get; }

        ICommand RescanCommand { get; }

        /// <summary>
        /// Index into Descriptors of the board to connect to.
        /// </summary>
        int SelectedIndex { get; set; }

        string BoardName { get; }

        IEnumerable<DeviceDescriptor> Descriptors { get; }

        /// <summary>
        /// False when no board is found; then only demo mode can go on.
        /// </summary>
        bool AnyDevice { get; }

        int DeviceCount { get; }

        Brush FoundBackground { get; }

        string DeviceFound { get; }
    }
}
