/*
 * Base types for HID reports that wrap a byte buffer, plus event-argument classes that carry raw
 * byte arrays. OutputReport sizes a zeroed buffer from the device's OutputReportLength.
 * InputReport receives bytes through SetData, which stores them and then calls the subclass's
 * ProcessData hook.
 */
using System;

namespace UsbLibrary
{
    public abstract class Report
    {
        private byte[] m_arrBuffer;
        private int m_nLength;

        /// <summary>
        /// The device argument is unused here; OutputReport reads its length.
        /// </summary>
        public Report(HIDDevice oDev)
        {

        }

        protected void SetBuffer(byte[] arrBytes)
        {
            m_arrBuffer = arrBytes;
            m_nLength = m_arrBuffer.Length;
        }

        public byte[] Buffer
        {
            get
            {
                return m_arrBuffer;
            }
            // Assigning here leaves BufferLength unchanged; only SetBuffer keeps the two in step.
            set
            {
                m_arrBuffer = value;
            }
        }

        public int BufferLength
        {
            get
            {
                return m_nLength;
            }
        }
    }

    public abstract class OutputReport : Report
    {
        public OutputReport(HIDDevice oDev)
            : base(oDev)
        {
            SetBuffer(new byte[oDev.OutputReportLength]);
        }
    }

    public abstract class InputReport : Report
    {
        public abstract void ProcessData();

        public InputReport(HIDDevice oDev)
            : base(oDev)
        {

        }

        public void SetData(byte[] arrData)
        {
            // The array is kept by reference, not copied, so later writes by the caller show
            // through Buffer.
            SetBuffer(arrData);
            ProcessData();
        }
    }


    //EventHandler
    public class DataRecievedEventArgs : EventArgs
    {
        public readonly byte[] data;

        public DataRecievedEventArgs(byte[] data)
        {
            this.data = data;
        }
    }

    public delegate void DataRecievedEventHandler(object sender,DataRecievedEventArgs args);


    public class DataSendEventArgs : EventArgs
    {
        public readonly byte[] data;

        public DataSendEventArgs(byte[] data)
        {
            this.data = data;
        }
    }

    public delegate void DataSendEventHandler(object sender, DataSendEventArgs args);
}
