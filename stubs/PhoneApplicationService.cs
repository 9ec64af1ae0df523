// Stand-in for the phone OS's application service (Microsoft.Phone.Shell), which the desktop lacks.
// State lives for the run, as the phone keeps it across a tombstone; StartupMode is Launch unless a
// test sets Activate, as the phone does when it brings a tombstoned game back.
using System.Collections.Generic;

namespace Microsoft.Phone.Shell
{
    public enum StartupMode { Launch, Activate }

    public enum IdleDetectionMode { Enabled, Disabled }

    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; } = new PhoneApplicationService();

        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();

        public StartupMode StartupMode { get; set; } = StartupMode.Launch;

        public IdleDetectionMode ApplicationIdleDetectionMode { get; set; } = IdleDetectionMode.Enabled;
    }
}
