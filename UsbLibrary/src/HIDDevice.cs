using System;
using System.Linq;
using System.Threading;
using HidSharp;

namespace UsbLibrary
{
    /// <summary>
    /// An opened HID device. HidSharp does the operating system's HID work; a read thread turns
    /// each input report into CreateInputReport() and hands it to HandleDataReceived.
    /// </summary>
    public abstract class HIDDevice : IDisposable
    {
        /// <summary>
        /// Where FindDevice looks for devices: the machine's own list unless another is handed in.
        /// </summary>
        public static DeviceList Devices = DeviceList.Local;

        /// <summary>
        /// Raised on the read thread when the stream fails, e.g. when the device is unplugged.
        /// </summary>
        public event EventHandler OnDeviceRemoved;

        private HidStream m_oStream;
        private int m_nInputReportLength;
        private int m_nOutputReportLength;
        private volatile bool m_bDisposed;

        public int OutputReportLength
        {
            get { return m_nOutputReportLength; }
        }

        public int InputReportLength
        {
            get { return m_nInputReportLength; }
        }

        public abstract InputReport CreateInputReport();

        protected abstract void HandleDataReceived(InputReport oInRep);

        public static HIDDevice FindDevice(int nVid, int nPid, Type oType)
        {
            HidDevice oDevice = Devices.GetHidDevices(nVid, nPid, null, null).FirstOrDefault();
            if (oDevice == null)
            {
                return null;
            }
            HIDDevice oNewDevice = (HIDDevice)Activator.CreateInstance(oType);
            oNewDevice.Initialise(oDevice);
            return oNewDevice;
        }

        private void Initialise(HidDevice oDevice)
        {
            // Report lengths include byte 0, the report ID.
            m_nInputReportLength = oDevice.GetMaxInputReportLength();
            m_nOutputReportLength = oDevice.GetMaxOutputReportLength();
            try
            {
                m_oStream = oDevice.Open();
            }
            catch (Exception ex)
            {
                throw HIDDeviceException.GenerateError(ex.Message);
            }
            m_oStream.ReadTimeout = Timeout.Infinite;
            new Thread(ReadLoop) { IsBackground = true }.Start();
        }

        private void ReadLoop()
        {
            try
            {
                while (true)
                {
                    byte[] arrBuff = new byte[m_nInputReportLength];
                    m_oStream.Read(arrBuff, 0, arrBuff.Length);
                    InputReport oInRep = CreateInputReport();
                    oInRep.SetData(arrBuff);
                    HandleDataReceived(oInRep);
                }
            }
            catch (Exception)
            {
                if (!m_bDisposed && OnDeviceRemoved != null)
                {
                    OnDeviceRemoved(this, EventArgs.Empty);
                }
                Dispose();
            }
        }

        protected void Write(OutputReport oOutRep)
        {
            try
            {
                m_oStream.Write(oOutRep.Buffer, 0, oOutRep.BufferLength);
            }
            catch (Exception ex)
            {
                throw HIDDeviceException.GenerateError(ex.Message);
            }
        }

        public void Dispose()
        {
            m_bDisposed = true;
            if (m_oStream != null)
            {
                m_oStream.Dispose();
            }
        }
    }
}
