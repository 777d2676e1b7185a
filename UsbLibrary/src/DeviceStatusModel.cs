/*
 * Holds the state of one device as observable properties. Each setter stores its value in a
 * private field and, only when the new value differs from the stored one, calls the inherited
 * RaisePropertyChanged with the property's name, so listeners such as data bindings hear of each
 * real change once. The constructor sets starting values through these same setters before any
 * handler can be attached.
 */
using System;

namespace UsbLibrary
{
    public class DeviceStatusModel : NotificationObject
    {
        private bool isValid;
        public bool IsValid 
        {
            get
            {
                return this.isValid;
            }
            set 
            {
                // Comparing before writing means assigning the same value twice raises one
                // notification, not two; every setter in this class follows this pattern.
                if (this.isValid == value)
                {
                    return;
                }
                this.isValid = value;
                // The string must match the property name exactly, because listeners match on it;
                // a renamed property with an unchanged string leaves listeners without updates.
                this.RaisePropertyChanged("IsValid");
            }
        }
        
        private DeviceStatus deviceStatus;
        public DeviceStatus DeviceStatus 
        {
            get
            {
                return this.deviceStatus;
            }
            set 
            {
                if (this.deviceStatus == value)
                {
                    return;
                }
                this.deviceStatus = value;
                this.RaisePropertyChanged("DeviceStatus");
            }
        }

        private bool isAlarming;
        public bool IsAlarming 
        {
            get
            {
                return this.isAlarming;
            }
            set
            {
                if (this.isAlarming == value)
                {
                    return;
                }
                this.isAlarming = value;
                this.RaisePropertyChanged("IsAlarming");
            }
        }

        /// <summary>
        /// As a byte, Battery only holds 0 to 255, so callers must narrow wider values before
        /// assigning.
        /// </summary>
        private byte battery;
        public byte Battery
        {
            get
            {
                return this.battery;
            }
            set
            {
                if (this.battery == value)
                {
                    return;
                }
                this.battery = value;
                this.RaisePropertyChanged("Battery");
            }
        }

        private DateTime deviceDateTimeNow;
        public DateTime DeviceDateTimeNow 
        {
            get
            {
                return this.deviceDateTimeNow;
            }
            set
            {
                if (this.deviceDateTimeNow == value)
                {
                    return;
                }
                this.deviceDateTimeNow = value;
                this.RaisePropertyChanged("DeviceDateTimeNow");
            }
        }

        private string alias;
        public string Alias 
        {
            get
            {
                return this.alias;
            }
            set
            {
                // String == compares contents, so an equal but distinct string instance raises
                // nothing, while null and "" differ and count as a change.
                if (this.alias == value)
                {
                    return;
                }
                this.alias = value;
                this.RaisePropertyChanged("Alias");
            }
        }

        private int maxOffset;
        public int MaxOffset
        {
            get
            {
                return this.maxOffset;
            }
            set
            {
                if(this.maxOffset == value)
                {
                    return;
                }
                this.maxOffset = value;
                this.RaisePropertyChanged("MaxOffset");
            }
         }

        public DeviceStatusModel()
        {
            // Values equal to the field defaults (false, 0) return early here, while Alias moves
            // from null to "" and DeviceDateTimeNow from DateTime.MinValue to local clock time.
            this.IsValid = false;
            this.DeviceStatus = DeviceStatus.STOP;
            this.IsAlarming = false;
            this.Battery = 0;
            this.DeviceDateTimeNow = DateTime.Now;
            this.Alias = "";
            this.MaxOffset = 0;

        }
    }
}
