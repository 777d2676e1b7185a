/*
 * Holds a device's PIN state, a lock flag and the PIN text, each raising a change notification
 * only when it actually changes. DeviceInformationModel owns one instance and fills its defaults.
 */
namespace UsbLibrary
{
    public class PIN_Model : NotificationObject
    {
        private bool isLocked;

        public bool IsLocked
        {
            get { return isLocked; }
            set
            {
                if (isLocked == value)
                {
                    return;
                }
                isLocked = value;
                RaisePropertyChanged("IsLocked");
            }
        }

        private string pinNumber;

        public string PinNumber
        {
            get { return pinNumber; }
            set
            {
                if (pinNumber == value)
                {
                    return;
                }
                pinNumber = value;
                RaisePropertyChanged("PinNumber");
            }
        }
    }
}
