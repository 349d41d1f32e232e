namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model of the software tab: the versions of the board's firmware and of this program.
    /// </summary>
    public interface ISoftwareUpgradeViewModel
    {
        /// <summary>
        /// Filled in from the board; the program's own version is read-only.
        /// </summary>
        string FirmwareVersion { get; set; }

        string PCAppVersion { get; }
    }
}
