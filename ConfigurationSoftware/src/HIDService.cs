/*
 * Talks to one USB HID data logger using fixed 64-byte frames through a static UsbHidPort. Each
 * public command method fills the shared static send buffer with a start tag, a command tag, a
 * payload, an XOR checksum and a stop tag. SendDataPackage then splits that buffer into output
 * reports. Each incoming report loses its first byte and adds eight bytes to a receive buffer; at
 * 64 bytes ParseDataPackage checks the frame and raises the event that matches the command tag.
 * Port messages reach the library only through HIDEventHandle, and commands are refused until the
 * specified-device callback has set the connection flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UsbLibrary;
using System.Windows;

namespace ConfigurationSoftware
{
    /// <summary>
    /// HID服务
    /// </summary>
    public class HIDService:IHIDService
    {
        #region 命令标签
        /// <summary>
        /// Every request built by the command methods starts with this byte. Replies are not
        /// checked against it, because ParseDataPackage requires byte 0 of a reply to be STOP_TAG
        /// instead.
        /// </summary>
        public const byte START_TAG = 0xaa;//起始标签

        /// <summary>
        /// Written as the last byte of each request, after the checksum, and expected as the first
        /// byte of every 64-byte reply.
        /// </summary>
        public const byte STOP_TAG = 0x55;//结束标签

        public const byte RESERVED_TAG = 0xff;//预留标签

        /// <summary>
        /// The tags from here on go in byte 1 of a request and come back in byte 1 of the reply,
        /// where ParseDataPackage switches on them to pick the decoder.
        /// </summary>
        public const byte GET_DEVICE_STATUS_TAG = 0x00;//获取设备状态

        public const byte GET_DEVICE_INFORMATION_TAG = 0x01;//获取设备信息

        public const byte GET_CONFIGURATION_TAG = 0x02;//获取配置信息

        public const byte GET_REMARK_TAG = 0x03;//获取备注信息

        public const byte GET_RUNNING_INFORMATION_TAG = 0x04;//获取设备运行状态

        public const byte SET_CONFIGURATION_TAG = 0x05;//设置配置信息

        public const byte SET_REMARK_TAG = 0x06;//设置备注信息

        public const byte SET_DEVICE_INFORMATION_TAG = 0x07;//设置设备信息

        public const byte GET_DATA_TAG = 0x08;//获取测量数据

        public const byte CLEAR_DATA_TAG = 0x09;//清除测量数据

        public const byte MODIFY_DATA_TAG = 0x0a;//修改测量数据

        public const byte STOP_RECORDING_TAG = 0x0b;//停止记录

        /// <summary>
        /// BoolToByte writes these two values. ByteToBool treats only exactly 0x01 as true, so any
        /// other byte, such as 0x02, reads as false.
        /// </summary>
        public const byte POSSITIVE = 0x01;

        public const byte NEGATIVE = 0x00;
        #endregion

        #region 事件

        /// <summary>
        /// 配置信息返回事件
        /// </summary>
        public event ConfigurationArrivedEventHandler OnConfigurationArrived;

        /// <summary>
        /// 设备信息返回事件
        /// </summary>
        public event DeviceInformationArrivedEventHandler OnDeviceInformationArrived;

        /// <summary>
        /// 测量数据返回事件
        /// </summary>
        public event DeviceDataArrivedEventHandler OnDeviceDataArrived;

        /// <summary>
        /// 设备状态返回事件
        /// </summary>
        public event DeviceStatusArrivedEventHandler OnDeviceStatusArrived;

        /// <summary>
        /// 设备备注返回事件
        /// </summary>
        public event DeviceRemarkArrivedEventHandler OnDeviceRemarkArrived;

        /// <summary>
        /// 运行时信息返回事件
        /// </summary>
        public event RunningInformationArrivedEventHandler OnRunningInformationArrived;

        /// <summary>
        /// 命令回复事件
        /// </summary>
        public event ReplyOnCommandArrivedEventHandler OnReplyOnCommandArrived;

        /// <summary>
        /// 设备检测返回事件
        /// </summary>
        public event DeviceDetectedStatusEventHandler OnDeviceDetectedStatusArrived;

        /// <summary>
        /// Raised only for a successful SET_CONFIGURATION reply. When it has a subscriber, the
        /// generic SUCCESS reply on OnReplyOnCommandArrived is not sent.
        /// </summary>
        public event SetConfigurationSuccessEventHandler OnSetConfigurationSuccessArrived;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public HIDService()
        {
            // The port is held in a static field, so constructing another HIDService replaces the
            // port used by every instance and by the static HIDEventHandle and SendDataPackage.
            _usbHidPort = new UsbHidPort();
            _usbHidPort.ProductId = 0x90;
            _usbHidPort.VendorId = 0x1fc9;
            // The generic arrival and removal handlers only trigger a presence check. The
            // connection flag is changed only in the two specified-device handlers.
            _usbHidPort.OnSpecifiedDeviceRemoved += new EventHandler(usb_OnSpecifiedDeviceRemoved);
            _usbHidPort.OnDeviceArrived += new EventHandler(usb_OnDeviceArrived);
            _usbHidPort.OnDeviceRemoved += new EventHandler(usb_OnDeviceRemoved);
            _usbHidPort.OnDataRecieved += new DataRecievedEventHandler(usb_OnDataRecieved);
            _usbHidPort.OnSpecifiedDeviceArrived += new System.EventHandler(usb_OnSpecifiedDeviceArrived);
        }

        /// <summary>
        /// 指定设备检测回调
        /// </summary>
        void usb_OnSpecifiedDeviceArrived(object sender, EventArgs e)
        {
            // The flag is static and gates every command through CheckHIDDeviceFirst and
            // SendDataPackage. Listeners receive the new value as the event argument.
            _isSpecifiedDeviceExist = true;
            if (null != OnDeviceDetectedStatusArrived)
            {
                OnDeviceDetectedStatusArrived(this, _isSpecifiedDeviceExist);
            }
        }

        /// <summary>
        /// 设备数据返回回调
        /// </summary>
        private void usb_OnDataRecieved(object sender, DataRecievedEventArgs args)
        {
            // Each incoming report drops its first byte and always adds exactly eight bytes. A
            // report shorter than nine bytes leaves the tail of subData as zeros.
            byte[] subData = new byte[8];
            for (int i = 1; i < args.data.Length; i++) subData[i - 1] = args.data[i];
            List<byte> data = new List<byte>();
            data.AddRange(RecieveDataBuffer);
            data.AddRange(subData);
            RecieveDataBuffer = new byte[data.Count];
            data.CopyTo(RecieveDataBuffer);
            // Eight reports of eight payload bytes make one frame. Because the buffer grows by
            // eight from empty, it reaches 64 exactly, is parsed, and is then emptied for the next
            // frame.
            if (RecieveDataBuffer.Length == 64)
            {
                ParseDataPackage(RecieveDataBuffer);
                RecieveDataBuffer = new byte[0];
            }
        }

        #region HID设备SDK事件响应函数
        /// <summary>
        /// A device arrival or removal re-runs the port's presence check rather than changing the
        /// flag here; only the specified-device callbacks set _isSpecifiedDeviceExist.
        /// </summary>
        private void usb_OnDeviceRemoved(object sender, EventArgs e)
        {
            _usbHidPort.CheckDevicePresent();
        }

        private void usb_OnDeviceArrived(object sender, EventArgs e)
        {
            _usbHidPort.CheckDevicePresent();
        }

        /// <summary>
        /// 指定设备丢失
        /// </summary>
        private void usb_OnSpecifiedDeviceRemoved(object sender, EventArgs e)
        {
            // Clearing the flag makes later commands stop in CheckHIDDeviceFirst with a NO_DEVICE
            // reply instead of sending.
            _isSpecifiedDeviceExist = false;
            if (null != OnDeviceDetectedStatusArrived)
            {
                OnDeviceDetectedStatusArrived(this, _isSpecifiedDeviceExist);
            }
        }
        #endregion

        #region 收发数据包的函数

        /// <summary>
        /// hid事件处理
        /// </summary>
        /// <param name="wParam"></param>
        public static void HIDEventHandle(IntPtr wParam)
        {
            // Static, so a message hook can forward the message parameter without holding an
            // instance. It does nothing until a constructor has created the port.
            if (null != _usbHidPort)
            {
                _usbHidPort.MyParseMessages(wParam);
            }
        }

        /// <summary>
        /// 发送数据包
        /// </summary>
        private static void SendDataPackage()
        {
            // Returns silently when no device is flagged. The command methods run
            // CheckHIDDeviceFirst first, so the user still gets a NO_DEVICE reply.
            if (null == _usbHidPort || !_isSpecifiedDeviceExist) return;
            // Any exception from the port during sending is caught and dropped, so the caller gets
            // neither an error nor a reply event.
            try
            {
                //按输出报文长度将64字节数据分包发送
                for (int i = 0; i < 64; i += _usbHidPort.SpecifiedDevice.OutputReportLength - 1)
                {
                    // Each report is OutputReportLength bytes long, with byte 0 fixed at zero and
                    // the rest carrying the next slice of the frame. With a length of 9 the step
                    // is 8, so eight reports carry frame bytes 0-7, 8-15 and so on up to 56-63.
                    // With a length of 65, a single report carries all 64 bytes.
                    byte[] outData = new byte[_usbHidPort.SpecifiedDevice.OutputReportLength];
                    outData[0] = 0x00;
                    // The first bound stops copying after frame byte 63 when the last slice is
                    // shorter than the report, and the remaining report bytes stay zero. For a
                    // length of 10 and i = 63, only j = 1 copies, taking frame byte 63.
                    for (int j = 1; j < 64 - i + 1 && j < _usbHidPort.SpecifiedDevice.OutputReportLength; j++)
                    {
                        outData[j] = SendDataBuffer[j + i - 1];
                    }
                    if (null != _usbHidPort.SpecifiedDevice)
                    {
                        _usbHidPort.SpecifiedDevice.SendData(outData);
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// 解析数据包
        /// </summary>
        public void ParseDataPackage(byte[] ReceiveData)
        {
            // Replies start with STOP_TAG, not START_TAG. Every case below also requires byte 2 to
            // be zero, and the checksum byte to equal the XOR of all bytes before it. The position
            // of that checksum byte differs per command.
            if (STOP_TAG != ReceiveData[0]) return;//起始符错误则返回
            bool isValid;
            switch (ReceiveData[1])
            {
                case GET_DEVICE_STATUS_TAG:
                    // Status reply: the checksum at byte 39 covers bytes 0-38. If nobody listens
                    // to OnDeviceStatusArrived, the reply is dropped, including a failed one.
                    isValid = (ReceiveData[39] == Check_code_caculate(ReceiveData, 39)) && ReceiveData[2] == 0x00;
                    if (null != OnDeviceStatusArrived)
                    {
                        if (isValid)
                        {
                            DeviceStatusModel deviceStatusModel = new DeviceStatusModel();
                            deviceStatusModel.IsValid = ByteToBool(ReceiveData, 3);
                            deviceStatusModel.DeviceStatus = (DeviceStatus)ReceiveData[4];
                            // Any nonzero byte counts as alarming here, unlike ByteToBool, which
                            // needs exactly 0x01.
                            deviceStatusModel.IsAlarming = (ReceiveData[5] == NEGATIVE ? false : true);
                            deviceStatusModel.Battery = ReceiveData[6];
                            deviceStatusModel.DeviceDateTimeNow = GetDateTimeFromPacket(ReceiveData, 7);
                            // The 20-byte alias in bytes 13-32 keeps any NUL characters, while the
                            // other text fields strip them.
                            deviceStatusModel.Alias = System.Text.Encoding.ASCII.GetString(ReceiveData.Skip(13).Take(20).ToArray());
                            // Four bytes, least significant first: 0x10, 0x00, 0x00, 0x00 give 16.
                            deviceStatusModel.MaxOffset = ReceiveData[33] | (ReceiveData[34] << 8) | (ReceiveData[35] << 16) | (ReceiveData[36] << 24);
                            OnDeviceStatusArrived(this, deviceStatusModel);
                        }
                        else
                        {
                            if (null != OnReplyOnCommandArrived)
                            {
                                // The failure text comes from the WPF application resources, so
                                // this path needs Application.Current and a FAILURE string
                                // resource.
                                HIDRelyMessage message = new HIDRelyMessage(false, (string)Application.Current.FindResource("FAILURE"));
                                OnReplyOnCommandArrived(this, message);
                            }
                        }
                    }
                    break;
                case GET_DEVICE_INFORMATION_TAG:
                    // Information reply: the checksum at byte 35 covers bytes 0-34. The field
                    // layout matches what SetDeviceInformation writes.
                    isValid = (ReceiveData[35] == Check_code_caculate(ReceiveData, 35)) && ReceiveData[2] == 0x00;
                    if (null != OnDeviceInformationArrived)
                    {
                        if (isValid)
                        {
                            DeviceInformationModel deviceInformationModel = new DeviceInformationModel();
                            deviceInformationModel.IsValid = ByteToBool(ReceiveData, 3);
                            deviceInformationModel.IsTestMode = ByteToBool(ReceiveData, 4);
                            // A type byte outside 0-2 leaves DeviceType at the model's default
                            // value.
                            switch (ReceiveData[6])
                            {
                                case 0:
                                    deviceInformationModel.DeviceType = DeviceType.TH1XD_EMR00;
                                    break;
                                case 1:
                                    deviceInformationModel.DeviceType = DeviceType.T1XD_EMR00;
                                    break;
                                case 2:
                                    deviceInformationModel.DeviceType = DeviceType.TP1XD_EMR00;
                                    break;
                                default:
                                    break;
                            }
                            deviceInformationModel.ManufactureDateTime = GetDateTimeFromPacket(ReceiveData, 7);
                            // The six firmware bytes, and the eight serial bytes below, have their
                            // NUL characters removed, so a padded "V1.0\0\0" becomes "V1.0".
                            deviceInformationModel.FirmwareVersion = System.Text.Encoding.ASCII.GetString(ReceiveData.Skip(13).Take(6).ToArray()).Replace("\0", "");
                            deviceInformationModel.Calibration1 = ReceiveData[19];
                            deviceInformationModel.Calibration2 = ReceiveData[20];
                            deviceInformationModel.Calibration3 = ReceiveData[21];
                            deviceInformationModel.Calibration4 = ReceiveData[22];
                            deviceInformationModel.Calibration5 = ReceiveData[23];
                            deviceInformationModel.Calibration6 = ReceiveData[24];
                            deviceInformationModel.SerialNumber = System.Text.Encoding.ASCII.GetString(ReceiveData.Skip(25).Take(8).ToArray()).Replace("\0","");
                            OnDeviceInformationArrived(this, deviceInformationModel);
                        }
                        else
                        {
                            if (null != OnReplyOnCommandArrived)
                            {
                                HIDRelyMessage message = new HIDRelyMessage(false, (string)Application.Current.FindResource("FAILURE"));
                                OnReplyOnCommandArrived(this, message);
                            }
                        }
                    }
                    break;
                case GET_CONFIGURATION_TAG:
                    // Configuration reply: the checksum at byte 59 covers bytes 0-58, with the
                    // same byte layout that SetConfiguration writes.
                    isValid = (ReceiveData[59] == Check_code_caculate(ReceiveData, 59)) && ReceiveData[2] == 0x00;
                    if (null != OnConfigurationArrived)
                    {
                        if (isValid)
                        {
                            ConfigurationModel configurationModel = new ConfigurationModel();
                            configurationModel.IsValid = ByteToBool(ReceiveData, 3);
                            // The section number is big-endian: 0x01, 0x02 give 258.
                            configurationModel.SectionNumber = (ReceiveData[4] << 8) | ReceiveData[5];
                            configurationModel.ConfigurationStatus = (ConfigStatus)ReceiveData[6];
                            configurationModel.ConfiguratedTime = GetDateTimeFromPacket(ReceiveData, 7);
                            // Byte 39 encodes alarm and sound together, as SetConfiguration writes
                            // them: 0 means alarm off, 1 alarm on without sound, and 2 alarm on
                            // with sound.
                            configurationModel.AlarmEnbled = (ReceiveData[39] == NEGATIVE ? false : true);
                            configurationModel.IsFahrenheit = ByteToBool(ReceiveData, 30);

                            // Limits, sound, interval and mode are read only when alarms are
                            // enabled. Otherwise they are reset to zero, Consecutive mode and no
                            // sound.
                            if (configurationModel.AlarmEnbled)
                            {
                                configurationModel.HighLimitTemperature1 = ConvertByteToDecimal(ReceiveData, 13);
                                configurationModel.LowLimitTemperature1 = ConvertByteToDecimal(ReceiveData, 15);

                                // A pair whose high and low limits decode to the same value gets
                                // the fixed value 2313 in both. The running-information decoder
                                // uses the same value for a channel with a zero offset.
                                if (configurationModel.HighLimitTemperature1 == configurationModel.LowLimitTemperature1)
                                {
                                    configurationModel.HighLimitTemperature1 = new decimal(2313);
                                    configurationModel.LowLimitTemperature1 = new decimal(2313);
                                }
                                configurationModel.HighLimitTemperature2 = ConvertByteToDecimal(ReceiveData, 17);
                                configurationModel.LowLimitTemperature2 = ConvertByteToDecimal(ReceiveData, 19);
                                if (configurationModel.HighLimitTemperature2 == configurationModel.LowLimitTemperature2)
                                {
                                    configurationModel.HighLimitTemperature2 = new decimal(2313);
                                    configurationModel.LowLimitTemperature2 = new decimal(2313);
                                }
                                configurationModel.HighLimitHumidity1 = ConvertByteToDecimal(ReceiveData, 21);
                                configurationModel.LowLimitHumidity1 = ConvertByteToDecimal(ReceiveData, 23);
                                if (configurationModel.HighLimitHumidity1 == configurationModel.LowLimitHumidity1)
                                {
                                    configurationModel.HighLimitHumidity1 = new decimal(2313);
                                    configurationModel.LowLimitHumidity1 = new decimal(2313);
                                }
                                configurationModel.HighLimitHumidity2 = ConvertByteToDecimal(ReceiveData, 25);
                                configurationModel.LowLimitHumidity2 = ConvertByteToDecimal(ReceiveData, 27);
                                if (configurationModel.HighLimitHumidity2 == configurationModel.LowLimitHumidity2)
                                {
                                    configurationModel.HighLimitHumidity2 = new decimal(2313);
                                    configurationModel.LowLimitHumidity2 = new decimal(2313);
                                }
                                // True for any nonzero byte other than 1, so a value of 2 means
                                // sound is on.
                                configurationModel.SoundAlarmEnbled = (ReceiveData[39] == POSSITIVE ? false : true);
                                configurationModel.IntervalOfAlarm = ReceiveData[41] | (ReceiveData[42] << 8) | (ReceiveData[43] << 16) | (ReceiveData[44] << 24);
                                configurationModel.AlarmMode =  (AlarmMode)ReceiveData[45];
                            }
                            else
                            {
                                configurationModel.SoundAlarmEnbled = false;
                                configurationModel.HighLimitHumidity1 = 0;
                                configurationModel.HighLimitHumidity2 = 0;
                                configurationModel.LowLimitHumidity1 = 0;
                                configurationModel.LowLimitHumidity2 = 0;
                                configurationModel.HighLimitTemperature1 = 0;
                                configurationModel.HighLimitTemperature2 = 0;
                                configurationModel.LowLimitTemperature1 = 0;
                                configurationModel.LowLimitTemperature2 = 0;
                                configurationModel.AlarmMode = AlarmMode.Consecutive;
                                configurationModel.IntervalOfAlarm = 0;
                            }

                            // Note, delay and alarm interval are 32-bit little-endian values, the
                            // reverse of the big-endian section number.
                            configurationModel.Note = ReceiveData[31] | (ReceiveData[32] << 8) | (ReceiveData[33] << 16) | (ReceiveData[34] << 24);
                            configurationModel.DelayStartTime = ReceiveData[35] | (ReceiveData[36] << 8) | (ReceiveData[37] << 16) | (ReceiveData[38] << 24);
                            configurationModel.TimeZone = ReceiveData[46];
                            configurationModel.IsDisableStopFunction = ByteToBool(ReceiveData, 47);
                            configurationModel.IsMarkEventEnabled = ByteToBool(ReceiveData, 48);
                            // Zero means stop recording and any other value means continuous FIFO,
                            // matching the 0 and 1 that SetConfiguration writes.
                            if (ReceiveData[49] == 0)
                                configurationModel.RecordMode = RecordMode.Stop_Recording;
                            else
                                configurationModel.RecordMode = RecordMode.Continuous_FIFO;
                            configurationModel.IsExternalSensorEnabled = ByteToBool(ReceiveData, 50);
                            configurationModel.IsDisplayDuration = ByteToBool(ReceiveData, 51);
                            OnConfigurationArrived(this, configurationModel);
                        }
                        else
                        {
                            if (null != OnReplyOnCommandArrived)
                            {
                                HIDRelyMessage message = new HIDRelyMessage(false, (string)Application.Current.FindResource("FAILURE"));
                                OnReplyOnCommandArrived(this, message);
                            }
                        }
                    }
                    break;
                case GET_REMARK_TAG:
                    // Remark reply: the checksum at byte 57 covers bytes 0-56. The text sits in
                    // bytes 7-56; NULs are removed, but the space padding that SetRemark adds is
                    // kept.
                    isValid = (ReceiveData[57] == Check_code_caculate(ReceiveData, 57)) && ReceiveData[2] == 0x00;
                    if (null != OnDeviceRemarkArrived)
                    {
                        if (isValid)
                        {
                            string remark = System.Text.Encoding.ASCII.GetString(ReceiveData.Skip(7).Take(50).ToArray()).Replace("\0", "");
                            OnDeviceRemarkArrived(this, remark);
                        }
                        else
                        {
                            if (null != OnReplyOnCommandArrived)
                            {
                                HIDRelyMessage message = new HIDRelyMessage(false, (string)Application.Current.FindResource("FAILURE"));
                                OnReplyOnCommandArrived(this, message);
                            }
                        }
                    }
                    break;
                case GET_RUNNING_INFORMATION_TAG:
                    // Running-information reply: the checksum at byte 51 covers bytes 0-50.
                    isValid = (ReceiveData[51] == Check_code_caculate(ReceiveData, 51)) && ReceiveData[2] == 0x00;
                    if (null != OnRunningInformationArrived)
                    {
                        if (isValid)
                        {
                            RunningInformationModel runningInformationModel = new RunningInformationModel();
                            // Bits 0, 1 and 2 of byte 3 are separate alarm flags. For example,
                            // 0x05 sets the internal-temperature and external-temperature flags.
                            runningInformationModel.IsInternalTemperatureAlarmed = ((ReceiveData[3] & 0x01) != 0);
                            runningInformationModel.IsInternalHumidityAlarmed = ((ReceiveData[3] & 0x02) != 0);
                            runningInformationModel.IsExternalTemperatureAlarmed = ((ReceiveData[3] & 0x04) != 0);
                            runningInformationModel.StartRunningTime = GetDateTimeFromPacket(ReceiveData, 7);
                            runningInformationModel.Offset1 = ReceiveData[13] | (ReceiveData[14] << 8) | (ReceiveData[15] << 16) | (ReceiveData[16] << 24);
                            runningInformationModel.Offset2 = ReceiveData[17] | (ReceiveData[18] << 8) | (ReceiveData[19] << 16) | (ReceiveData[20] << 24);

                            // A zero offset for a channel puts 2313 in all four of its temperature
                            // statistics instead of decoding bytes 21-28, or bytes 29-36 for
                            // channel 2.
                            if (runningInformationModel.Offset1 == 0)
                            {
                                runningInformationModel.MaxTemperature1 = new decimal(2313);
                                runningInformationModel.MinTemperature1 = new decimal(2313);
                                runningInformationModel.AverageTemperature1 = new decimal(2313);
                                runningInformationModel.MKT1 = new decimal(2313);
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
                                runningInformationModel.MaxTemperature2 = new decimal(2313);
                                runningInformationModel.MinTemperature2 = new decimal(2313);
                                runningInformationModel.AverageTemperature2 = new decimal(2313);
                                runningInformationModel.MKT2 = new decimal(2313);
                            }
                            else
                            {
                                runningInformationModel.MaxTemperature2 = ConvertByteToDecimal(ReceiveData, 29);
                                runningInformationModel.MinTemperature2 = ConvertByteToDecimal(ReceiveData, 31);
                                runningInformationModel.AverageTemperature2 = ConvertByteToDecimal(ReceiveData, 33);
                                runningInformationModel.MKT2 = ConvertByteToDecimal(ReceiveData, 35);
                            }
                            // Humidity statistics are always decoded, whatever the two offsets
                            // are.
                            runningInformationModel.MaxHumidity1 = ConvertByteToDecimal(ReceiveData, 37);
                            runningInformationModel.MinHumidity1 = ConvertByteToDecimal(ReceiveData, 39);
                            runningInformationModel.AverageHumidity1 = ConvertByteToDecimal(ReceiveData, 41);
                            runningInformationModel.MaxHumidity2 = ConvertByteToDecimal(ReceiveData, 43);
                            runningInformationModel.MinHumidity2 = ConvertByteToDecimal(ReceiveData, 45);
                            runningInformationModel.AverageHumidity2 = ConvertByteToDecimal(ReceiveData, 47);
                            // The remaining delay is big-endian: 0x00, 0x3C give 60.
                            runningInformationModel.RemainingDelayTime = (ReceiveData[49] << 8) | ReceiveData[50];
                            OnRunningInformationArrived(this, runningInformationModel);
                        }
                        else
                        {
                            if (null != OnReplyOnCommandArrived)
                            {
                                HIDRelyMessage message = new HIDRelyMessage(false, (string)Application.Current.FindResource("FAILURE"));
                                OnReplyOnCommandArrived(this, message);
                            }
                        }
                    }
                    break;
                case SET_CONFIGURATION_TAG:
                    // Set-command acknowledgements are four bytes long, so the checksum at byte 3
                    // covers only bytes 0-2.
                    isValid = (ReceiveData[3] == Check_code_caculate(ReceiveData, 3)) && ReceiveData[2] == 0x00;
                    // Nothing is reported unless OnReplyOnCommandArrived has a listener, even when
                    // OnSetConfigurationSuccessArrived has one.
                    if (null != OnReplyOnCommandArrived)
                    {
                        if (isValid)
                        {
                            if (null != OnSetConfigurationSuccessArrived)
                            {
                                // Returning here hands success only to the dedicated event, so no
                                // generic SUCCESS reply follows.
                                OnSetConfigurationSuccessArrived(this, true);
                                return;
                            }
                            else
                            {
                                HIDRelyMessage message = new HIDRelyMessage(true, (string)Application.Current.FindResource("SUCCESS"));
                                OnReplyOnCommandArrived(this, message);
                            }
                        }
                        else
                        {
                            HIDRelyMessage message = new HIDRelyMessage(false, (string)Application.Current.FindResource("FAILURE"));
                            OnReplyOnCommandArrived(this, message);
                        }
                    }
                    break;
                case SET_REMARK_TAG:
                    // Set-remark and set-device-information acknowledgements report SUCCESS or
                    // FAILURE only through OnReplyOnCommandArrived.
                    isValid = (ReceiveData[3] == Check_code_caculate(ReceiveData, 3)) && ReceiveData[2] == 0x00;
                    if (null != OnReplyOnCommandArrived)
                    {
                        HIDRelyMessage message;
                        if (isValid)
                        {
                            message = new HIDRelyMessage(true, (string)Application.Current.FindResource("SUCCESS"));
                        }
                        else
                        {
                            message = new HIDRelyMessage(false, (string)Application.Current.FindResource("FAILURE"));
                        }
                        OnReplyOnCommandArrived(this, message);
                    }
                    break;
                case SET_DEVICE_INFORMATION_TAG:
                    isValid = (ReceiveData[3] == Check_code_caculate(ReceiveData, 3)) && ReceiveData[2] == 0x00;
                    if (null != OnReplyOnCommandArrived)
                    {
                        HIDRelyMessage message;
                        if (isValid)
                        {
                            message = new HIDRelyMessage(true, (string)Application.Current.FindResource("SUCCESS"));
                        }
                        else
                        {
                            message = new HIDRelyMessage(false, (string)Application.Current.FindResource("FAILURE"));
                        }
                        OnReplyOnCommandArrived(this, message);
                    }
                    break;
                case GET_DATA_TAG:
                    // Data reply: the checksum at byte 60 covers bytes 0-59, which include the
                    // record count in byte 59.
                    isValid = (ReceiveData[60] == Check_code_caculate(ReceiveData, 60)) && ReceiveData[2] == 0x00;
                    if (null != OnDeviceDataArrived)
                    {
                        if (isValid)
                        {
                            List<DataModel> dataList = new List<DataModel>();
                            DataModel dataModel;
                            // Byte 59 gives the record count. Record i holds two 16-bit values at
                            // bytes 7+4i and 9+4i, so bytes 7 to 58 carry up to 13 records. Every
                            // record gets the same 32-bit little-endian value from bytes 3 to 6.
                            for (int i = 0; i < ReceiveData[59]; i++)
                            {
                                dataModel = new DataModel(ReceiveData[3] | (ReceiveData[4] << 8) | (ReceiveData[5] << 16) | (ReceiveData[6] << 24), ConvertByteToDecimal(ReceiveData, 7 + i * 4), ConvertByteToDecimal(ReceiveData, 9 + i * 4));
                                dataList.Add(dataModel);
                            }
                            OnDeviceDataArrived(this, dataList);
                        }
                        else
                        {
                            if (null != OnReplyOnCommandArrived)
                            {
                                HIDRelyMessage message = new HIDRelyMessage(false, (string)Application.Current.FindResource("FAILURE"));
                                OnReplyOnCommandArrived(this, message);
                            }
                        }
                    }
                    break;
                case CLEAR_DATA_TAG:
                    // The clear acknowledgement is one byte longer, with its checksum at byte 4
                    // covering bytes 0-3. Failure uses the ERROR_NOT_CLEAR text instead of
                    // FAILURE.
                    isValid = (ReceiveData[4] == Check_code_caculate(ReceiveData, 4)) && ReceiveData[2] == 0x00;
                    if (null != OnReplyOnCommandArrived)
                    {
                        HIDRelyMessage message = new HIDRelyMessage(isValid, (string)Application.Current.FindResource(isValid ? "SUCCESS" : "ERROR_NOT_CLEAR"));
                        OnReplyOnCommandArrived(this, message);
                    }
                    break;
                case MODIFY_DATA_TAG:
                    break;
                case STOP_RECORDING_TAG:
                    // This is the same four-byte acknowledgement check as for the other set
                    // commands.
                    isValid = (ReceiveData[3] == Check_code_caculate(ReceiveData, 3)) && ReceiveData[2] == 0x00;
                    if (null != OnReplyOnCommandArrived)
                    {
                        HIDRelyMessage message;
                        if (isValid)
                        {
                            message = new HIDRelyMessage(true, (string)Application.Current.FindResource("SUCCESS"));
                        }
                        else
                        {
                            message = new HIDRelyMessage(false, (string)Application.Current.FindResource("FAILURE"));
                        }
                        OnReplyOnCommandArrived(this, message);
                    }
                    break;
                // Replies with unknown tags are ignored, and no reply event is raised.
                default:
                    break;
            }
        }

        #endregion

        #region 内部函数

        /// <summary>
        /// 求异或校验
        /// </summary>
        static byte Check_code_caculate(byte[] data, int size)
        {
            // XOR of data[0] through data[size-1]. For bytes 0xAA, 0x05, 0x10 the result is 0xAF
            // and then 0xBF. A size of zero returns 0.
            byte checksum = 0;
            for (int i = 0; i < size; i++) checksum = (byte)(checksum ^ data[i]);
            return checksum;
        }

        /// <summary>
        /// 检查HID设备
        /// </summary>
        bool CheckHIDDeviceFirst()
        {
            // Runs before each command. When the device is missing, it raises a NO_DEVICE reply if
            // anyone listens and tells the caller to stop.
            if (null == _usbHidPort || !_isSpecifiedDeviceExist)
            {
                if (null != OnReplyOnCommandArrived)
                {
                    HIDRelyMessage message = new HIDRelyMessage(false, (string)Application.Current.FindResource("NO_DEVICE"));
                    OnReplyOnCommandArrived(this, message);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// bool转byte
        /// </summary>
        static byte BoolToByte(bool b)
        {
            return (b ? POSSITIVE : NEGATIVE);
        }

        /// <summary>
        /// byte转bool
        /// </summary>
        static bool ByteToBool(byte[] data, int offset)
        {
            return data[offset] == POSSITIVE ? true : false;
        }

        /// <summary>
        /// 从包里拿到时间
        /// </summary>
        static DateTime GetDateTimeFromPacket(byte[] data, int offset)
        {
            // DateTime.Now is the fallback when the six bytes do not form a valid date, such as
            // month 0 or April 31. In that case the constructor throws and the exception is
            // dropped.
            DateTime dateTime = DateTime.Now;
            try
            {
                // The year is one byte counted from 1900, so 124 gives 2024 and the range is
                // 1900-2155. The next five bytes are month, day, hour, minute and second.
                dateTime = new DateTime(data[offset] + 1900, data[offset + 1], data[offset + 2], data[offset + 3], data[offset + 4], data[offset + 5]);
            }
            catch (System.Exception e)
            {

            }
            return dateTime;
        }

        /// <summary>
        /// 从包里拿浮点数
        /// </summary>
        static decimal ConvertByteToDecimal(byte[] data, int offset)
        {
            // Two bytes, least significant first, form a signed count of tenths. 0xE7, 0x00 is 231
            // and gives 23.1. 0x9C, 0xFF is -100 as a short and gives -10.0.
            short tenths = (short)((data[offset + 1] << 8) + data[offset]);
            return Convert.ToDecimal(tenths / 10.0f);
        }
        #endregion

        #region 命令队列
        /// <summary>
        /// 获取设备信息
        /// </summary>
        public void GetDeviceInformation()
        {
            // Every get command sends the same four-byte frame: start tag, command tag, the
            // checksum of those two, and stop tag. Here 0xAA XOR 0x01 puts 0xAB in byte 2.
            if (!CheckHIDDeviceFirst()) { return; }
            //====================================
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = GET_DEVICE_INFORMATION_TAG;
            SendDataBuffer[2] = Check_code_caculate(SendDataBuffer, 2);
            SendDataBuffer[3] = STOP_TAG;
            //====================================
            SendDataPackage();
        }

        /// <summary>
        /// 设置设备信息
        /// </summary>
        public void SetDeviceInformation(DeviceInformationModel deviceInformationModel)
        {
            if (!CheckHIDDeviceFirst()) { return; }
            //======================================
            byte[] serialNumber = System.Text.Encoding.ASCII.GetBytes(deviceInformationModel.SerialNumber);
            // A serial number shorter than seven ASCII bytes is rejected silently, with no reply
            // event. Up to eight bytes are sent, and any beyond that are dropped.
            if (serialNumber.Length < 7) return;

            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = SET_DEVICE_INFORMATION_TAG;
            SendDataBuffer[4] = BoolToByte(deviceInformationModel.IsTestMode);
            SendDataBuffer[6] = (byte)(deviceInformationModel.DeviceType);
            // The year is sent counted from 1900, the inverse of GetDateTimeFromPacket, so 2024
            // becomes 124.
            SendDataBuffer[7] = (byte)(deviceInformationModel.ManufactureDateTime.Year - 1900);
            SendDataBuffer[8] = (byte)(deviceInformationModel.ManufactureDateTime.Month);
            SendDataBuffer[9] = (byte)(deviceInformationModel.ManufactureDateTime.Day);
            SendDataBuffer[10] = (byte)(deviceInformationModel.ManufactureDateTime.Hour);
            SendDataBuffer[11] = (byte)(deviceInformationModel.ManufactureDateTime.Minute);
            SendDataBuffer[12] = (byte)(deviceInformationModel.ManufactureDateTime.Second);
            SendDataBuffer[19] = (deviceInformationModel.Calibration1);
            SendDataBuffer[20] = (deviceInformationModel.Calibration2);
            SendDataBuffer[21] = (deviceInformationModel.Calibration3);
            SendDataBuffer[22] = (deviceInformationModel.Calibration4);
            SendDataBuffer[23] = (deviceInformationModel.Calibration5);
            SendDataBuffer[24] = (deviceInformationModel.Calibration6);
            // Zeroing all eight serial bytes first pads a seven-byte serial with a NUL, which the
            // reply decoder strips again.
            for (int i = 0; i < 8; i++) SendDataBuffer[25 + i] = 0;
            for (int i = 0; i < 8 && i < serialNumber.Length; i++) SendDataBuffer[25 + i] = serialNumber[i];
            // The stop tag at byte 35 lies outside the checksum range, so writing it before
            // computing byte 34 does not change the checksum.
            SendDataBuffer[35] = STOP_TAG;
            SendDataBuffer[34] = Check_code_caculate(SendDataBuffer, 34);

            //======================================
            SendDataPackage();
        }

        /// <summary>
        /// 获取设备运行状态
        /// </summary>
        public void GetRunningInformation()
        {
            if (!CheckHIDDeviceFirst()) { return; }
            //====================================
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = GET_RUNNING_INFORMATION_TAG;
            SendDataBuffer[2] = Check_code_caculate(SendDataBuffer, 2);
            SendDataBuffer[3] = STOP_TAG;
            //====================================
            SendDataPackage();
        }

        /// <summary>
        /// 获取配置信息
        /// </summary>
        public void GetConfiguration()
        {
            if (!CheckHIDDeviceFirst()) { return; }
            //====================================
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = GET_CONFIGURATION_TAG;
            SendDataBuffer[2] = Check_code_caculate(SendDataBuffer, 2);
            SendDataBuffer[3] = STOP_TAG;
            //====================================
            SendDataPackage();
        }

        /// <summary>
        /// 设置配置信息
        /// </summary>
        public void SetConfiguration(ConfigurationModel configurationModel)
        {
            if (!CheckHIDDeviceFirst()) { return; }
            //====================================
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = SET_CONFIGURATION_TAG;
            SendDataBuffer[7] = (byte)(configurationModel.ConfiguratedTime.Year - 1900);
            SendDataBuffer[8] = (byte)(configurationModel.ConfiguratedTime.Month);
            SendDataBuffer[9] = (byte)(configurationModel.ConfiguratedTime.Day);
            SendDataBuffer[10] = (byte)(configurationModel.ConfiguratedTime.Hour);
            SendDataBuffer[11] = (byte)(configurationModel.ConfiguratedTime.Minute);
            SendDataBuffer[12] = (byte)(configurationModel.ConfiguratedTime.Second);
            // Each limit is multiplied by ten, truncated to int and stored low byte first, the
            // inverse of ConvertByteToDecimal. 25.5 gives 255 as 0xFF, 0x00, and -10.0 gives -100
            // as 0x9C, 0xFF.
            SendDataBuffer[13] = (byte)((int)(configurationModel.HighLimitTemperature1 * 10));
            SendDataBuffer[14] = (byte)((int)(configurationModel.HighLimitTemperature1 * 10) >> 8);
            SendDataBuffer[15] = (byte)((int)(configurationModel.LowLimitTemperature1 * 10));
            SendDataBuffer[16] = (byte)((int)(configurationModel.LowLimitTemperature1 * 10) >> 8);
            SendDataBuffer[17] = (byte)((int)(configurationModel.HighLimitTemperature2 * 10));
            SendDataBuffer[18] = (byte)((int)(configurationModel.HighLimitTemperature2 * 10) >> 8);
            SendDataBuffer[19] = (byte)((int)(configurationModel.LowLimitTemperature2 * 10));
            SendDataBuffer[20] = (byte)((int)(configurationModel.LowLimitTemperature2 * 10) >> 8);
            SendDataBuffer[21] = (byte)((int)(configurationModel.HighLimitHumidity1 * 10));
            SendDataBuffer[22] = (byte)((int)(configurationModel.HighLimitHumidity1 * 10) >> 8);
            SendDataBuffer[23] = (byte)((int)(configurationModel.LowLimitHumidity1 * 10));
            SendDataBuffer[24] = (byte)((int)(configurationModel.LowLimitHumidity1 * 10) >> 8);
            SendDataBuffer[25] = (byte)((int)(configurationModel.HighLimitHumidity2 * 10));
            SendDataBuffer[26] = (byte)((int)(configurationModel.HighLimitHumidity2 * 10) >> 8);
            SendDataBuffer[27] = (byte)((int)(configurationModel.LowLimitHumidity2 * 10));
            SendDataBuffer[28] = (byte)((int)(configurationModel.LowLimitHumidity2 * 10) >> 8);
            SendDataBuffer[30] = BoolToByte(configurationModel.IsFahrenheit);
            // Note and delay start time are sent as 32-bit little-endian values in bytes 31-34 and
            // 35-38.
            SendDataBuffer[31] = (byte)(configurationModel.Note);
            SendDataBuffer[32] = (byte)(configurationModel.Note >> 8);
            SendDataBuffer[33] = (byte)(configurationModel.Note >> 16);
            SendDataBuffer[34] = (byte)(configurationModel.Note >> 24);
            SendDataBuffer[35] = (byte)(configurationModel.DelayStartTime);
            SendDataBuffer[36] = (byte)(configurationModel.DelayStartTime >> 8);
            SendDataBuffer[37] = (byte)(configurationModel.DelayStartTime >> 16);
            SendDataBuffer[38] = (byte)(configurationModel.DelayStartTime >> 24);
            // Combines the two alarm switches into one byte: 0 when alarms are off whatever the
            // sound flag, 2 with sound, and 1 without. GET_CONFIGURATION decodes the same values.
            if (!configurationModel.AlarmEnbled) SendDataBuffer[39] = 0;
            else if (configurationModel.SoundAlarmEnbled) SendDataBuffer[39] = 2;
            else SendDataBuffer[39] = 1;
            // The alarm interval is written little-endian in bytes 41-44, where the reply decoder
            // reads it back.
            SendDataBuffer[41] = (byte)(configurationModel.IntervalOfAlarm);
            SendDataBuffer[42] = (byte)(configurationModel.IntervalOfAlarm >> 8);
            SendDataBuffer[43] = (byte)(configurationModel.IntervalOfAlarm >> 16);
            SendDataBuffer[44] = (byte)(configurationModel.IntervalOfAlarm >> 24);
            SendDataBuffer[45] = (byte)(configurationModel.AlarmMode);
            SendDataBuffer[46] = configurationModel.TimeZone;
            SendDataBuffer[47] = BoolToByte(configurationModel.IsDisableStopFunction);
            SendDataBuffer[48] = BoolToByte(configurationModel.IsMarkEventEnabled);

            // Only Continuous_FIFO sends 1. Every other mode sends 0, which the decoder reads back
            // as Stop_Recording.
            if (configurationModel.RecordMode == RecordMode.Continuous_FIFO)
                SendDataBuffer[49] = 1;
            else
                SendDataBuffer[49] = 0;
            SendDataBuffer[50] = BoolToByte(configurationModel.IsExternalSensorEnabled);
            SendDataBuffer[51] = BoolToByte(configurationModel.IsDisplayDuration);

            // The checksum at byte 59 covers bytes 0-58, and the stop tag sits after it at byte
            // 60.
            SendDataBuffer[60] = STOP_TAG;
            SendDataBuffer[59] = Check_code_caculate(SendDataBuffer, 59);
            //====================================
            SendDataPackage();
        }

        /// <summary>
        /// 获取备注信息
        /// </summary>
        public void GetRemark()
        {
            if (!CheckHIDDeviceFirst()) { return; }
            //====================================
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = GET_REMARK_TAG;
            SendDataBuffer[2] = Check_code_caculate(SendDataBuffer, 2);
            SendDataBuffer[3] = STOP_TAG;
            //====================================
            SendDataPackage();
        }

        /// <summary>
        /// 设置备注信息
        /// </summary>
        public void SetRemark(string remark)
        {
            if (!CheckHIDDeviceFirst()) { return; }
            //====================================
            byte[] remarkBytes = System.Text.Encoding.ASCII.GetBytes(remark);
            // An empty remark sends nothing and raises no reply. Characters outside ASCII have
            // already been encoded as '?'.
            if (remarkBytes.Length == 0) return;

            int len;
            // Remarks longer than 50 bytes are cut to 50.
            if (remarkBytes.Length >= 50) len = 50;
            else len = remarkBytes.Length;

            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = SET_REMARK_TAG;
            // The 50-byte field at bytes 7-56 is pre-filled with spaces (32), so "abc" is sent
            // followed by 47 spaces.
            for (int i = 7; i < 57; i++) SendDataBuffer[i] = 32;
            for (int i = 0; i < len; i++) SendDataBuffer[i + 7] = remarkBytes[i];
            // The checksum at byte 57 covers bytes 0-56, and the stop tag is at byte 58.
            SendDataBuffer[58] = STOP_TAG;
            SendDataBuffer[57] = Check_code_caculate(SendDataBuffer, 57);
            //====================================
            SendDataPackage();
        }

        /// <summary>
        /// 获取测量数据
        /// </summary>
        public void GetData(int offset, int size)
        {
            if (!CheckHIDDeviceFirst()) return;
            //=========
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = GET_DATA_TAG;
            SendDataBuffer[2] = 0x00;
            // The offset is sent most significant byte first, unlike the little-endian fields in
            // the replies: 0x00010203 becomes 00 01 02 03.
            SendDataBuffer[3] = (byte)(offset >> 24);
            SendDataBuffer[4] = (byte)(offset >> 16);
            SendDataBuffer[5] = (byte)(offset >> 8);
            SendDataBuffer[6] = (byte)(offset);
            // Only the low byte of size is sent, so 300 becomes 44.
            SendDataBuffer[7] = (byte)size;
            // Here the checksum covers bytes 0-7, including the explicit zero in byte 2, and the
            // stop tag follows at byte 9.
            SendDataBuffer[8] = Check_code_caculate(SendDataBuffer, 8);
            SendDataBuffer[9] = STOP_TAG;
            //=========
            SendDataPackage();
        }

        /// <summary>
        /// 清除测量数据
        /// </summary>
        public void ClearData()
        {
            if (!CheckHIDDeviceFirst()) return;
            //=========
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = CLEAR_DATA_TAG;
            // This uses the same four-byte request frame as the get commands. ParseDataPackage
            // checks the reply's checksum at byte 4.
            SendDataBuffer[2] = Check_code_caculate(SendDataBuffer, 2);
            SendDataBuffer[3] = STOP_TAG;
            //=========
            SendDataPackage();
        }

        /// <summary>
        /// 修改测量数据
        /// </summary>
        public void ModifyData(int offset,DataModel data)
        {
            if (!CheckHIDDeviceFirst()) return;
        }

        /// <summary>
        /// 停止记录
        /// </summary>
        public void StopRecording()
        {
            if (!CheckHIDDeviceFirst()) { return; }
            //==============
            SendDataBuffer[0] = START_TAG;
            SendDataBuffer[1] = STOP_RECORDING_TAG;
            // This uses the same four-byte frame, and the acknowledgement arrives through
            // OnReplyOnCommandArrived.
            SendDataBuffer[2] = Check_code_caculate(SendDataBuffer, 2);
            SendDataBuffer[3] = STOP_TAG;

            SendDataPackage();
        }

        /// <summary>
        /// 获取设备状态
        /// </summary>
        public void GetDeviceStatus()
        {
            if (!CheckHIDDeviceFirst()) { return; }
            //====================================
            SendDataBuffer[0] = START_TAG;
            // GET_DEVICE_STATUS_TAG is 0x00, so the checksum equals the start tag, 0xAA.
            SendDataBuffer[1] = GET_DEVICE_STATUS_TAG;
            SendDataBuffer[2] = Check_code_caculate(SendDataBuffer, 2);
            SendDataBuffer[3] = STOP_TAG;
            //====================================
            SendDataPackage();
        }

        #endregion
        #region 系统函数    

        /// <summary>
        /// 手动刷新设备
        /// </summary>
        public void FlushDevice()
        {
            // Re-runs the same presence check that the generic arrival and removal handlers use.
            _usbHidPort.CheckDevicePresent();
        }
        #endregion
        #region 静态变量
        /// <summary>
        /// One 64-byte frame shared by all instances and commands and never cleared. Each command
        /// overwrites only the positions it sets, and the rest keep the values left by earlier
        /// commands.
        /// </summary>
        static byte[] SendDataBuffer = new byte[64];

        /// <summary>
        /// Grows by eight bytes per received report and is reset to empty after each 64-byte frame
        /// is parsed.
        /// </summary>
        static byte[] RecieveDataBuffer = new byte[0];

        /// <summary>
        /// Set and cleared only by the specified-device callbacks. It starts false, so commands are
        /// refused until the device has been reported.
        /// </summary>
        static bool _isSpecifiedDeviceExist = false;//指定设备是否已连接

        /// <summary>
        /// Assigned by the constructor and null until then, which HIDEventHandle and
        /// SendDataPackage check for.
        /// </summary>
        private static UsbHidPort _usbHidPort;
        #endregion
    }
}
