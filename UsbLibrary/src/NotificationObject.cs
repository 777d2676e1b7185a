/*
 * Base for observable models: RaisePropertyChanged passes the sender and property name to any
 * attached PropertyChanged handlers, and does nothing without them.
 */
using System.ComponentModel;

namespace UsbLibrary
{
    public class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
