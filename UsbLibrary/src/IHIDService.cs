/*
 * Declares the contract for talking to a HID device. Every request method returns void, so the
 * contract's only channel for results is its set of events. Those events use the handler delegates
 * that carry configuration, information, status, remark, running-information or data models, or
 * bool flags for command replies, detection, lock and configuration-set outcomes.
 */
namespace UsbLibrary
{
    public interface IHIDService
    {
        event ConfigurationArrivedEventHandler OnConfigurationArrived;
        event DeviceInformationArrivedEventHandler OnDeviceInformationArrived;
        event DeviceDataArrivedEventHandler OnDeviceDataArrived;
        event DeviceStatusArrivedEventHandler OnDeviceStatusArrived;
        event DeviceRemarkArrivedEventHandler OnDeviceRemarkArrived;
        event RunningInformationArrivedEventHandler OnRunningInformationArrived;
        event ReplyOnCommandArrivedEventHandler OnReplyOnCommandArrived;
        event DeviceDetectedStatusEventHandler OnDeviceDetectedStatusArrived;
        event LockArrivedEventHandler OnLockArrived;
        event SetConfigurationSuccessEventHandler OnSetConfigurationSuccessArrived;
        
        void FlushDevice();
        void GetDeviceStatus();
        void GetDeviceInformation();
        void SetDeviceInformation(DeviceInformationModel deviceInformationModel);
        void GetRunningInformation();
        void GetConfiguration();
        void SetConfiguration(ConfigurationModel configurationModel);
        void GetRemark();
        void GetData(int offset, int size);
        void ClearData();
        void ModifyData(int offset, DataModel data);
        void StopRecording();
        void Lock(string pin_number);
        void Unlock(string pin_number);
    }
}
