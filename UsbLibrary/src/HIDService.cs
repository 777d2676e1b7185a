/*
 * Talks to one USB HID data logger, chosen by vendor and product ID, through a command and reply
 * protocol of 64-byte packets. Each public Get or Set method fills the shared static
 * SendDataBuffer with a start tag, a command tag, a payload, an XOR checksum and a stop tag.
 * SendDataPackage then splits that buffer into output reports. Input reports arrive in
 * usb_OnDataRecieved, which collects eight bytes from each until 64 are buffered and hands the
 * packet to ParseDataPackage. ParseDataPackage checks the checksum and status byte, decodes the
 * payload into a model and raises the matching event. SetConfiguration starts a chain in which
 * each successful reply sends the next step: the remark, then, for a timed start, a second
 * configuration packet.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

#endregion

namespace UsbLibrary
{
    /// <summary>
    /// Results come back only through the events below, never as return values, so callers attach
    /// handlers before calling a Get or Set method.
    /// </summary>
    public class HIDService : IHIDService
    {
        /// <summary>
        /// Each decode event fires only when its handler is attached and the reply's checksum and
        /// status byte are valid. When the handler is attached but validation fails,
        /// OnReplyOnCommandArrived is raised with false instead. When the handler is not attached,
        /// the reply is dropped.
        /// </summary>
        public event ConfigurationArrivedEventHandler OnConfigurationArrived;
        public event DeviceInformationArrivedEventHandler OnDeviceInformationArrived;

        /// <summary>
        ///     外部接口 receive data package from hid
        /// </summary>
        public event DeviceDataArrivedEventHandler OnDeviceDataArrived;

        public event DeviceStatusArrivedEventHandler OnDeviceStatusArrived;
        public event DeviceRemarkArrivedEventHandler OnDeviceRemarkArrived;

        public event RunningInformationArrivedEventHandler OnRunningInformationArrived;

        /// <summary>
        ///     为了让外部不知晓具体指令，提供给外部接口 ReplyOnCmdArrivedEventHandler
        ///     常用于非Get指令的回复.
        ///     and for testing,set command'replay.
        /// </summary>
        public event ReplyOnCommandArrivedEventHandler OnReplyOnCommandArrived;

        /// <summary>
        /// Raised with true when the specified device arrives and false when it is removed. The
        /// same value is kept in _isSpecifiedDeviceExist, which gates every send.
        /// </summary>
        public event DeviceDetectedStatusEventHandler OnDeviceDetectedStatusArrived;

        /// <summary>
        /// Raised for both LOCK_TAG and UNLOCK_TAG replies with the checksum-and-status result, so
        /// the argument alone does not say which command it answers.
        /// </summary>
        public event LockArrivedEventHandler OnLockArrived;
        /// <summary>
        /// Raised with true only at the end of the SetConfiguration chain, after a valid
        /// SET_CONFIGURATION2_TAG reply.
        /// </summary>
        public event SetConfigurationSuccessEventHandler OnSetConfigurationSuccessArrived;


        /// <summary>
        ///     为了设置remark.
        /// </summary>
        private ConfigurationModel _configurationToSet;

        /// <summary>
        /// The port, buffers and presence flag are static, so every HIDService instance shares
        /// them. Constructing another instance replaces the port, and the static HIDEventHandle
        /// forwards to whichever port was built last.
        /// </summary>
        private static UsbHidPort _usbHidPort;
        /// <summary>
        /// Outgoing packet reused by every command and never cleared as a whole. Bytes a command
        /// does not write keep the values earlier commands left and are sent as they are.
        /// </summary>
        private static readonly byte[] SendDataBuffer = new byte[64];
        /// <summary>
        /// Holds incoming report payloads. It grows by eight bytes per report and is reset to empty
        /// after each 64-byte packet is parsed.
        /// </summary>
        private static byte[] RecieveDataBuffer = new byte[0];
        private static bool _isSpecifiedDeviceExist = false;
        /// <summary>
        /// Requests begin with START_TAG at byte 0 and end with STOP_TAG right after the checksum.
        /// ParseDataPackage accepts a reply only when its byte 0 is STOP_TAG.
        /// </summary>
        public const byte START_TAG = 0xAA;
        public const byte STOP_TAG = 0x55;
        public const byte RESERVED_TAG = 0xff;

        /// <summary>
        /// Command codes are written to byte 1 of each request and read back from byte 1 of the
        /// reply to choose the decode branch.
        /// </summary>
        public const byte GET_DEVICE_STATUS_TAG = 0x00;
        public const byte GET_DEVICE_INFORMATION_TAG = 0x01;
        public const byte GET_CONFIGURATION_TAG = 0x02;
        public const byte GET_REMARK_TAG = 0x03;
        public const byte GET_RUNNING_INFORMATION_TAG = 0x04;

        public const byte SET_CONFIGURATION_TAG = 0x05;
        public const byte SET_REMARK_TAG = 0x06;
        public const byte SET_DEVICE_INFORMATION_TAG = 0x07;
        public const byte GET_DATA_TAG = 0x08;
        public const byte CLEAR_DATA_TAG = 0x09;
        public const byte MODIFY_DATA_TAG = 0x0a;
        public const byte STOP_RECORDING_TAG = 0x0b;
        public const byte UNLOCK_TAG = 0x0c;
        public const byte LOCK_TAG = 0x0d;
        public const byte SET_CONFIGURATION2_TAG = 0x0e;

        /// <summary>
        /// Boolean encoding on the wire. ByteToBool treats only 1 as true, so any other value, such
        /// as 2, reads as false.
        /// </summary>
        public const byte POSSITIVE = 1;
        public const byte NEGATIVE = 0;

        /// <summary>
        /// Written as byte 2 of a GetData request. ParseDataPackage also compares byte 49 of a
        /// configuration reply with it to choose the record mode.
        /// </summary>
        public const byte PRESERVED_DATA = 0x00;


        /// <summary>
        /// </summary>
        public HIDService()
        {
            // These vendor and product IDs select which device the port treats as the specified
            // device.
            _usbHidPort = new UsbHidPort
                          {
                              ProductId = 0x0090,
                              VendorId = 0x1FC9
                          }; //HID Device

            //event
            _usbHidPort.OnSpecifiedDeviceRemoved += usb_OnSpecifiedDeviceRemoved;
            // The generic arrival and removal handlers only call CheckDevicePresent.
            // _isSpecifiedDeviceExist changes only in the two specified-device handlers.
            _usbHidPort.OnDeviceArrived += usb_OnDeviceArrived;
            _usbHidPort.OnDeviceRemoved += usb_OnDeviceRemoved;
            // Every input report goes through usb_OnDataRecieved, which assembles the 64-byte
            // reply.
            _usbHidPort.OnDataRecieved += usb_OnDataRecieved;
            _usbHidPort.OnSpecifiedDeviceArrived += usb_OnSpecifiedDeviceArrived;
        }

        private void usb_OnSpecifiedDeviceArrived(object sender, EventArgs e)
        {
            _isSpecifiedDeviceExist = true;
            if (OnDeviceDetectedStatusArrived != null)
            {
                OnDeviceDetectedStatusArrived(this, _isSpecifiedDeviceExist);
            }
        }

        /// <summary>
        /// Reassembles a reply from input reports. Byte 0 of each report is skipped as the report
        /// ID, and the next eight bytes are appended to RecieveDataBuffer. A report shorter than
        /// nine bytes leaves the rest of payload as zeros. Packet boundaries are found only by
        /// counting bytes: the buffer goes 8, 16 and so on up to 64.
        /// </summary>
        private void usb_OnDataRecieved(object sender, DataRecievedEventArgs e)
        {
            var payload = new Byte[8];
            for (var i = 1; i < e.data.Length; i++)
                payload[i - 1] = e.data[i];

            var received = new List<byte>();
            received.AddRange(RecieveDataBuffer);
            received.AddRange(payload);
            // Rebuilding the array from the list keeps RecieveDataBuffer exactly as long as the
            // bytes received so far, which the length check below relies on.
            RecieveDataBuffer = new byte[received.Count];
            received.CopyTo(RecieveDataBuffer);

            // Exactly 64 bytes make a full reply, which is the eighth report. After parsing, the
            // buffer is emptied so the next report starts a new packet.
            if (RecieveDataBuffer.Length == 64)
            {
                ParseDataPackage(RecieveDataBuffer);
                RecieveDataBuffer = new byte[0];
            }
        }

        private void usb_OnDeviceRemoved(object sender, EventArgs e)
        {
            //是否是指定的setPoint设备已经移除了找出.
            _usbHidPort.CheckDevicePresent();
        }

        private void usb_OnDeviceArrived(object sender, EventArgs e)
        {
            _usbHidPort.CheckDevicePresent();
        }


        private void usb_OnSpecifiedDeviceRemoved(object sender, EventArgs e)
        {
            _isSpecifiedDeviceExist = false;
            if (OnDeviceDetectedStatusArrived != null)
            {
                OnDeviceDetectedStatusArrived(this, _isSpecifiedDeviceExist);
            }
        }

        /// <summary>
        /// Passes a window message's wParam to the port's MyParseMessages. Being static, it can be
        /// called without an instance, and it does nothing until a HIDService has created the port.
        /// </summary>
        public static void HIDEventHandle(IntPtr wParam)
        {
            if (_usbHidPort != null)
            {
                _usbHidPort.MyParseMessages(wParam);
            }
        }


        //主要是预留的字段为0x00.关系到us device 的 sendbuffer[0] 字段预留给 report ID.
        private static void SendDataPackage()
        {
            // Sends nothing unless a port exists and the specified device is present. The 64-byte
            // SendDataBuffer is split into output reports. Byte 0 of each report is the report ID
            // 0x00, and the remaining OutputReportLength - 1 bytes carry the next slice. With
            // OutputReportLength 9, temp goes 0, 8, 16 and so on to 56, so eight reports carry
            // bytes 0-7, 8-15 and so on. With 65, a single report carries all 64 bytes.
            if (_usbHidPort != null && _isSpecifiedDeviceExist)
            {
                // Any exception while sending is caught and ignored. A failed send therefore
                // raises no event, and the caller sees only that no reply arrives.
                try
                {
                    var temp = 0;
                    while (temp < 64)
                    {
                        // A new report is allocated each round, so the unused tail of a short last
                        // slice is zero.
                        var sendBuffer = new byte[_usbHidPort.SpecifiedDevice.OutputReportLength];
                        sendBuffer[0] = 0x00;
                        // The bound 64 - temp + 1 stops copying at the end of SendDataBuffer. For
                        // example, with temp 56 and report length 10, bytes 56-63 go into indexes
                        // 1-8 and index 9 stays 0.
                        for (var i = 1; i < 64 - temp + 1 && i < _usbHidPort.SpecifiedDevice.OutputReportLength; i++)
                        {
                            sendBuffer[i] = SendDataBuffer[i + temp - 1];
                        }

                        if (_usbHidPort.SpecifiedDevice != null)
                        {
                            _usbHidPort.SpecifiedDevice.SendData(sendBuffer);
                        }
                        temp = temp + _usbHidPort.SpecifiedDevice.OutputReportLength - 1;
                    }
                }
                catch (Exception)
                {
                    //ignored
                }
            }
        }

        /// <summary>
        ///     HID数据接受包解析;
        /// </summary>
        /// <param name="ReceiveData"></param>
        public void ParseDataPackage(Byte[] ReceiveData)
        {
            // Replies are 64-byte packets. Byte 0 must be STOP_TAG, byte 1 echoes the command tag
            // and byte 2 is a status that must be 0x00. The checksum sits at an offset that
            // depends on the command and is the XOR of all bytes before it. Packets with another
            // first byte are dropped without any event.
            if (ReceiveData[0] != STOP_TAG)
            {
                return;
            }
            Boolean checkSumIsValid;
            // A tag with no case here, such as MODIFY_DATA_TAG, is ignored without any event.
            switch (ReceiveData[1])
            {
                case GET_DEVICE_STATUS_TAG:
                    //cacalute the check sum; == check is valid? get is success?
                    checkSumIsValid = ReceiveData[39] == Check_code_caculate(ReceiveData, 39) && ReceiveData[2] == 0x00;
                    if (OnDeviceStatusArrived != null)
                    {
                        if (checkSumIsValid)
                        {
                            //checksum 'check is right'. then get data;
                            var deviceStatusModel = new DeviceStatusModel();
                            // Status payload: validity at byte 3, status code at 4, alarm flag at
                            // 5 (any non-zero value means alarming), battery at 6 and clock at
                            // 7-12. A 20-byte ASCII alias at 13-32 is kept with any padding, and a
                            // 32-bit MaxOffset sits at 33-36. The checksum is at 39.
                            deviceStatusModel.IsValid = ByteToBool(ReceiveData, 3);
                            deviceStatusModel.DeviceStatus = (DeviceStatus) ReceiveData[4];
                            deviceStatusModel.IsAlarming = (ReceiveData[5] == NEGATIVE ? false : true);
                            deviceStatusModel.Battery = ReceiveData[6];
                            deviceStatusModel.DeviceDateTimeNow = GetDateTimeFromPacket(ReceiveData, 7); //07 08 09 10 11 12
                            deviceStatusModel.Alias =
                                Encoding.ASCII.GetString(ReceiveData.Skip(13).Take(20).ToArray());
                            // Little-endian, so byte 33 is least significant: the bytes 10 01 00
                            // 00 give 0x0110 = 272.
                            deviceStatusModel.MaxOffset = (ReceiveData[33] |
                                                           ReceiveData[34] << 8 |
                                                           ReceiveData[35] << 16 |
                                                           ReceiveData[36] << 24);

                            OnDeviceStatusArrived(this, deviceStatusModel);
                        }
                        else
                        {
                            if (OnReplyOnCommandArrived != null)
                            {
                                OnReplyOnCommandArrived(this, false);
                            }
                        }
                    }
                    break;
                case GET_DEVICE_INFORMATION_TAG:
                    // The device information checksum at 36 covers bytes 0-35, so the lock flag at
                    // 35 is the last byte checked.
                    checkSumIsValid = ReceiveData[36] == Check_code_caculate(ReceiveData, 36) && ReceiveData[2] == 0x00;
                    if (OnDeviceInformationArrived != null)
                    {
                        if (checkSumIsValid)
                        {
                            var deviceInformationModel = new DeviceInformationModel();
                            deviceInformationModel.IsValid = ByteToBool(ReceiveData, 3); //3
                            deviceInformationModel.IsTestMode = ByteToBool(ReceiveData, 4); //4
                            // A device type byte other than 0, 1 or 2 leaves DeviceType at its
                            // default.
                            switch (ReceiveData[6])
                            {
                                case 0x00:
                                    deviceInformationModel.DeviceType = DeviceType.TH1XD_EMR00;
                                    break;
                                case 0x01:
                                    deviceInformationModel.DeviceType = DeviceType.T1XD_EMR00;
                                    break;
                                case 0x02:
                                    deviceInformationModel.DeviceType = DeviceType.TP1XD_EMR00;
                                    break;
                            }
                            deviceInformationModel.ManufactureDateTime = GetDateTimeFromPacket(ReceiveData, 7);
                            // Firmware (13-18) and serial number (25-32) are fixed-width ASCII
                            // fields with their NUL padding removed. Calibration bytes 19-24 are
                            // copied as they are.
                            deviceInformationModel.FirmwareVersion =
                                Encoding.ASCII.GetString(ReceiveData.Skip(13).Take(6).ToArray()).Replace("\0", "");
                            deviceInformationModel.Calibration1 = ReceiveData[19];
                            deviceInformationModel.Calibration2 = ReceiveData[20];
                            deviceInformationModel.Calibration3 = ReceiveData[21];
                            deviceInformationModel.Calibration4 = ReceiveData[22];
                            deviceInformationModel.Calibration5 = ReceiveData[23];
                            deviceInformationModel.Calibration6 = ReceiveData[24];
                            deviceInformationModel.SerialNumber =
                                Encoding.ASCII.GetString(ReceiveData.Skip(25).Take(8).ToArray()).Replace("\0", "");
                            deviceInformationModel.PinState.IsLocked = ByteToBool(ReceiveData, 35);
                            OnDeviceInformationArrived(this, deviceInformationModel);
                        }
                        else
                        {
                            if (OnReplyOnCommandArrived != null)
                            {
                                OnReplyOnCommandArrived(this, false);
                            }
                        }
                    }
                    break;
                case GET_CONFIGURATION_TAG:
                    // The configuration reply uses the same offsets SetConfiguration writes, with
                    // the checksum at 59.
                    checkSumIsValid = ReceiveData[59] == Check_code_caculate(ReceiveData, 59) && ReceiveData[2] == 0x00;
                    if (OnConfigurationArrived != null)
                    {
                        if (checkSumIsValid)
                        {
                            var configurationModel = new ConfigurationModel();
                            configurationModel.IsValid = ByteToBool(ReceiveData, 3); //03
                            // SectionNumber is big-endian, unlike the 32-bit fields below: the
                            // bytes 01 02 give 258.
                            configurationModel.SectionNumber = (ReceiveData[4] << 8) | ReceiveData[5]; //4,5
                            configurationModel.ConfigurationStatus = (ConfigStatus) ReceiveData[6]; //06
                            configurationModel.ConfiguratedTime = GetDateTimeFromPacket(ReceiveData, 7); //07 08 09 10 11 12
                            // Byte 39 packs both alarm flags as SetConfiguration writes them: 0
                            // means no alarm, 1 means alarm without sound and 2 means alarm with
                            // sound. Inside the alarm branch, SoundAlarmEnbled is read as any
                            // value other than 1.
                            configurationModel.AlarmEnbled = (ReceiveData[39] == NEGATIVE ? false : true);
                            configurationModel.IsFahrenheit = ByteToBool(ReceiveData, 30);
                            if (configurationModel.AlarmEnbled)
                            {
                                // Each limit is a signed 16-bit little-endian value in tenths.
                                // When the high and low limit of a pair are equal, both are
                                // replaced by 2313.
                                configurationModel.HighLimitTemperature1 = ConvertByteToDecimal(ReceiveData, 13);
                                configurationModel.LowLimitTemperature1 = ConvertByteToDecimal(ReceiveData, 15);
                                if (configurationModel.HighLimitTemperature1 == configurationModel.LowLimitTemperature1)
                                {
                                    configurationModel.HighLimitTemperature1 = 2313m;
                                    configurationModel.LowLimitTemperature1 = 2313m;
                                }
                                    

                                configurationModel.HighLimitTemperature2 = ConvertByteToDecimal(ReceiveData, 17);
                                configurationModel.LowLimitTemperature2 = ConvertByteToDecimal(ReceiveData, 19);
                                if (configurationModel.HighLimitTemperature2 == configurationModel.LowLimitTemperature2)
                                {
                                    configurationModel.HighLimitTemperature2 = 2313m;
                                    configurationModel.LowLimitTemperature2 = 2313m;
                                }

                                configurationModel.HighLimitHumidity1 = ConvertByteToDecimal(ReceiveData, 21);
                                configurationModel.LowLimitHumidity1 = ConvertByteToDecimal(ReceiveData, 23);
                                if (configurationModel.HighLimitHumidity1 == configurationModel.LowLimitHumidity1)
                                {
                                    configurationModel.HighLimitHumidity1 = 2313m;
                                    configurationModel.LowLimitHumidity1 = 2313m;
                                }

                                configurationModel.HighLimitHumidity2 = ConvertByteToDecimal(ReceiveData, 25);
                                configurationModel.LowLimitHumidity2 = ConvertByteToDecimal(ReceiveData, 27);
                                if (configurationModel.HighLimitHumidity2 == configurationModel.LowLimitHumidity2)
                                {
                                    configurationModel.HighLimitHumidity2 = 2313m;
                                    configurationModel.LowLimitHumidity2 = 2313m;
                                }

                                configurationModel.SoundAlarmEnbled = (ReceiveData[39] == POSSITIVE ? false : true);
                                configurationModel.IntervalOfAlarm = (ReceiveData[41] |
                                                                      ReceiveData[42] << 8 |
                                                                      ReceiveData[43] << 16 |
                                                                      ReceiveData[44] << 24);
                                configurationModel.AlarmMode = (AlarmMode) ReceiveData[45];
                            }
                            else
                            {
                                // With alarms off, the limit bytes are not read. The limits become
                                // zero, the interval zero and the mode Consecutive.
                                configurationModel.SoundAlarmEnbled = false;
                                configurationModel.HighLimitHumidity1 = decimal.Zero;
                                configurationModel.HighLimitHumidity2 = decimal.Zero;
                                configurationModel.LowLimitHumidity1 = decimal.Zero;
                                configurationModel.LowLimitHumidity2 = decimal.Zero;
                                configurationModel.HighLimitTemperature1 = decimal.Zero;
                                configurationModel.HighLimitTemperature2 = decimal.Zero;
                                configurationModel.LowLimitTemperature1 = decimal.Zero;
                                configurationModel.LowLimitTemperature2 = decimal.Zero;
                                configurationModel.AlarmMode = AlarmMode.Consecutive;
                                configurationModel.IntervalOfAlarm = 0;
                            }

                            // Note and the delay in minutes are little-endian 32-bit values, read
                            // whatever the alarm setting.
                            configurationModel.Note = (ReceiveData[31] |
                                                       ReceiveData[32] << 8 |
                                                       ReceiveData[33] << 16 |
                                                       ReceiveData[34] << 24);
                            var time = (ReceiveData[35] |
                                        ReceiveData[36] << 8 |
                                        ReceiveData[37] << 16 |
                                        ReceiveData[38] << 24);
                            // The minute count is split into days, hours and minutes. 1505 gives 1
                            // day, (1505 / 60) % 24 = 1 hour and 1505 % 60 = 5 minutes, the
                            // inverse of SetConfiguration's 1*1440 + 1*60 + 5.
                            configurationModel.DelayStartTime.Days = time/1440;
                            configurationModel.DelayStartTime.Hours = (time/60)%24;
                            configurationModel.DelayStartTime.Minutes = time%60;

                            Double timezone;
                            // Time zone byte: bit 7 is the sign and the low seven bits count half
                            // hours. So 0x8B gives -(11 / 2) = -5.5, and 0x10 gives 8.0.
                            if ((ReceiveData[46] & 0x80) == 0x80)
                            {
                                timezone = ((ReceiveData[46] & 0x7F) / 2.0D) * -1.0D;
                            }
                            else
                            {
                                timezone = ReceiveData[46] / 2.0D;
                            }
                            configurationModel.TimeZone = timezone;
                            configurationModel.IsDisableStopFunction = ByteToBool(ReceiveData, 47);
                            configurationModel.IsMarkEventEnabled = ByteToBool(ReceiveData, 48);
                            // A record mode byte of 0 means Stop_Recording. Any other value is
                            // read as Continuous_FIFO.
                            if (ReceiveData[49] == PRESERVED_DATA)
                            {
                                configurationModel.RecordMode = RecordMode.Stop_Recording;
                            }
                            else
                            {
                                configurationModel.RecordMode = RecordMode.Continuous_FIFO;
                            }
                            configurationModel.IsExternalSensorEnabled = ByteToBool(ReceiveData, 50);
                            configurationModel.IsDisplayDuration = ByteToBool(ReceiveData, 51);
                            OnConfigurationArrived(this, configurationModel);
                        }
                        else
                        {
                            if (OnReplyOnCommandArrived != null)
                            {
                                OnReplyOnCommandArrived(this, false);
                            }
                        }
                    }
                    break;
                case GET_REMARK_TAG:
                    // The remark is a 50-byte ASCII field at 7-56, checksum at 57. NUL bytes are
                    // removed, but the space padding SetRemark writes is kept.
                    checkSumIsValid = ReceiveData[57] == Check_code_caculate(ReceiveData, 57) && ReceiveData[2] == 0x00;
                    if (OnDeviceRemarkArrived != null)
                    {
                        if (checkSumIsValid)
                        {
                            string remark = Encoding.ASCII.GetString(ReceiveData.Skip(7).Take(50).ToArray()).Replace("\0", "");
                            OnDeviceRemarkArrived(this, remark);
                        }
                        else
                        {
                            if (OnReplyOnCommandArrived != null)
                            {
                                OnReplyOnCommandArrived(this, false);
                            }
                        }
                    }
                    break;
                case GET_RUNNING_INFORMATION_TAG:
                    // The running information checksum is at 51 and covers bytes 0-50.
                    checkSumIsValid = ReceiveData[51] == Check_code_caculate(ReceiveData, 51) && ReceiveData[2] == 0x00;
                    if (OnRunningInformationArrived != null)
                    {
                        if (checkSumIsValid)
                        {
                            var runningInformationModel = new RunningInformationModel();
                            // Byte 3 is a bit field: bit 0 is the internal temperature alarm, bit
                            // 1 the internal humidity alarm and bit 2 the external temperature
                            // alarm. For example, 0x05 sets the first and third.
                            runningInformationModel.IsInternalTemperatureAlarmed = (((ReceiveData[3] & 0x01) == 0x01) ? true : false);
                            runningInformationModel.IsInternalHumidityAlarmed = (((ReceiveData[3] & 0x02) == 0x02) ? true : false);
                            runningInformationModel.IsExternalTemperatureAlarmed = (((ReceiveData[3] & 0x04) == 0x04) ? true : false);
                            runningInformationModel.StartRunningTime = GetDateTimeFromPacket(ReceiveData, 7);
                            runningInformationModel.Offset1 = ReceiveData[13] |
                                                              ReceiveData[14] << 8 |
                                                              ReceiveData[15] << 16 |
                                                              ReceiveData[16] << 24;
                            runningInformationModel.Offset2 = ReceiveData[17] |
                                                              ReceiveData[18] << 8 |
                                                              ReceiveData[19] << 16 |
                                                              ReceiveData[20] << 24;
                            // When an offset is zero, its four temperature statistics are not
                            // decoded and are set to 2313. The humidity statistics below are
                            // decoded without that check.
                            if (runningInformationModel.Offset1 == 0)
                            {
                                runningInformationModel.MaxTemperature1 = 2313m;
                                runningInformationModel.MinTemperature1 = 2313m;
                                runningInformationModel.AverageTemperature1 = 2313m;
                                runningInformationModel.MKT1 = 2313m;
                            }
                            else
                            {
                                runningInformationModel.MaxTemperature1 = ConvertByteToDecimal(ReceiveData, 21);
                                runningInformationModel.MinTemperature1 = ConvertByteToDecimal(ReceiveData, 23);
                                runningInformationModel.AverageTemperature1 = ConvertByteToDecimal(ReceiveData, 25);
                                runningInformationModel.MKT1 = ConvertByteToDecimal(ReceiveData, 27);
                            }

                            if (runningInformationModel.Offset2 == 0)
                            {
                                runningInformationModel.MaxTemperature2 = 2313m;
                                runningInformationModel.MinTemperature2 = 2313m;
                                runningInformationModel.AverageTemperature2 = 2313m;
                                runningInformationModel.MKT2 = 2313m;
                            }
                            else
                            {
                                runningInformationModel.MaxTemperature2 = ConvertByteToDecimal(ReceiveData, 29);
                                runningInformationModel.MinTemperature2 = ConvertByteToDecimal(ReceiveData, 31);
                                runningInformationModel.AverageTemperature2 = ConvertByteToDecimal(ReceiveData, 33);
                                runningInformationModel.MKT2 = ConvertByteToDecimal(ReceiveData, 35);
                            }

                            runningInformationModel.MaxHumidity1 = ConvertByteToDecimal(ReceiveData, 37);
                            runningInformationModel.MinHumidity1 = ConvertByteToDecimal(ReceiveData, 39);
                            runningInformationModel.AverageHumidity1 = ConvertByteToDecimal(ReceiveData, 41);

                            runningInformationModel.MaxHumidity2 = ConvertByteToDecimal(ReceiveData, 43);
                            runningInformationModel.MinHumidity2 = ConvertByteToDecimal(ReceiveData, 45);
                            runningInformationModel.AverageHumidity2 = ConvertByteToDecimal(ReceiveData, 47);

                            // RemainingDelayTime is big-endian across bytes 49 and 50.
                            runningInformationModel.RemainingDelayTime = ReceiveData[49] << 8 | ReceiveData[50];
                            OnRunningInformationArrived(this, runningInformationModel);
                        }
                        else
                        {
                            if (OnReplyOnCommandArrived != null)
                            {
                                OnReplyOnCommandArrived(this, false);
                            }
                        }
                    }
                    break;
                case SET_CONFIGURATION_TAG:
                    // A valid SET_CONFIGURATION reply does not notify the caller. Instead it sends
                    // the next step, the remark, taken from the model stored by SetConfiguration.
                    // If SetRemark returns early on an empty remark, no further event follows.
                    checkSumIsValid = (ReceiveData[3] == Check_code_caculate(ReceiveData, 3)) &&
                                      (ReceiveData[2] == 0x00);
                    if (checkSumIsValid)
                    {
                        SetRemark();
                    }
                    else
                    {
                        if (OnReplyOnCommandArrived != null)
                        {
                            OnReplyOnCommandArrived(this, false);
                        }
                    }
                    break;
                case SET_CONFIGURATION2_TAG:
                    // Last step of the configuration chain. Success is reported through
                    // OnSetConfigurationSuccessArrived, not OnReplyOnCommandArrived.
                    checkSumIsValid = (ReceiveData[3] == Check_code_caculate(ReceiveData, 3)) &&
                                      (ReceiveData[2] == 0x00);
                    if (checkSumIsValid)
                    {
                        if (OnSetConfigurationSuccessArrived != null)
                        {
                            OnSetConfigurationSuccessArrived(this, true);
                        }
                    }
                    else
                    {
                        if (OnReplyOnCommandArrived != null)
                        {
                            OnReplyOnCommandArrived(this, false);
                        }
                    }
                    break;
                case SET_REMARK_TAG:
                    // After the remark, the chain continues to SetConfiguration2 only for a timed
                    // start with a positive TimingStartTimeDifference. Otherwise the chain ends
                    // here with OnReplyOnCommandArrived(true).
                    checkSumIsValid = (ReceiveData[3] == Check_code_caculate(ReceiveData, 3)) &&
                                      (ReceiveData[2] == 0x00);
                    if (checkSumIsValid)
                    {
                        if (_configurationToSet != null && _configurationToSet.IsTimedStart &&
                            (_configurationToSet.TimingStartTimeDifference > 0))
                        {
                            SetConfiguration2();
                        }
                        else
                        {
                            if (OnReplyOnCommandArrived != null)
                            {
                                OnReplyOnCommandArrived(this, true);
                            }
                        }
                    }
                    else
                    {
                        if (OnReplyOnCommandArrived != null)
                        {
                            OnReplyOnCommandArrived(this, false);
                        }
                    }
                    break;
                case SET_DEVICE_INFORMATION_TAG:
                    // Set-type acknowledgements carry the checksum at byte 3, covering bytes 0-2.
                    // The CLEAR_DATA_TAG branch below uses byte 4 instead.
                    checkSumIsValid = (ReceiveData[3] == Check_code_caculate(ReceiveData, 3)) &&
                                      (ReceiveData[2] == 0x00);
                    if (OnReplyOnCommandArrived != null)
                    {
                        if (checkSumIsValid)
                        {
                            OnReplyOnCommandArrived(this, true);
                        }
                        else
                        {
                            OnReplyOnCommandArrived(this, false);
                        }
                    }
                    break;
                case GET_DATA_TAG:
                    // Sample data reply: the checksum at 60 covers bytes 0-59, including the
                    // sample count at 59.
                    checkSumIsValid = ReceiveData[60] == Check_code_caculate(ReceiveData, 60) && ReceiveData[2] == 0x00;
                    if (OnDeviceDataArrived != null)
                    {
                        if (checkSumIsValid)
                        {
                            var list = new List<DataModel>();
                            // Every sample in the packet gets the same 32-bit little-endian value
                            // from bytes 3 to 6. Sample i holds two 16-bit values at 7 + 4i and
                            // 9 + 4i, so bytes 7 to 58 carry up to 13 samples.
                            for (var i = 0; i < ReceiveData[59]; i++)
                            {
                                // Both values of a sample are decoded as signed tenths by
                                // ConvertByteToDecimal.
                                var datamodel = new DataModel(
                                    ReceiveData[3] |
                                    ReceiveData[4] << 8 |
                                    ReceiveData[5] << 16 |
                                    ReceiveData[6] << 24,
                                    ConvertByteToDecimal(ReceiveData, 7 + i * 4),
                                    ConvertByteToDecimal(ReceiveData, 9 + i * 4));
                                list.Add(datamodel);
                            }
                            OnDeviceDataArrived(this, list);
                        }
                        else
                        {
                            if (OnReplyOnCommandArrived != null)
                            {
                                OnReplyOnCommandArrived(this, false);
                            }
                        }
                    }
                    break;
                case CLEAR_DATA_TAG:
                    // The clear data checksum is at byte 4 and covers bytes 0-3.
                    checkSumIsValid = ReceiveData[4] == Check_code_caculate(ReceiveData, 4) && ReceiveData[2] == 0x00;
                    if (OnReplyOnCommandArrived != null)
                    {
                        if (checkSumIsValid)
                        {
                            OnReplyOnCommandArrived(this, true);
                        }
                        else
                        {
                            OnReplyOnCommandArrived(this, false);
                        }
                    }
                    break;
                case STOP_RECORDING_TAG:
                    checkSumIsValid = ReceiveData[3] == Check_code_caculate(ReceiveData, 3) && ReceiveData[2] == 0x00;
                    if (OnReplyOnCommandArrived != null)
                    {
                        if (checkSumIsValid)
                        {
                            OnReplyOnCommandArrived(this, true);
                        }
                        else
                        {
                            OnReplyOnCommandArrived(this, false);
                        }
                    }
                    break;
                case LOCK_TAG:
                    // Lock and unlock replies report only the checksum-and-status result. These
                    // branches do not call OnReplyOnCommandArrived.
                    checkSumIsValid = ReceiveData[3] == Check_code_caculate(ReceiveData, 3) && ReceiveData[2] == 0x00;
                    if (OnLockArrived != null)
                    {
                        OnLockArrived(this, checkSumIsValid);
                    }
                    break;
                case UNLOCK_TAG:
                    checkSumIsValid = (ReceiveData[3] == Check_code_caculate(ReceiveData, 3)) &&
                                      (ReceiveData[2] == 0x00);
                    if (OnLockArrived != null)
                    {
                        OnLockArrived(this, checkSumIsValid);
                    }
                    break;
            }
        }
        /// <summary>
        /// check sum.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        private static Byte Check_code_caculate(Byte[] data, Int32 size)
        {
            // XOR of data[0] through data[size - 1], so size 0 gives 0x00. For
            // GetDeviceInformation the request carries 0xAA ^ 0x01 = 0xAB at byte 2. A reply is
            // valid when its stored byte equals the XOR of all bytes before it.
            Byte checksum = 0x00;
            for (var i = 0; i < size; i++)
                checksum ^= data[i];
            return checksum;
        }

        /// <summary>
        /// hid just be trigerred.
        /// </summary>
        /// <returns></returns>
        private Boolean CheckHIDDeviceFirst()
        {
            // Guard used by the public commands. Without a port or a present device, it raises
            // OnReplyOnCommandArrived(false) and returns false, so the caller learns of the
            // failure through the same event a device reply would use.
            if (_usbHidPort == null || (!_isSpecifiedDeviceExist))
            {
                if (OnReplyOnCommandArrived != null)
                {
                    OnReplyOnCommandArrived(this, false);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes true as 1 and false as 0, matching ByteToBool.
        /// </summary>
        private static Byte BoolToByte(Boolean b)
        {
            if (b)
            {
                return POSSITIVE;
            }
            return NEGATIVE;
        }

        private static Boolean ByteToBool(Byte[] data, Int32 offset)
        {
            if (data[offset] == POSSITIVE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads six bytes as year minus 1900, month, day, hour, minute and second. If the bytes do
        /// not form a valid date, such as month 0, the DateTime constructor throws and the current
        /// local time is returned instead.
        /// </summary>
        private static DateTime GetDateTimeFromPacket(Byte[] data, Int32 offset)
        {
            var result = DateTime.Now;
            try
            {
                result = new DateTime(
                    data[offset] + 1900,
                    data[offset + 1],
                    data[offset + 2],
                    data[offset + 3],
                    data[offset + 4],
                    data[offset + 5]);
            }
            catch (Exception)
            {
                //ignore
            }
            return result;
        }

        /// <summary>
        /// Reads a signed 16-bit little-endian value in tenths. The bytes 05 01 give 0x0105 = 261,
        /// so 26.1, and 9C FF give -100, so -10.0. The division is done in float before conversion
        /// to decimal.
        /// </summary>
        private static Decimal ConvertByteToDecimal(Byte[] data, Int32 offset)
        {
            return Convert.ToDecimal((Int16) ((data[offset + 1] << 8) + data[offset])/10.0f);
        }

        #region Public

        /// <summary>
        /// The Get commands share one four-byte request: START_TAG, the command tag, their XOR
        /// checksum and STOP_TAG. ParseDataPackage decodes the reply and raises it on the matching
        /// event.
        /// </summary>
        public void GetDeviceInformation()
        {
            if (!CheckHIDDeviceFirst())
            {
                return;
            }

            //fill  send buffer .
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = GET_DEVICE_INFORMATION_TAG;
            SendDataBuffer[2] = Check_code_caculate(SendDataBuffer, 2);
            SendDataBuffer[3] = STOP_TAG;
            SendDataPackage();
        }

        /// <summary>
        /// Fills a SET_DEVICE_INFORMATION request with test mode, device type, manufacture time,
        /// calibration and serial number, then the checksum at 34 and STOP_TAG at 35. A serial
        /// shorter than seven ASCII bytes returns without sending or raising any event. A null
        /// SerialNumber makes Encoding.ASCII.GetBytes throw.
        /// </summary>
        public void SetDeviceInformation(DeviceInformationModel deviceInformationModel)
        {
            if (!CheckHIDDeviceFirst())
            {
                return;
            }

            Byte[] serialnumber = Encoding.ASCII.GetBytes(deviceInformationModel.SerialNumber);
            if (serialnumber.Length < 7)
            {
                return;
            }

            //fill  send buffer .
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = SET_DEVICE_INFORMATION_TAG;

            // Bytes 2, 3, 5 and 13-18 are not written here and carry whatever an earlier command
            // left. The checksum at 34 covers them as sent.
            SendDataBuffer[4] = BoolToByte(deviceInformationModel.IsTestMode);
            SendDataBuffer[6] = ((Byte)deviceInformationModel.DeviceType);
            SendDataBuffer[7] = (Byte) (deviceInformationModel.ManufactureDateTime.Year - 1900);
            SendDataBuffer[8] = (Byte) deviceInformationModel.ManufactureDateTime.Month;
            SendDataBuffer[9] = (Byte) deviceInformationModel.ManufactureDateTime.Day;
            SendDataBuffer[10] = (Byte) deviceInformationModel.ManufactureDateTime.Hour;
            SendDataBuffer[11] = (Byte) deviceInformationModel.ManufactureDateTime.Minute;
            SendDataBuffer[12] = (Byte) deviceInformationModel.ManufactureDateTime.Second;
            SendDataBuffer[19] = deviceInformationModel.Calibration1;
            SendDataBuffer[20] = deviceInformationModel.Calibration2;
            SendDataBuffer[21] = deviceInformationModel.Calibration3;
            SendDataBuffer[22] = deviceInformationModel.Calibration4;
            SendDataBuffer[23] = deviceInformationModel.Calibration5;
            SendDataBuffer[24] = deviceInformationModel.Calibration6;
            // The serial field is first zeroed, then up to eight serial bytes are copied in. A
            // seven-byte serial therefore leaves byte 32 as 0.
            for (var i = 0; i < 8; i++)
            {
                SendDataBuffer[25 + i] = 0x00;
            }
            for (var i = 0; i < 8 && i < serialnumber.Length; i++)
            {
                SendDataBuffer[25 + i] = serialnumber[i];
            }

            //resort send model .
            String serial, prefix, digits;
            Int32 width, number;
            // After the packet is filled, the model's SerialNumber is advanced by one, keeping the
            // three-character prefix and the digit width: ABC0099 becomes ABC0100. The packet
            // still carries the old serial. Int32.Parse throws if the characters after the prefix
            // are not digits.
            serial = deviceInformationModel.SerialNumber;

            prefix = serial.Substring(0, 3);
            digits = serial.Substring(3, serial.Length - 3);

            width = digits.Length;
            number = Int32.Parse(digits);
            number++;

            digits = number.ToString();

            // Left-pads with zeros to the original width. When the number gains a digit, as 999
            // becomes 1000, the result is wider than before.
            while (width - digits.Length > 0)
            {
                digits = digits.Insert(0, "0");
            }


            serial = prefix + digits;

            deviceInformationModel.SerialNumber = serial;

            // STOP_TAG can be written before the checksum because the checksum covers only bytes
            // 0-33.
            SendDataBuffer[35] = STOP_TAG;
            SendDataBuffer[34] = Check_code_caculate(SendDataBuffer, 34);

            SendDataPackage();
        }

        public void GetRunningInformation()
        {
            if (!CheckHIDDeviceFirst())
            {
                return;
            }
            //fill  send buffer .
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = GET_RUNNING_INFORMATION_TAG;
            SendDataBuffer[2] = Check_code_caculate(SendDataBuffer, 2);
            SendDataBuffer[3] = STOP_TAG;
            SendDataPackage();
        }

        public void GetConfiguration()
        {
            if (!CheckHIDDeviceFirst())
            {
                return;
            }
            //fill  send buffer .
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = GET_CONFIGURATION_TAG;
            SendDataBuffer[2] = Check_code_caculate(SendDataBuffer, 2);
            SendDataBuffer[3] = STOP_TAG;
            SendDataPackage();
        }

        /// <summary>
        /// Stores the model in _configurationToSet before the device check, because the reply
        /// handlers later read it in SetRemark and SetConfiguration2. This call sends only the
        /// first packet of the chain, with the checksum at 59 and STOP_TAG at 60.
        /// </summary>
        public void SetConfiguration(ConfigurationModel configurationModel)
        {
            _configurationToSet = configurationModel;

            if (!CheckHIDDeviceFirst())
            {
                return;
            }
            //fill  send buffer .
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = SET_CONFIGURATION_TAG;

            SendDataBuffer[7] = (Byte) (_configurationToSet.ConfiguratedTime.Year - 1900);
            SendDataBuffer[8] = (Byte) _configurationToSet.ConfiguratedTime.Month;
            SendDataBuffer[9] = (Byte) _configurationToSet.ConfiguratedTime.Day;
            SendDataBuffer[10] = (Byte) _configurationToSet.ConfiguratedTime.Hour;
            SendDataBuffer[11] = (Byte) _configurationToSet.ConfiguratedTime.Minute;
            SendDataBuffer[12] = (Byte) _configurationToSet.ConfiguratedTime.Second;

            // Limits are sent as tenths, truncated toward zero, low byte first. 25.5 gives 255 as
            // FF 00, and -10.0 gives -100 as 9C FF, which ConvertByteToDecimal reads back
            // unchanged.
            SendDataBuffer[13] = (Byte) ((Int32) (_configurationToSet.HighLimitTemperature1*10));
            SendDataBuffer[14] = (Byte) (((Int32) (_configurationToSet.HighLimitTemperature1*10)) >> 8);
            SendDataBuffer[15] = (Byte) (((Int32) (_configurationToSet.LowLimitTemperature1*10)));
            SendDataBuffer[16] = (Byte) (((Int32) (_configurationToSet.LowLimitTemperature1*10)) >> 8);
            SendDataBuffer[17] = (Byte) (((Int32) (_configurationToSet.HighLimitTemperature2*10)));
            SendDataBuffer[18] = (Byte) (((Int32) (_configurationToSet.HighLimitTemperature2*10)) >> 8);
            SendDataBuffer[19] = (Byte) (((Int32) (_configurationToSet.LowLimitTemperature2*10)));
            SendDataBuffer[20] = (Byte) (((Int32) (_configurationToSet.LowLimitTemperature2*10)) >> 8);

            SendDataBuffer[21] = (Byte) (((Int32) (_configurationToSet.HighLimitHumidity1*10)));
            SendDataBuffer[22] = (Byte) (((Int32) (_configurationToSet.HighLimitHumidity1*10)) >> 8);
            SendDataBuffer[23] = (Byte) (((Int32) (_configurationToSet.LowLimitHumidity1*10)));
            SendDataBuffer[24] = (Byte) (((Int32) (_configurationToSet.LowLimitHumidity1*10)) >> 8);
            SendDataBuffer[25] = (Byte) (((Int32) (_configurationToSet.HighLimitHumidity2*10)));
            SendDataBuffer[26] = (Byte) (((Int32) (_configurationToSet.HighLimitHumidity2*10)) >> 8);
            SendDataBuffer[27] = (Byte) (((Int32) (_configurationToSet.LowLimitHumidity2*10)));
            SendDataBuffer[28] = (Byte) (((Int32) (_configurationToSet.LowLimitHumidity2*10)) >> 8);

            SendDataBuffer[30] = BoolToByte(_configurationToSet.IsFahrenheit);

            SendDataBuffer[31] = (Byte) _configurationToSet.Note;
            SendDataBuffer[32] = (Byte) (_configurationToSet.Note >> 8);
            SendDataBuffer[33] = (Byte) (_configurationToSet.Note >> 16);
            SendDataBuffer[34] = (Byte) (_configurationToSet.Note >> 24);

            // Delay start is flattened to minutes: 1 day, 1 hour and 5 minutes give 1505, sent
            // little-endian at 35-38.
            Int32 time = _configurationToSet.DelayStartTime.Days*24*60;
            time = (time + (_configurationToSet.DelayStartTime.Hours*60));
            time = time + _configurationToSet.DelayStartTime.Minutes;
            SendDataBuffer[35] = (Byte) time;
            SendDataBuffer[36] = (Byte) (time >> 8);
            SendDataBuffer[37] = (Byte) (time >> 16);
            SendDataBuffer[38] = (Byte) (time >> 24);

            // Byte 39 encodes both alarm flags: 0 off, 1 alarm without sound, 2 alarm with sound.
            // SoundAlarmEnbled is ignored when the alarm is off.
            if (!_configurationToSet.AlarmEnbled)
            {
                SendDataBuffer[39] = 0x00;
            }
            else if (_configurationToSet.SoundAlarmEnbled)
            {
                SendDataBuffer[39] = 0x02;
            }
            else
            {
                SendDataBuffer[39] = 0x01;
            }

            SendDataBuffer[41] = (Byte) _configurationToSet.IntervalOfAlarm;
            SendDataBuffer[42] = (Byte) (_configurationToSet.IntervalOfAlarm >> 8);
            SendDataBuffer[43] = (Byte) (_configurationToSet.IntervalOfAlarm >> 16);
            SendDataBuffer[44] = (Byte) (_configurationToSet.IntervalOfAlarm >> 24);
            SendDataBuffer[45] = (Byte) _configurationToSet.AlarmMode;

            // The time zone is converted to half hours with bit 7 as the sign. -5.5 gives 0x80 |
            // 11 = 0x8B, and 8.0 gives 16. The cast truncates, so 5.25 is sent as 10 and reads
            // back as 5.0.
            if (_configurationToSet.TimeZone < 0)
            {
                SendDataBuffer[46] = 0x80;
                SendDataBuffer[46] |= (Byte) (((-_configurationToSet.TimeZone)*2.0D));
            }
            else
            {
                SendDataBuffer[46] = (Byte) (((_configurationToSet.TimeZone)*2.0D));
            }
            SendDataBuffer[47] = BoolToByte(_configurationToSet.IsDisableStopFunction);
            SendDataBuffer[48] = BoolToByte(_configurationToSet.IsMarkEventEnabled);

            // Only Continuous_FIFO sends 1. Every other record mode sends 0, which the reply side
            // decodes as Stop_Recording.
            if (_configurationToSet.RecordMode == RecordMode.Continuous_FIFO)
            {
                SendDataBuffer[49] = 0x01;
            }
            else
            {
                SendDataBuffer[49] = 0x00;
            }

            SendDataBuffer[50] = BoolToByte(_configurationToSet.IsExternalSensorEnabled);
            SendDataBuffer[51] = BoolToByte(_configurationToSet.IsDisplayDuration);

            // The checksum covers bytes 0-58, so STOP_TAG at 60 can be written first.
            SendDataBuffer[60] = STOP_TAG;
            SendDataBuffer[59] = Check_code_caculate(SendDataBuffer, 59);

            SendDataPackage();
        }

        public void GetRemark()
        {
            if (!CheckHIDDeviceFirst())
            {
                return;
            }
            //fill  send buffer .
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = GET_REMARK_TAG;
            SendDataBuffer[2] = Check_code_caculate(SendDataBuffer, 2);
            SendDataBuffer[3] = STOP_TAG;
            SendDataPackage();
        }

        /// <summary>
        /// Second step of the configuration chain, called from ParseDataPackage after a valid
        /// SET_CONFIGURATION reply. It sends up to 50 ASCII bytes of the remark at 7-56, padded
        /// with spaces, then the checksum at 57 and STOP_TAG at 58; a 60-byte remark is cut to 50.
        /// An empty remark returns without sending, so the chain ends without an event.
        /// </summary>
        private void SetRemark()
        {
            if (_configurationToSet == null)
            {
                return;
            }
            if (!CheckHIDDeviceFirst())
            {
                return;
            }
            Byte[] remark = Encoding.ASCII.GetBytes(_configurationToSet.Remark);
            if (remark.Length == 0)
            {
                return;
            }

            int length;
            if (remark.Length >= 50)
            {
                length = 50;
            }
            else
            {
                length = remark.Length;
            }

            //fill  send buffer .
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = SET_REMARK_TAG;
            // Filling with spaces (0x20) first overwrites any longer remark left in the shared
            // buffer.
            for (var i = 7; i < 57; i++)
            {
                SendDataBuffer[i] = 0X20;
            }
            for (var i = 0; i < length; i++)
            {
                SendDataBuffer[i + 7] = remark[i];
            }
            SendDataBuffer[58] = STOP_TAG;
            SendDataBuffer[57] = Check_code_caculate(SendDataBuffer, 57);

            SendDataPackage();
        }


        /// <summary>
        /// Requests samples starting at a position. The offset is written big-endian at 3-6, and
        /// only the low byte of size is sent, so 300 becomes 44. The checksum at 8 covers bytes
        /// 0-7, and STOP_TAG follows at 9.
        /// </summary>
        public void GetData(Int32 offset, Int32 size)
        {
            if (!CheckHIDDeviceFirst())
            {
                return;
            }
            //fill  send buffer .
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = GET_DATA_TAG;
            SendDataBuffer[2] = PRESERVED_DATA;
            SendDataBuffer[3] = (Byte) (offset >> 24);
            SendDataBuffer[4] = (Byte) (offset >> 16);
            SendDataBuffer[5] = (Byte) (offset >> 8);
            SendDataBuffer[6] = (Byte) offset;
            SendDataBuffer[7] = (Byte) size;
            SendDataBuffer[8] = Check_code_caculate(SendDataBuffer, 8);
            SendDataBuffer[9] = STOP_TAG;

            SendDataPackage();
        }

        public void ClearData()
        {
            if (!CheckHIDDeviceFirst())
            {
                return;
            }
            //fill  send buffer .
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = CLEAR_DATA_TAG;
            SendDataBuffer[2] = Check_code_caculate(SendDataBuffer, 2);
            SendDataBuffer[3] = STOP_TAG;
            SendDataPackage();
        }

        public void ModifyData(Int32 offset, DataModel data)
        {
            CheckHIDDeviceFirst();
        }

        public void StopRecording()
        {
            if (!CheckHIDDeviceFirst())
            {
                return;
            }
            //fill  send buffer .
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = STOP_RECORDING_TAG;
            SendDataBuffer[2] = Check_code_caculate(SendDataBuffer, 2);
            SendDataBuffer[3] = STOP_TAG;
            SendDataPackage();
        }

        public void GetDeviceStatus()
        {
            if (!CheckHIDDeviceFirst())
            {
                return;
            }
            //fill  send buffer .
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = GET_DEVICE_STATUS_TAG;
            SendDataBuffer[2] = Check_code_caculate(SendDataBuffer, 2);
            SendDataBuffer[3] = STOP_TAG;
            SendDataPackage();
        }

        /// <summary>
        ///     刷新hid连接
        /// </summary>
        public void FlushDevice()
        {
            // Asks the port to re-check for the device. The presence flag changes only through the
            // specified-device handlers.
            _usbHidPort.CheckDevicePresent();
        }

        /// <summary>
        /// Sends a lock request with a PIN of up to five ASCII bytes at 2-6, padded with spaces:
        /// "123" fills bytes 2-4 and leaves 5-6 as 0x20. The checksum at 7 covers bytes 0-6, and
        /// STOP_TAG is at 8. An empty PIN sends nothing, and the reply arrives on OnLockArrived.
        /// </summary>
        public void Lock(String pin_number)
        {
            if (!CheckHIDDeviceFirst())
            {
                return;
            }
            Byte[] pin = Encoding.ASCII.GetBytes(pin_number);
            if (pin.Length == 0)
            {
                return;
            }
            int length;
            if (pin.Length >= 5)
            {
                length = 5;
            }
            else
            {
                length = pin.Length;
            }
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = LOCK_TAG;
            for (var i = 2; i < 7; i++)
            {
                SendDataBuffer[i] = 0X20;
            }
            for (var i = 0; i < length; i++)
            {
                SendDataBuffer[i + 2] = pin[i];
            }
            SendDataBuffer[8] = STOP_TAG;
            SendDataBuffer[7] = Check_code_caculate(SendDataBuffer, 7);
            SendDataPackage();
        }

        /// <summary>
        /// Same layout as Lock, using UNLOCK_TAG. A null or empty PIN returns without sending or
        /// raising any event.
        /// </summary>
        public void Unlock(String pin_number)
        {
            if (!CheckHIDDeviceFirst())
            {
                return;
            }
            if (pin_number == null) return;
            Byte[] pin = Encoding.ASCII.GetBytes(pin_number);
            if (pin.Length == 0)
            {
                return;
            }

            int length;
            if (pin.Length >= 5) length = 5;
            else length = pin.Length;

            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = UNLOCK_TAG;
            for (var i = 2; i < 7; i++)
            {
                SendDataBuffer[i] = 0X20;
            }
            for (var i = 0; i < length; i++)
            {
                SendDataBuffer[i + 2] = pin[i];
            }
            SendDataBuffer[8] = STOP_TAG;
            SendDataBuffer[7] = Check_code_caculate(SendDataBuffer, 7);

            SendDataPackage();
        }

        /// <summary>
        /// Last step of the configuration chain, sent after a valid remark reply when a timed start
        /// is set. It carries the timed start time at 7-12, the timed-start flag at 13 and
        /// TimingStartTimeDifference little-endian at 14-17.
        /// </summary>
        private void SetConfiguration2()
        {
            if (_configurationToSet == null)
            {
                return;
            }
            if (!CheckHIDDeviceFirst())
            {
                return;
            }

            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = SET_CONFIGURATION2_TAG;

            SendDataBuffer[7] = (Byte) (_configurationToSet.TimedStartTime.Year - 1900);
            SendDataBuffer[8] = (Byte) _configurationToSet.TimedStartTime.Month;
            SendDataBuffer[9] = (Byte) _configurationToSet.TimedStartTime.Day;
            SendDataBuffer[10] = (Byte) _configurationToSet.TimedStartTime.Hour;
            SendDataBuffer[11] = (Byte) _configurationToSet.TimedStartTime.Minute;
            SendDataBuffer[12] = (Byte) _configurationToSet.TimedStartTime.Second;


            SendDataBuffer[13] = BoolToByte(_configurationToSet.IsTimedStart);

            SendDataBuffer[14] = (Byte) _configurationToSet.TimingStartTimeDifference;
            SendDataBuffer[15] = (Byte) (_configurationToSet.TimingStartTimeDifference >> 8);
            SendDataBuffer[16] = (Byte) (_configurationToSet.TimingStartTimeDifference >> 16);
            SendDataBuffer[17] = (Byte) (_configurationToSet.TimingStartTimeDifference >> 24);

            // Zeroing 18-59 clears what SetConfiguration and SetRemark left in that range before
            // the checksum at 59 is computed over bytes 0-58.
            for (var i = 18; i < 60; i++)
            {
                SendDataBuffer[i] = 0x00;
            }
            SendDataBuffer[60] = STOP_TAG;
            SendDataBuffer[59] = Check_code_caculate(SendDataBuffer, 59);

            SendDataPackage();
        }

        #endregion
    }
}
