namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// Requests written to MASTER_REQUEST to leave a mode back to the user's mode; their codes follow the business-logic state codes.
    /// </summary>
    public enum MasterRequestType
    {
        InstallerToUser = 0x20,
        FireplaceToUser = 0x21,
        AwayToUser = 0x22
    }
}
