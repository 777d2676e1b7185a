/*
 * Handler signature for events delivering a list of DataModel records.
 */
using System.Collections.Generic;

namespace UsbLibrary
{
    public delegate void DeviceDataArrivedEventHandler(object sender, List<DataModel> args);
}
