/*
 * Keeps at most one open SpecifiedDevice for VendorId and ProductId, raising
 * OnSpecifiedDeviceArrived and OnSpecifiedDeviceRemoved as it opens and closes it.
 * CheckDevicePresent tries to open a device when none is held, and it closes the held one once the
 * device list stops showing those IDs. The device's own read failure also closes it, through
 * CloseSpecifiedDevice. MyParseMessages only raises OnDeviceArrived or OnDeviceRemoved, so nothing
 * opens or closes until CheckDevicePresent runs.
 */
using System;
using System.Linq;

namespace UsbLibrary
{
    /// <summary>
    /// Watches for the device with VendorId and ProductId: opens it, raises its data and tells
    /// when it comes and goes.
    /// </summary>
    public class UsbHidPort
    {
        // WM_DEVICECHANGE wParam values.
        private const int DBT_DEVNODES_CHANGED = 0x0007;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        /// <summary>
        /// Keeps CheckDevicePresent and the read thread's removal handler from changing
        /// SpecifiedDevice at the same time.
        /// </summary>
        private readonly object m_oLock = new object();

        public int VendorId { get; set; }
        public int ProductId { get; set; }
        public SpecifiedDevice SpecifiedDevice { get; private set; }

        public event EventHandler OnSpecifiedDeviceArrived;
        public event EventHandler OnSpecifiedDeviceRemoved;
        public event EventHandler OnDeviceArrived;
        public event EventHandler OnDeviceRemoved;
        public event DataRecievedEventHandler OnDataRecieved;

        public void CheckDevicePresent()
        {
            lock (m_oLock)
            {
                if (SpecifiedDevice == null)
                {
                    try
                    {
                        SpecifiedDevice = SpecifiedDevice.FindSpecifiedDevice(VendorId, ProductId);
                    }
                    catch (HIDDeviceException)
                    {
                        // Listed but not opened: the device counts as absent.
                    }
                    if (SpecifiedDevice != null)
                    {
                        SpecifiedDevice.DataRecieved += SpecifiedDevice_DataRecieved;
                        SpecifiedDevice.OnDeviceRemoved += SpecifiedDevice_OnDeviceRemoved;
                        if (OnSpecifiedDeviceArrived != null)
                        {
                            OnSpecifiedDeviceArrived(this, EventArgs.Empty);
                        }
                    }
                }
                else if (!HIDDevice.Devices.GetHidDevices(VendorId, ProductId, null, null).Any())
                {
                    CloseSpecifiedDevice(SpecifiedDevice);
                }
            }
        }

        private void CloseSpecifiedDevice(SpecifiedDevice oDevice)
        {
            // CheckDevicePresent calls this while already holding m_oLock; C# locks are
            // re-entrant, so the thread does not block on itself.
            lock (m_oLock)
            {
                // Both the list check and the read failure can close one device. The second call
                // returns here, so a device is disposed and announced once, and a late call for an
                // older device leaves a newer one open.
                if (SpecifiedDevice != oDevice)
                {
                    return;
                }
                SpecifiedDevice = null;
                // Dispose marks the device disposed, so when its read loop then fails on the
                // closed stream it raises no second removal.
                oDevice.Dispose();
                if (OnSpecifiedDeviceRemoved != null)
                {
                    OnSpecifiedDeviceRemoved(this, EventArgs.Empty);
                }
            }
        }

        private void SpecifiedDevice_OnDeviceRemoved(object sender, EventArgs e)
        {
            CloseSpecifiedDevice((SpecifiedDevice)sender);
        }

        private void SpecifiedDevice_DataRecieved(object sender, DataRecievedEventArgs args)
        {
            if (OnDataRecieved != null)
            {
                OnDataRecieved(this, args);
            }
        }

        /// <summary>
        /// Reads the wParam of a WM_DEVICECHANGE message.
        /// </summary>
        public void MyParseMessages(IntPtr wParam)
        {
            switch (wParam.ToInt32())
            {
                // DBT_DEVNODES_CHANGED counts as an arrival, so any change to the device tree
                // raises OnDeviceArrived; other wParam values raise nothing.
                case DBT_DEVICEARRIVAL:
                case DBT_DEVNODES_CHANGED:
                    if (OnDeviceArrived != null)
                    {
                        OnDeviceArrived(this, EventArgs.Empty);
                    }
                    break;
                case DBT_DEVICEREMOVECOMPLETE:
                    if (OnDeviceRemoved != null)
                    {
                        OnDeviceRemoved(this, EventArgs.Empty);
                    }
                    break;
            }
        }
    }
}
