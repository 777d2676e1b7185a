using System;
using System.Windows;
using System.Windows.Interop;
using UsbLibrary;

namespace ConfigurationSoftware
{
    public partial class MainWindow : Window
    {
        private const int WM_DEVICECHANGE = 0x0219;

        public MainWindow()
        {
            InitializeComponent();
            // The window's device-change messages tell HIDService when a logger comes or goes;
            // the logger is looked for once when the window opens.
            SourceInitialized += (sender, e) => HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
            Loaded += (sender, e) => ((MainWindowViewModel)DataContext).FlushCommand.Execute(null);
        }

        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_DEVICECHANGE)
            {
                HIDService.HIDEventHandle(wParam);
            }
            return IntPtr.Zero;
        }
    }
}
