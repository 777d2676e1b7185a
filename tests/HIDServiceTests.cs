/*
 * Drives each HIDService request through the real USB classes against a LoggerDevice placed in
 * HIDDevice's static device list, and checks the decoded events. The service answers every request
 * by raising an event, so each test subscribes, calls and blocks until the first value arrives.
 * Most tests first make the service find the logger through FlushDevice, then check what a command
 * changed by reading status or information back.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using HidSharp;
using Stubs;
using UsbLibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each job of HIDService, through the real UsbHidPort, SpecifiedDevice and HIDDevice, against
    /// the logger stand-in.
    /// </summary>
    public class HIDServiceTests
    {
        private readonly LoggerDevice logger = new LoggerDevice();
        private readonly HIDService service;

        /// <summary>
        /// xUnit builds a new instance per test, so each test starts with a fresh logger without
        /// readings, a list holding only it, and a new service.
        /// </summary>
        public HIDServiceTests()
        {
            var devices = new FilteredDeviceList();
            devices.Add(logger);
            HIDDevice.Devices = devices;
            service = new HIDService();
        }

        /// <summary>Runs call and returns what the first event raised through subscribe carries.</summary>
        private static T Wait<T>(Action<Action<T>> subscribe, Action call)
        {
            // Subscribing comes before the call so an event raised synchronously inside call is
            // still caught; TryTake waits up to 5000 ms and only the first value is returned.
            var arrived = new BlockingCollection<T>();
            subscribe(arrived.Add);
            call();
            T value;
            Assert.True(arrived.TryTake(out value, 5000), "no event arrived");
            return value;
        }

        private bool Detected(Action call)
        {
            return Wait<bool>(h => service.OnDeviceDetectedStatusArrived += (s, a) => h(a), call);
        }

        private bool Reply(Action call)
        {
            return Wait<bool>(h => service.OnReplyOnCommandArrived += (s, a) => h(a), call);
        }

        private bool LockReply(Action call)
        {
            return Wait<bool>(h => service.OnLockArrived += (s, a) => h(a), call);
        }

        private DeviceStatusModel Status()
        {
            return Wait<DeviceStatusModel>(h => service.OnDeviceStatusArrived += (s, a) => h(a), service.GetDeviceStatus);
        }

        private DeviceInformationModel Information()
        {
            return Wait<DeviceInformationModel>(h => service.OnDeviceInformationArrived += (s, a) => h(a), service.GetDeviceInformation);
        }

        private void Connected()
        {
            Assert.True(Detected(service.FlushDevice));
        }

        [Fact]
        public void DeviceChangeMessagesFindTheLoggerAndMissItOnceItIsNoLongerListed()
        {
            // The first device-change message finds the logger; after the list is emptied, the
            // second reports it missing, so detection follows the current contents of
            // HIDDevice.Devices.
            Assert.True(Detected(() => HIDService.HIDEventHandle(new IntPtr(0x0007))));

            HIDDevice.Devices = new FilteredDeviceList();
            Assert.False(Detected(() => HIDService.HIDEventHandle(new IntPtr(0x8004))));
        }

        [Fact]
        public void GetDeviceStatus()
        {
            logger.AddReading(20.0m, 40.0m);
            Connected();
            DeviceStatusModel status = Status();
            Assert.True(status.IsValid);
            Assert.Equal(DeviceStatus.RECORDING, status.DeviceStatus);
            // One reading gives a MaxOffset of 1; ClearDataEmptiesTheReadings expects 0 once none
            // are left.
            Assert.Equal(1, status.MaxOffset);
        }

        [Fact]
        public void GetDeviceInformation()
        {
            Connected();
            DeviceInformationModel information = Information();
            Assert.Equal("T0000001", information.SerialNumber);
            Assert.Equal("V1.0", information.FirmwareVersion);
            Assert.Equal(DeviceType.TH1XD_EMR00, information.DeviceType);
            Assert.False(information.PinState.IsLocked);
        }

        [Fact]
        public void SetDeviceInformationIsStoredAndAdvancesTheModelsSerialNumber()
        {
            var information = new DeviceInformationModel
            {
                SerialNumber = "T0000099",
                DeviceType = DeviceType.TP1XD_EMR00,
                Calibration3 = 7
            };
            Connected();
            Assert.True(Reply(() => service.SetDeviceInformation(information)));
            // After a successful write the model's serial number is advanced by one, T0000099 to
            // T0000100, while the logger keeps the number that was sent.
            Assert.Equal("T0000100", information.SerialNumber);

            DeviceInformationModel stored = Information();
            Assert.Equal("T0000099", stored.SerialNumber);
            Assert.Equal(DeviceType.TP1XD_EMR00, stored.DeviceType);
            Assert.Equal(7, stored.Calibration3);
        }

        [Fact]
        public void SetConfigurationThenGetConfiguration()
        {
            var configuration = new ConfigurationModel
            {
                Remark = "Vaccines",
                AlarmEnbled = true,
                SoundAlarmEnbled = true,
                HighLimitTemperature1 = 8.5m,
                LowLimitTemperature1 = -12.5m,
                HighLimitHumidity1 = 80m,
                LowLimitHumidity1 = 10m,
                IntervalOfAlarm = 300,
                TimeZone = -5.5,
                Minutes = 5
            };
            // A delay of 1 day, 2 hours and 5 minutes; with it set, the logger is expected to
            // report DELAY_START rather than RECORDING.
            configuration.DelayStartTime.Days = 1;
            configuration.DelayStartTime.Hours = 2;
            configuration.DelayStartTime.Minutes = 5;
            Connected();
            Assert.True(Reply(() => service.SetConfiguration(configuration)));

            ConfigurationModel stored = Wait<ConfigurationModel>(h => service.OnConfigurationArrived += (s, a) => h(a), service.GetConfiguration);
            Assert.True(stored.AlarmEnbled);
            Assert.True(stored.SoundAlarmEnbled);
            Assert.Equal(8.5m, stored.HighLimitTemperature1);
            Assert.Equal(-12.5m, stored.LowLimitTemperature1);
            Assert.Equal(300, stored.IntervalOfAlarm);
            Assert.Equal(-5.5, stored.TimeZone);
            // 5 minutes read back as a Note of 5 × 60 = 300.
            Assert.Equal(300, stored.Note);
            Assert.Equal(1, stored.DelayStartTime.Days);
            Assert.Equal(2, stored.DelayStartTime.Hours);
            Assert.Equal(5, stored.DelayStartTime.Minutes);
            Assert.Equal(DeviceStatus.DELAY_START, Status().DeviceStatus);
        }

        [Fact]
        public void TimedStartEndsWithSetConfigurationSuccess()
        {
            var configuration = new ConfigurationModel
            {
                IsTimedStart = true,
                TimedStartTime = DateTime.Now.AddHours(1),
                TimingStartTimeDifference = 3600
            };
            Connected();
            // For a timed start the outcome arrives through OnSetConfigurationSuccessArrived, not
            // through the command reply the other setters use; the difference of 3600 matches the
            // start one hour ahead.
            Assert.True(Wait<bool>(h => service.OnSetConfigurationSuccessArrived += (s, a) => h(a),
                () => service.SetConfiguration(configuration)));
            Assert.Equal(DeviceStatus.TIMED_START, Status().DeviceStatus);
        }

        [Fact]
        public void GetRemark()
        {
            Connected();
            Assert.True(Reply(() => service.SetConfiguration(new ConfigurationModel { Remark = "Vaccines" })));
            string remark = Wait<string>(h => service.OnDeviceRemarkArrived += (s, a) => h(a), service.GetRemark);
            // The remark comes back padded with spaces to 50 characters.
            Assert.Equal("Vaccines".PadRight(50), remark);
        }

        [Fact]
        public void GetRunningInformationIsComputedFromTheReadings()
        {
            logger.AddReading(21.5m, 48.0m);
            logger.AddReading(22.0m, 50.5m);
            logger.AddReading(-3.5m, 61.0m);
            Connected();
            RunningInformationModel running = Wait<RunningInformationModel>(
                h => service.OnRunningInformationArrived += (s, a) => h(a), service.GetRunningInformation);
            Assert.Equal(3, running.Offset1);
            Assert.Equal(22.0m, running.MaxTemperature1);
            Assert.Equal(-3.5m, running.MinTemperature1);
            // The average is (21.5 + 22.0 − 3.5) / 3 = 13.33, expected as 13.3; Offset1 counts the
            // three readings.
            Assert.Equal(13.3m, running.AverageTemperature1);
            Assert.Equal(61.0m, running.MaxHumidity1);
            Assert.Equal(48.0m, running.MinHumidity1);
            Assert.False(running.IsInternalTemperatureAlarmed);
        }

        [Fact]
        public void GetDataReturnsTheReadingsFromTheOffset()
        {
            for (int i = 0; i < 16; i++)
            {
                // Reading i holds i and −i − 0.5, so reading 14 holds 14 and −14.5.
                logger.AddReading(i, -i - 0.5m);
            }
            Connected();
            List<DataModel> data = Wait<List<DataModel>>(h => service.OnDeviceDataArrived += (s, a) => h(a),
                () => service.GetData(2, 20));
            // From offset 2 with a count of 20, 13 readings are expected, each tagged with the
            // requested offset, the last of them being reading 14.
            Assert.Equal(13, data.Count);
            Assert.All(data, d => Assert.Equal(2, d.Offset));
            Assert.Equal(14m, data[12].Data1);
            Assert.Equal(-14.5m, data[12].Data2);
        }

        [Fact]
        public void ClearDataEmptiesTheReadings()
        {
            logger.AddReading(20.0m, 40.0m);
            Connected();
            Assert.True(Reply(service.ClearData));
            Assert.Equal(0, Status().MaxOffset);
        }

        [Fact]
        public void StopRecording()
        {
            Connected();
            Assert.True(Reply(service.StopRecording));
            Assert.Equal(DeviceStatus.STOP, Status().DeviceStatus);
        }

        [Fact]
        public void LockThenUnlockWithThePinAndNotWithAnother()
        {
            Connected();
            Assert.True(LockReply(() => service.Lock("4711")));
            Assert.True(Information().PinState.IsLocked);

            // A wrong PIN answers false and leaves the logger locked; only the PIN it was locked
            // with opens it.
            Assert.False(LockReply(() => service.Unlock("0815")));
            Assert.True(Information().PinState.IsLocked);

            Assert.True(LockReply(() => service.Unlock("4711")));
            Assert.False(Information().PinState.IsLocked);
        }

        [Fact]
        public void UnpluggedLoggerIsReportedAndCommandsAnswerFalse()
        {
            Connected();
            // Unplugging raises a detection event with false, and a command sent afterwards still
            // gets a reply, carrying false.
            Assert.False(Detected(logger.Unplug));
            Assert.False(Reply(service.GetDeviceStatus));
        }

        [Fact]
        public void AShortPayloadFillsTheStartOfAnOutputReport()
        {
            // No HIDService is involved: the device is looked up by the two ids and a three-byte
            // payload goes through an output report, whose nine-byte buffer is expected to hold
            // the payload first and zeros after.
            using (SpecifiedDevice device = SpecifiedDevice.FindSpecifiedDevice(0x1FC9, 0x0090))
            {
                var report = new SpecifiedOutputReport(device);
                Assert.True(report.SendData(new byte[] { 0x00, 0xAA, 0x01 }));
                Assert.Equal(new byte[] { 0x00, 0xAA, 0x01, 0, 0, 0, 0, 0, 0 }, report.Buffer);
            }
        }

        [Fact]
        public void ReplyWithABadCheckByteAnswersFalse()
        {
            // A reply shaped as a status answer but with byte 39 set, which the test name calls a
            // bad check byte; the handler fails the test if any status is decoded, and the reply
            // event must carry false.
            var reply = new byte[64];
            reply[0] = HIDService.STOP_TAG;
            reply[1] = HIDService.GET_DEVICE_STATUS_TAG;
            reply[39] = 0x01;
            service.OnDeviceStatusArrived += (s, a) => Assert.Fail("a status was decoded");
            Assert.False(Reply(() => service.ParseDataPackage(reply)));
        }
    }
}
