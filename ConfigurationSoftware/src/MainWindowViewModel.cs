/*
 * Connects the main window's bindings to the logger: each command calls one HIDService method, and
 * the service's reply events fill the bound properties, whose setters raise PropertyChanged only
 * on a change. The shown configuration is pieced together from three replies: device information
 * brings DeviceType, the remark reply brings Remark and the configuration reply brings the rest.
 * Each keeps what the others left in the current Configuration. Command, lock and
 * configuration-write replies all end as one RelyMessage.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using UsbLibrary;

namespace ConfigurationSoftware
{
    /// <summary>
    /// Runs the logger's commands through one UsbLibrary.HIDService and puts each reply on a bound
    /// property. Replies arrive on the HID reader thread and are handed to the UI thread.
    /// </summary>
    public class MainWindowViewModel : NotificationObject
    {
        private readonly HIDService hidService = new HIDService();

        bool isDeviceConnected;
        public bool IsDeviceConnected
        {
            get { return isDeviceConnected; }
            set
            {
                if (isDeviceConnected == value)
                {
                    return;
                }
                isDeviceConnected = value;
                RaisePropertyChanged("IsDeviceConnected");
            }
        }

        DeviceStatusModel deviceStatus = new DeviceStatusModel();
        public DeviceStatusModel DeviceStatus
        {
            get { return deviceStatus; }
            set
            {
                if (deviceStatus == value)
                {
                    return;
                }
                deviceStatus = value;
                RaisePropertyChanged("DeviceStatus");
            }
        }

        /// <summary>
        /// Besides being shown, this object is what SetDeviceInformationCommand sends and where
        /// Lock and Unlock read the PIN, and its DeviceType is copied into Configuration.
        /// </summary>
        DeviceInformationModel deviceInformation = new DeviceInformationModel();
        public DeviceInformationModel DeviceInformation
        {
            get { return deviceInformation; }
            set
            {
                if (deviceInformation == value)
                {
                    return;
                }
                deviceInformation = value;
                RaisePropertyChanged("DeviceInformation");
            }
        }

        /// <summary>
        /// Holds the fields of the last configuration reply plus Remark and DeviceType from other
        /// replies; SetConfiguration checks and sends this object.
        /// </summary>
        ConfigurationModel configuration = new ConfigurationModel();
        public ConfigurationModel Configuration
        {
            get { return configuration; }
            set
            {
                if (configuration == value)
                {
                    return;
                }
                configuration = value;
                RaisePropertyChanged("Configuration");
            }
        }

        RunningInformationModel runningInformation = new RunningInformationModel();
        public RunningInformationModel RunningInformation
        {
            get { return runningInformation; }
            set
            {
                if (runningInformation == value)
                {
                    return;
                }
                runningInformation = value;
                RaisePropertyChanged("RunningInformation");
            }
        }

        /// <summary>
        /// A List raises no change notices of its own, so the view updates only when a data reply
        /// assigns a different list.
        /// </summary>
        List<DataModel> data = new List<DataModel>();
        public List<DataModel> Data
        {
            get { return data; }
            set
            {
                if (data == value)
                {
                    return;
                }
                data = value;
                RaisePropertyChanged("Data");
            }
        }

        /// <summary>
        /// Index of the first reading a GetData request asks for; it is read each time the command
        /// runs.
        /// </summary>
        public int DataOffset { get; set; }

        public int DataCount { get; set; }

        /// <summary>
        /// The latest success or failure text: ShowReply sets it for device replies,
        /// SetConfiguration for a failed limit check.
        /// </summary>
        HIDRelyMessage relyMessage;
        public HIDRelyMessage RelyMessage
        {
            get { return relyMessage; }
            set
            {
                if (relyMessage == value)
                {
                    return;
                }
                relyMessage = value;
                RaisePropertyChanged("RelyMessage");
            }
        }

        public DelegateCommand FlushCommand { get; set; }
        public DelegateCommand GetDeviceStatusCommand { get; set; }
        public DelegateCommand GetDeviceInformationCommand { get; set; }
        public DelegateCommand SetDeviceInformationCommand { get; set; }
        public DelegateCommand GetConfigurationCommand { get; set; }
        public DelegateCommand SetConfigurationCommand { get; set; }
        public DelegateCommand GetRemarkCommand { get; set; }
        public DelegateCommand GetRunningInformationCommand { get; set; }
        public DelegateCommand GetDataCommand { get; set; }
        public DelegateCommand ClearDataCommand { get; set; }
        public DelegateCommand StopRecordingCommand { get; set; }
        public DelegateCommand LockCommand { get; set; }
        public DelegateCommand UnlockCommand { get; set; }

        public MainWindowViewModel()
        {
            DataCount = 13;
            FlushCommand = Command(hidService.FlushDevice);
            GetDeviceStatusCommand = Command(hidService.GetDeviceStatus);
            GetDeviceInformationCommand = Command(hidService.GetDeviceInformation);
            // These lambdas read DeviceInformation, DataOffset and DataCount when the command
            // runs, not when it is built, so they send what the view holds then.
            SetDeviceInformationCommand = Command(() => hidService.SetDeviceInformation(DeviceInformation));
            GetConfigurationCommand = Command(hidService.GetConfiguration);
            SetConfigurationCommand = Command(SetConfiguration);
            GetRemarkCommand = Command(hidService.GetRemark);
            GetRunningInformationCommand = Command(hidService.GetRunningInformation);
            GetDataCommand = Command(() => hidService.GetData(DataOffset, DataCount));
            ClearDataCommand = Command(hidService.ClearData);
            StopRecordingCommand = Command(hidService.StopRecording);
            // After a device-information reply replaces DeviceInformation, Lock and Unlock take
            // the PIN from the new object.
            LockCommand = Command(() => hidService.Lock(DeviceInformation.PinState.PinNumber));
            UnlockCommand = Command(() => hidService.Unlock(DeviceInformation.PinState.PinNumber));

            hidService.OnDeviceDetectedStatusArrived += (sender, args) => OnUiThread(() => IsDeviceConnected = args);
            hidService.OnDeviceStatusArrived += (sender, args) => OnUiThread(() => DeviceStatus = args);
            hidService.OnDeviceInformationArrived += (sender, args) => OnUiThread(() =>
            {
                DeviceInformation = args;
                Configuration.DeviceType = args.DeviceType;
            });
            hidService.OnConfigurationArrived += (sender, args) => OnUiThread(() =>
            {
                // The remark and the device type come with other replies.
                args.Remark = Configuration.Remark;
                args.DeviceType = Configuration.DeviceType;
                Configuration = args;
            });
            // Changes Remark on the Configuration held at that moment; TrimEnd drops trailing
            // white space, so a padded remark shows as the bare text.
            hidService.OnDeviceRemarkArrived += (sender, args) => OnUiThread(() => Configuration.Remark = args.TrimEnd());
            hidService.OnRunningInformationArrived += (sender, args) => OnUiThread(() => RunningInformation = args);
            hidService.OnDeviceDataArrived += (sender, args) => OnUiThread(() => Data = args);
            // These three replies carry only success or failure, and all go to ShowReply, which
            // does its own hand-off to the UI thread.
            hidService.OnReplyOnCommandArrived += (sender, args) => ShowReply(args);
            hidService.OnLockArrived += (sender, args) => ShowReply(args);
            hidService.OnSetConfigurationSuccessArrived += (sender, args) => ShowReply(args);
        }

        /// <summary>
        /// When checkConfiguration fails nothing is sent and only the LIMITS_ERROR text is shown;
        /// otherwise ConfiguratedTime is stamped with local time just before sending.
        /// </summary>
        private void SetConfiguration()
        {
            if (!Configuration.checkConfiguration())
            {
                RelyMessage = new HIDRelyMessage(false, (string)Application.Current.FindResource("LIMITS_ERROR"));
                return;
            }
            Configuration.ConfiguratedTime = DateTime.Now;
            hidService.SetConfiguration(Configuration);
        }

        private void ShowReply(bool isSuccess)
        {
            // The resource lookup sits inside the queued action, so it runs on the UI thread;
            // FindResource throws if SUCCESS or FAILURE is missing.
            OnUiThread(() => RelyMessage = new HIDRelyMessage(isSuccess,
                (string)Application.Current.FindResource(isSuccess ? "SUCCESS" : "FAILURE")));
        }

        private static void OnUiThread(Action action)
        {
            // BeginInvoke queues the action and returns at once, so the reader thread never waits
            // on the UI; same-priority actions run in the order queued.
            Application.Current.Dispatcher.BeginInvoke(action);
        }

        private static DelegateCommand Command(Action action)
        {
            // The command's parameter is ignored; each command runs its action with no argument.
            DelegateCommand command = new DelegateCommand();
            command.ExecuteAction = new Action<object>(parameter => action());
            return command;
        }
    }
}
