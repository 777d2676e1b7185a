using System;

namespace UsbLibrary
{
    public class SpecifiedOutputReport : OutputReport
    {
        public SpecifiedOutputReport(HIDDevice oDev)
            : base(oDev)
        {

        }
        /// <summary>
        /// Copies data into Buffer from index 1 on; byte 0 keeps its value. Shorter data leaves the
        /// rest of Buffer as it was.
        /// </summary>
        public bool SendData(byte[] data)
        {
            byte[] arrData = Buffer;

            for (int i = 1; i < arrData.Length && i < data.Length; i++)
            {
                arrData[i] = data[i];
            }

            // Longer data still fills the buffer but returns false.
            if (arrData.Length < data.Length)
            {
                return false;
            }

            return true;
        }
    }
}
