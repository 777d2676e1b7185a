/*
 * Handler signature for events delivering a DeviceStatusModel to subscribers.
 */
namespace UsbLibrary
{
    public delegate void DeviceStatusArrivedEventHandler(object sender, DeviceStatusModel args);
}
