/*
 * Holds a start delay as separate day, hour and minute counts, each raising a change notification
 * only on a real change. The parts are independent and are never range-checked or normalized
 * against each other.
 */
namespace UsbLibrary
{
    public class DelayStartTime : NotificationObject
    {
        /// <summary>
        /// ConfigurationModel creates one instance in its constructor. Edits to these parts notify
        /// on this object only, not as a DelayStartTime change on the configuration.
        /// </summary>
        int days;
        public int Days
        {
            get { return days; }
            set
            {
                if (days == value)
                {
                    return;
                }
                days = value;
                RaisePropertyChanged("Days");
            }
        }

        private int hours;
        public int Hours
        {
            get { return hours; }
            set
            {
                if (hours == value)
                {
                    return;
                }
                hours = value;
                RaisePropertyChanged("Hours");
            }
        }

        private int minutes;
        public int Minutes
        {
            get { return minutes; }
            set
            {
                if (minutes == value)
                {
                    return;
                }
                minutes = value;
                RaisePropertyChanged("Minutes");
            }
        }
    }
}
