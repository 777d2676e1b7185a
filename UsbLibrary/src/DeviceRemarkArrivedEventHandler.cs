/*
 * Handler signature for events delivering a remark as a string.
 */
namespace UsbLibrary
{
    public delegate void DeviceRemarkArrivedEventHandler(object sender, string args);
}
