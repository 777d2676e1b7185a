namespace UsbLibrary
{
}
