// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System.Drawing;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Settings of every control of the process; the DPI switches have no effect on WinForms here.
    /// </summary>
    public static class WindowsFormsSettings
    {
        public static Font DefaultFont { get; set; }
        public static bool AllowDpiScale { get; set; }

        public static void SetDPIAware() { }

        public static void SetPerMonitorDpiAware() { }
    }
}
