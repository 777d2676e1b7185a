/*
 * Handler signature for events delivering a device-detected flag as bool.
 */
namespace UsbLibrary
{
    public delegate void DeviceDetectedStatusEventHandler(object sender, bool args);
}
