/*
 * Sets the per-user ClassicView DWORD to 1, creating its key when absent; it never writes another
 * value.
 */
using Microsoft.Win32;

namespace AppLibrary
{
    public static class ClassViewSwitchManager
    {
        public static void ChangeClassicViewSetting()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\AppLibrary"))
            {
                key.SetValue("ClassicView", 1, RegistryValueKind.DWord);
            }
        }
    }
}
