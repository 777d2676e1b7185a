/*
 * Handler signature for events delivering a RunningInformationModel to subscribers.
 */
namespace UsbLibrary
{
    public delegate void RunningInformationArrivedEventHandler(object sender, RunningInformationModel args);
}
