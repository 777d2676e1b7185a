/*
 * Specialises HIDDevice for the logger. FindSpecifiedDevice opens the first device with the given
 * IDs, and each input report from HIDDevice's read thread goes out through DataRecieved on that
 * thread when anyone subscribes.
 */
namespace UsbLibrary
{
    /// <summary>
    /// The logger: sends 64-byte commands a report at a time and raises each input report's data.
    /// </summary>
    public class SpecifiedDevice : HIDDevice
    {
        public event DataRecievedEventHandler DataRecieved;

        public override InputReport CreateInputReport()
        {
            return new SpecifiedInputReport(this);
        }

        public static SpecifiedDevice FindSpecifiedDevice(int vendor_id, int product_id)
        {
            // Gives null when no device matches; a failure to open comes out as
            // HIDDeviceException.
            return (SpecifiedDevice)FindDevice(vendor_id, product_id, typeof(SpecifiedDevice));
        }

        protected override void HandleDataReceived(InputReport oInRep)
        {
            if (DataRecieved != null)
            {
                DataRecieved(this, new DataRecievedEventArgs(((SpecifiedInputReport)oInRep).Data));
            }
        }

        public void SendData(byte[] data)
        {
            SpecifiedOutputReport oRep = new SpecifiedOutputReport(this);
            oRep.SendData(data);
            Write(oRep);
        }
    }
}
