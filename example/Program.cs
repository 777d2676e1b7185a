// Runs each UsbLibrary.HIDService command once against the logger stand-in (stubs/) and prints
// what each event carries.
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using HidSharp;
using Stubs;
using UsbLibrary;

namespace Example
{
    internal static class Program
    {
        /// <summary>
        /// Set by every event handler through Print and waited on by Run, so each command's output
        /// finishes before the next command starts; auto-reset means one Set releases one wait.
        /// </summary>
        private static readonly AutoResetEvent Answered = new AutoResetEvent(false);

        private static void Main()
        {
            var logger = new LoggerDevice();
            // The logger keeps each value as tenths in a short, so 21.5 is stored as 215 and -3.5
            // as -35.
            logger.AddReading(21.5m, 48.0m);
            logger.AddReading(22.0m, 50.5m);
            logger.AddReading(-3.5m, 61.0m);
            // Replacing HIDDevice.Devices makes FindDevice search this list, which holds only the
            // logger built above.
            var devices = new FilteredDeviceList();
            devices.Add(logger);
            HIDDevice.Devices = devices;

            var service = new HIDService();
            service.OnDeviceDetectedStatusArrived += (sender, found) => Print("logger connected", found);
            service.OnDeviceStatusArrived += (sender, model) => Print("status", model);
            service.OnDeviceInformationArrived += (sender, model) => Print("device information", model);
            service.OnConfigurationArrived += (sender, model) => Print("configuration", model);
            service.OnDeviceRemarkArrived += (sender, remark) => Print("remark", remark);
            service.OnRunningInformationArrived += (sender, model) => Print("running information", model);
            service.OnDeviceDataArrived += (sender, list) => Print("data", list);
            service.OnReplyOnCommandArrived += (sender, success) => Print("reply", success);
            service.OnLockArrived += (sender, success) => Print("lock reply", success);
            service.OnSetConfigurationSuccessArrived += (sender, success) => Print("configuration set", success);

            var information = new DeviceInformationModel { SerialNumber = "T0000042" };
            var configuration = new ConfigurationModel
            {
                Remark = "Cold chain, truck 7",
                AlarmEnbled = true,
                SoundAlarmEnbled = true,
                HighLimitTemperature1 = 8.0m,
                LowLimitTemperature1 = -2.5m,
                HighLimitHumidity1 = 70.0m,
                LowLimitHumidity1 = 20.0m,
                TimeZone = -5.5,
                IsTimedStart = true,
                TimedStartTime = DateTime.Now.AddHours(1),
                TimingStartTimeDifference = 3600
            };
            configuration.DelayStartTime.Hours = 2;

            Run("FlushDevice", service.FlushDevice);
            Run("GetDeviceStatus", service.GetDeviceStatus);
            Run("GetDeviceInformation", service.GetDeviceInformation);
            Run("SetDeviceInformation", () => service.SetDeviceInformation(information));
            Run("SetConfiguration", () => service.SetConfiguration(configuration));
            Run("GetConfiguration", service.GetConfiguration);
            Run("GetRemark", service.GetRemark);
            Run("GetRunningInformation", service.GetRunningInformation);
            Run("GetData", () => service.GetData(0, 13));
            Run("Lock", () => service.Lock("4711"));
            Run("Unlock with a wrong PIN", () => service.Unlock("1234"));
            Run("Unlock", () => service.Unlock("4711"));
            Run("StopRecording", service.StopRecording);
            Run("ClearData", service.ClearData);
            // After Unplug the stream fails and the logger cannot be opened again, so the last
            // GetDeviceStatus shows what the service raises with no device.
            Run("Unplug the logger", logger.Unplug);
            Run("GetDeviceStatus", service.GetDeviceStatus);
        }

        private static void Run(string command, Action call)
        {
            Console.WriteLine("> " + command);
            call();
            // A command that raises no event within 3000 ms prints the note instead of stalling.
            // If one command raises two events, the extra Set stays in the event and lets the next
            // Run's wait return at once.
            if (!Answered.WaitOne(3000))
            {
                Console.WriteLine("  (no answer)");
            }
        }

        private static void Print(string what, object value)
        {
            Console.WriteLine("  " + what + ": " + Describe(value));
            // Set only after the line is written, so Run starts the next command after this
            // output.
            Answered.Set();
        }

        private static string Describe(object value)
        {
            // Models derived from NotificationObject print as their public properties, each
            // described by this same method, so nested models and lists expand too.
            if (value is NotificationObject)
            {
                return "{ " + string.Join(", ", value.GetType().GetProperties()
                    .Select(p => p.Name + " = " + Describe(p.GetValue(value)))) + " }";
            }
            if (value is IList)
            {
                // Lists print item by item through Describe, so a data reply becomes a bracketed
                // list of its readings.
                return "[ " + string.Join(", ", ((IList)value).Cast<object>().Select(Describe)) + " ]";
            }
            // Convert.ToString gives empty text for null, so a missing value prints as nothing
            // after the colon.
            return Convert.ToString(value);
        }
    }
}
