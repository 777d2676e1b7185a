/*
 * Holds a set of values as observable properties: three alarm flags, start and stop times, two
 * integer offsets, maximum, minimum and average values for two temperature and two humidity
 * channels, an MKT figure for each temperature channel, and a remaining delay time. Every setter
 * compares with the stored field, returns if equal, and otherwise stores the value and calls the
 * inherited RaisePropertyChanged with the exact property name, so bound views refresh once per
 * real change. Nothing here computes any figure; callers fill each one in.
 */
using System;

namespace UsbLibrary
{
    public class RunningInformationModel : NotificationObject
    {
        private bool isInternalTemperatureAlarmed;
        public bool IsInternalTemperatureAlarmed 
        {
            get
            {
                return this.isInternalTemperatureAlarmed;
            }
            set
            {
                // Checking equality first keeps repeated assignments of the same flag from raising
                // duplicate notifications.
                if (this.isInternalTemperatureAlarmed == value)
                {
                    return;
                }
                this.isInternalTemperatureAlarmed = value;
                // The name passed must equal the property name exactly, since listeners match on
                // it; a misspelt string stops updates for this property without any error.
                this.RaisePropertyChanged("IsInternalTemperatureAlarmed");
            }
        }

        private bool isInternalHumidityAlarmed;
        /// <summary>
        /// The alarm flags are independent of the values below; nothing here sets a flag when a
        /// maximum or minimum changes.
        /// </summary>
        public bool IsInternalHumidityAlarmed 
        {
            get
            {
                return this.isInternalHumidityAlarmed;
            }
            set
            {
                if (this.isInternalHumidityAlarmed == value)
                {
                    return;
                }
                this.isInternalHumidityAlarmed = value;
                this.RaisePropertyChanged("IsInternalHumidityAlarmed");
            }
        }

        private bool isExternalTemperatureAlarmed;
        public bool IsExternalTemperatureAlarmed 
        {
            get
            {
                return this.isExternalTemperatureAlarmed;
            }
            set
            {
                if (this.isExternalTemperatureAlarmed == value)
                {
                    return;
                }
                this.isExternalTemperatureAlarmed = value;
                this.RaisePropertyChanged("IsExternalTemperatureAlarmed");
            }
        }


        private DateTime startRunningTime;
        public DateTime StartRunningTime
        {
            get
            {
                return this.startRunningTime;
            }
            set
            {
                // DateTime == compares ticks and ignores Kind, so a UTC and a local value with the
                // same ticks count as equal and raise nothing.
                if (this.startRunningTime == value)
                {
                    return;
                }
                // The field is written before the event is raised, so a handler that reads
                // StartRunningTime during the event sees the new value.
                this.startRunningTime = value;
                this.RaisePropertyChanged("StartRunningTime");
            }
        }


        /// <summary>
        /// The constructor does not set this one, so it reads DateTime.MinValue until a caller
        /// assigns it.
        /// </summary>
        private DateTime stopRunningTime;
        public DateTime StopRunningTime
        {
            get
            {
                return this.stopRunningTime;
            }
            set
            {
                if (this.stopRunningTime == value)
                {
                    return;
                }
                this.stopRunningTime = value;
                this.RaisePropertyChanged("StopRunningTime");
            }
        }

        /// <summary>
        /// A plain int with no range check; negative values are stored and announced as given.
        /// </summary>
        private int offset1;
        public int Offset1
        {
            get
            {
                return this.offset1;
            }
            set
            {
                if (this.offset1 == value)
                {
                    return;
                }
                this.offset1 = value;
                // Offset1 and Offset2 change independently; setting one never raises a
                // notification for the other.
                this.RaisePropertyChanged("Offset1");
            }
        }

        private int offset2;
        public int Offset2
        {
            get
            {
                return this.offset2;
            }
            set
            {
                if (this.offset2 == value)
                {
                    return;
                }
                this.offset2 = value;
                this.RaisePropertyChanged("Offset2");
            }
        }

        private decimal maxTemperature1;
        public decimal MaxTemperature1
        {
            get 
            {
                return this.maxTemperature1;
            }
            set 
            {
                // Decimal == compares numeric value, not scale: after 25.0m is stored, assigning
                // 25.00m returns here, so the field keeps 25.0m and its one-digit formatting.
                if (this.maxTemperature1 == value)
                {
                    return;
                }
                this.maxTemperature1 = value;
                this.RaisePropertyChanged("MaxTemperature1");
            }
        }

        private decimal minTemperature1;
        public decimal MinTemperature1
        {
            get 
            {
                return this.minTemperature1;
            }
            set 
            {
                if (this.minTemperature1 == value)
                {
                    return;
                }
                this.minTemperature1 = value;
                this.RaisePropertyChanged("MinTemperature1");
            }
        }

        /// <summary>
        /// The average is stored, not derived, so changing MaxTemperature1 or MinTemperature1
        /// leaves AverageTemperature1 and its notification untouched.
        /// </summary>
        private decimal averageTemperature1;
        public decimal AverageTemperature1
        {
            get 
            {
                return this.averageTemperature1;
            }
            set 
            {
                if (this.averageTemperature1 == value)
                {
                    return;
                }
                this.averageTemperature1 = value;
                this.RaisePropertyChanged("AverageTemperature1");
            }
        }

        /// <summary>
        /// MKT1 is stored as given; no calculation from the maximum, minimum or average happens in
        /// this class.
        /// </summary>
        private decimal mkt1;
        public decimal MKT1
        {
            get 
            {
                return this.mkt1;
            }
            set 
            {
                if (this.mkt1 == value)
                {
                    return;
                }
                this.mkt1 = value;
                this.RaisePropertyChanged("MKT1");
            }
        }

