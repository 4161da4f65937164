// Stand-in for BurnCD.WinAPI: the Windows shell's change notification. There is no shell to notify here,
// so SHChangeNotify does nothing.
using System;

namespace BurnCD
{
    public class WinAPI
    {
        public enum HChangeNotifyEventID
        {
            SHCNE_ASSOCCHANGED = 0x08000000
        }

        public enum HChangeNotifyFlags
        {
            SHCNF_IDLIST = 0x0000
        }

        public static void SHChangeNotify(HChangeNotifyEventID wEventId, HChangeNotifyFlags uFlags, IntPtr dwItem1, IntPtr dwItem2)
        {
        }
    }
}
