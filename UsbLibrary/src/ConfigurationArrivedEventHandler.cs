/*
 * Handler signature for events that deliver a ConfigurationModel to subscribers.
 */
namespace UsbLibrary
{
    public delegate void ConfigurationArrivedEventHandler(object sender, ConfigurationModel args);
}