        /// <summary>
        /// The second temperature channel mirrors the first, with the same decimal comparison and
        /// the same one-notification-per-change rule.
        /// </summary>
        private decimal maxTemperature2;
        public decimal MaxTemperature2
        {
            get 
            {
                return this.maxTemperature2;
            }
            set 
            {
                if (this.maxTemperature2 == value)
                {
                    return;
                }
                this.maxTemperature2 = value;
                this.RaisePropertyChanged("MaxTemperature2");
            }
        }

        private decimal minTemperature2;
        public decimal MinTemperature2
        {
            get 
            {
                return this.minTemperature2;
            }
            set 
            {
                if (this.minTemperature2 == value)
                {
                    return;
                }
                this.minTemperature2 = value;
                this.RaisePropertyChanged("MinTemperature2");
            }
        }

        private decimal averageTemperature2;
        public decimal AverageTemperature2
        {
            get 
            {
                return this.averageTemperature2;
            }
            set 
            {
                if (this.averageTemperature2 == value)
                {
                    return;
                }
                this.averageTemperature2 = value;
                this.RaisePropertyChanged("AverageTemperature2");
            }
        }

        private decimal mkt2;
        public decimal MKT2
        {
            get 
            {
                return this.mkt2;
            }
            set 
            {
                if (this.mkt2 == value)
                {
                    return;
                }
                this.mkt2 = value;
                this.RaisePropertyChanged("MKT2");
            }
        }

        /// <summary>
        /// There is no range check on humidity, so any decimal, including a negative one, is stored
        /// and announced unchanged.
        /// </summary>
        private decimal maxHumidity1;
        public decimal MaxHumidity1
        {
            get
            {
                return this.maxHumidity1;
            }
            set
            {
                if (this.maxHumidity1 == value)
                {
                    return;
                }
                this.maxHumidity1 = value;
                this.RaisePropertyChanged("MaxHumidity1");
            }
        }

        private decimal minHumidity1;
        public decimal MinHumidity1
        {
            get
            {
                return this.minHumidity1;
            }
            set
            {
                if (this.minHumidity1 == value)
                {
                    return;
                }
                this.minHumidity1 = value;
                this.RaisePropertyChanged("MinHumidity1");
            }
        }

        private decimal averageHumidity1;
        public decimal AverageHumidity1
        {
            get
            {
                return this.averageHumidity1;
            }
            set
            {
                if (this.averageHumidity1 == value)
                {
                    return;
                }
                this.averageHumidity1 = value;
                this.RaisePropertyChanged("AverageHumidity1");
            }
        }


	    /// <summary>
	    /// The second humidity channel has a maximum, minimum and average like the first, but no
	    /// MKT counterpart.
	    /// </summary>
	    private decimal maxHumidity2;
        public decimal MaxHumidity2
        {
            get
            {
                return this.maxHumidity2;
            }
            set
            {
                if (this.maxHumidity2 == value)
                {
                    return;
                }
                this.maxHumidity2 = value;
                this.RaisePropertyChanged("MaxHumidity2");
            }
        }

        /// <summary>
        /// Each notification carries only the property name, not the old or new value, so a
        /// listener must read MinHumidity2 itself to learn what changed.
        /// </summary>
        private decimal minHumidity2;
        public decimal MinHumidity2 
        {
           get
            {
                return this.minHumidity2;
            }
            set 
            {
                if (this.minHumidity2 == value)
                {
                    return;
                }
                this.minHumidity2 = value;
                this.RaisePropertyChanged("MinHumidity2");
            }
        }

        private decimal averageHumidity2;
        public decimal AverageHumidity2
        {
            get
            {
                return this.averageHumidity2;
            }
            set
            {
                if (this.averageHumidity2 == value)
                {
                    return;
                }
                this.averageHumidity2 = value;
                this.RaisePropertyChanged("AverageHumidity2");
            }
        }

        /// <summary>
        /// An int with no unit conversion or lower bound; a negative value is stored and announced
        /// like any other.
        /// </summary>
        private int remainingDelayTime;
	    public int RemainingDelayTime
        {
            get
            {
                return this.remainingDelayTime;
            }
            set
            {
                if (this.remainingDelayTime == value)
                {
                    return;
                }
                this.remainingDelayTime = value;
                this.RaisePropertyChanged("RemainingDelayTime");
            }
        }

        /// <summary>
        /// This runs before any handler can attach, so no events fire. Every field except the start
        /// time already holds its default, so those assignments return early, and StartRunningTime
        /// is the only value that changes.
        /// </summary>
        public RunningInformationModel()
        {
            this.IsInternalTemperatureAlarmed = false;
            this.IsInternalHumidityAlarmed = false;
            this.IsExternalTemperatureAlarmed = false;
            // DateTime.Now gives local time, so the start time depends on the machine's time zone
            // setting.
            this.StartRunningTime = DateTime.Now;
            this.Offset1 = 0;
            this.Offset2 = 0;
            this.MaxTemperature1 = 0;
            this.MinTemperature1 = 0;
            this.AverageTemperature1 = 0;
            this.MKT1 = 0;
            this.MaxTemperature2 = 0;
            this.MinTemperature2 = 0;
            this.AverageTemperature2 = 0;
            this.MKT2 = 0;
            this.MaxHumidity1 = 0;
            this.MinHumidity1 = 0;
            this.AverageHumidity1 = 0;
            this.MaxHumidity2 = 0;
            this.MinHumidity2 = 0;
            this.AverageHumidity2 = 0;
            this.RemainingDelayTime = 0;

        }
    }
}
