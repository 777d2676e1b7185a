/*
 * Input report whose ProcessData stores the received buffer reference as Data; Data stays null
 * until SetData has been called.
 */
using System;

namespace UsbLibrary
{
    public class SpecifiedInputReport : InputReport
    {
        private byte[] arrData;

        public SpecifiedInputReport(HIDDevice oDev)
            : base(oDev)
        { }

        public override void ProcessData()
        {
            arrData = Buffer;
        }
        public byte[] Data
        {
            get
            {
                return arrData;
            }
        }
    }
}
