/*
 * Handler signature for command-reply events carrying a bool result.
 */
namespace UsbLibrary
{
    public delegate void ReplyOnCommandArrivedEventHandler(object sender, bool args);
}
