/*
 * Handler signature for configuration-set events carrying a bool result.
 */
namespace UsbLibrary
{
    public delegate void SetConfigurationSuccessEventHandler(object sender, bool args);
}
