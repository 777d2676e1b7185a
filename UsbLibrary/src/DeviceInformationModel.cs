/*
 * Describes a connected device: type, manufacture time, firmware text, serial, six one-byte
 * calibration values, test-mode and validity flags, and PIN lock state. Every property raises a
 * change notification only when its value changes. The constructor fills placeholder defaults
 * through the setters so bound views show values before real data is loaded.
 */
using System;

namespace UsbLibrary
{
    public class DeviceInformationModel : NotificationObject
    {
        /// <summary>
        /// Several defaults equal the field defaults (the zero calibrations and the false flags),
        /// so those setters return early and raise nothing.
        /// </summary>
        public DeviceInformationModel()
        {
            ManufactureDateTime = DateTime.Now;
            SerialNumber = "T0000000";
            Calibration1 = 0;
            Calibration2 = 0;
            Calibration3 = 0;
            Calibration4 = 0;
            Calibration5 = 0;
            Calibration6 = 0;
            IsValid = false;
            IsTestMode = false;
            // This default also decides how ConfigurationModel.CalculateDaysFormNote estimates
            // days, if a caller copies the type across.
            DeviceType = DeviceType.TH1XD_EMR00;
            FirmwareVersion = "N/A";
            // A fresh PIN_Model is created here. Setting IsLocked to false on it is a no-op,
            // because the field already defaults to false.
            PinState = new PIN_Model();
            PinState.IsLocked = false;
            PinState.PinNumber = "123456";
        }

        private bool isValid;

        public bool IsValid
        {
            get { return isValid; }
            set
            {
                if (isValid == value)
                {
                    return;
                }
                isValid = value;
                RaisePropertyChanged("IsValid");
            }
        }

        private bool isTestMode;

        public bool IsTestMode
        {
            get { return isTestMode; }
            set
            {
                if (isTestMode == value)
                {
                    return;
                }
                isTestMode = value;
                RaisePropertyChanged("IsTestMode");
            }
        }


        private DeviceType deviceType;

        public DeviceType DeviceType
        {
            get { return deviceType; }
            set
            {
                if (deviceType == value)
                {
                    return;
                }
                deviceType = value;
                RaisePropertyChanged("DeviceType");
            }
        }

        private DateTime manufactureDateTime;

        public DateTime ManufactureDateTime
        {
            get { return manufactureDateTime; }
            set
            {
                if (manufactureDateTime == value)
                {
                    return;
                }
                manufactureDateTime = value;
                RaisePropertyChanged("ManufactureDateTime");
            }
        }

        private string firmwareVersion;

        public string FirmwareVersion
        {
            get { return firmwareVersion; }
            set
            {
                if (firmwareVersion == value)
                {
                    return;
                }
                firmwareVersion = value;
                RaisePropertyChanged("FirmwareVersion");
            }
        }

        /// <summary>
        /// Calibration values are stored as bytes, so each one ranges from 0 to 255.
        /// </summary>
        private byte calibration1;

        public byte Calibration1
        {
            get { return calibration1; }
            set
            {
                if (calibration1 == value)
                {
                    return;
                }
                calibration1 = value;
                RaisePropertyChanged("Calibration1");
            }
        }


        private byte calibration2;

        public byte Calibration2
        {
            get { return calibration2; }
            set
            {
                if (calibration2 == value)
                {
                    return;
                }
                calibration2 = value;
                RaisePropertyChanged("Calibration2");
            }
        }


        private byte calibration3;

        public byte Calibration3
        {
            get { return calibration3; }
            set
            {
                if (calibration3 == value)
                {
                    return;
                }
                calibration3 = value;
                RaisePropertyChanged("Calibration3");
            }
        }


        private byte calibration4;

        public byte Calibration4
        {
            get { return calibration4; }
            set
            {
                if (calibration4 == value)
                {
                    return;
                }
                calibration4 = value;
                RaisePropertyChanged("Calibration4");
            }
        }


        private byte calibration5;

        public byte Calibration5
        {
            get { return calibration5; }
            set
            {
                if (calibration5 == value)
                {
                    return;
                }
                calibration5 = value;
                RaisePropertyChanged("Calibration5");
            }
        }


        private byte calibration6;

        public byte Calibration6
        {
            get { return calibration6; }
            set
            {
                if (calibration6 == value)
                {
                    return;
                }
                calibration6 = value;
                RaisePropertyChanged("Calibration6");
            }
        }

        private string serialNumber;

        public string SerialNumber
        {
            get { return serialNumber; }
            set
            {
                if (serialNumber == value)
                {
                    return;
                }
                serialNumber = value;
                RaisePropertyChanged("SerialNumber");
            }
        }

        private PIN_Model pinState;

        /// <summary>
        /// Replacing the whole PIN object notifies as PinState. Changes to IsLocked or PinNumber on
        /// the existing object notify only on that object.
        /// </summary>
        public PIN_Model PinState
        {
            get { return pinState; }
            set
            {
                if (pinState == value)
                {
                    return;
                }
                pinState = value;
                RaisePropertyChanged("PinState");
            }
        }
    }
}
