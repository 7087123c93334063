/*
 * Shows an expired-license message at most once until Reset is called. A lock guards the shared
 * flag so concurrent callers cannot both display it.
 */
using AlmeRia.Data.Licensing.Interfaces;

namespace AlmeRia.Data.Utils;

public static class LicenseErrorNotifier
{
    private static bool _hasNotified = false;
    private static readonly object _notifierLock = new();
    
    public static void Notify( ILicenseExpiredHandler handler, string reason, bool isCritical)
    {
        lock (_notifierLock)
        {
            // Later calls are dropped, even with another handler or reason.
            if (!_hasNotified)
            {
                handler.ShowExpiredLicenseMessage(reason, isCritical);
                _hasNotified = true;
            }
        }
    }

    public static void Reset()
    {
        lock (_notifierLock)
        {
            _hasNotified = false;
        }
    }
}
