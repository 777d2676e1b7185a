/*
 * Handler signature for lock events; the result arrives as a bool.
 */
namespace UsbLibrary
{
    public delegate void LockArrivedEventHandler(object sender, bool args);
}
