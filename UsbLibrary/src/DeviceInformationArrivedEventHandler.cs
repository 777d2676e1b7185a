/*
 * Handler signature for events delivering a DeviceInformationModel to subscribers.
 */
namespace UsbLibrary
{
    public delegate void DeviceInformationArrivedEventHandler(object sender, DeviceInformationModel args);
}
