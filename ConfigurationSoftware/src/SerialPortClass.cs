/*
 * Wraps a serial port for talking to a device: the constructor configures it, openPort and
 * closePort manage it, SendData writes without waiting, and SendCommand writes a request and then
 * polls for a reply of a fixed length. The port object is static, so all instances share it and
 * the newest constructor call decides which port they use. Static helpers convert bytes to and
 * from hex text, and GetTargetDevice finds matching COM port names through WMI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Management;
using System.Threading;

namespace ConfigurationSoftware
{
    public class SerialPortClass
    {
        private static SerialPort _serialPort = null;
        /// <summary>
        /// 名称
        /// </summary>
        private string portName;
        /// <summary>
        /// 名称属性，用于获取/设置虚拟串口的属性
        /// </summary>
        public string PortName
        {
            get
            {
                return _serialPort.PortName;
            }
            set
            {
                _serialPort.PortName = value;
                portName = value;
            } 
        }

        /// <summary>
        /// SendCommand sets this while it waits for a reply, and both SendData overloads do nothing
        /// while it is true, so their writes cannot mix into a pending reply on this instance.
        /// </summary>
        public bool ReceiveEventFlag = false;   //接收数据

        public SerialPortClass(string comPortName)
        {
            _serialPort = new SerialPort(comPortName);
            _serialPort.PortName = comPortName;
            // Line settings are 115200 baud, 8 data bits, no parity, one stop bit and no flow
            // control, with DTR and RTS asserted; reads give up after 2000 ms.
            _serialPort.BaudRate = 115200;
            _serialPort.Parity = Parity.None;
            _serialPort.DataBits = 8;
            _serialPort.StopBits = StopBits.One;
            _serialPort.Handshake = Handshake.None;
            _serialPort.DtrEnable = true;
            _serialPort.RtsEnable = true;
            _serialPort.ReadTimeout = 2000;
            _serialPort.ReceivedBytesThreshold = 1;
        }
        /// <summary>
        /// 端口使能，功能：打开已经配置的虚拟端口
        /// </summary>
        /// <returns>使能标记</returns>
        public bool openPort()
        {
            bool state = false;
            // Closing first lets the same call reopen a port that is already open; any open error,
            // such as a busy or missing port, gives false.
            if (_serialPort.IsOpen) _serialPort.Close();    //如果端口打开就先关闭
            try
            {
                _serialPort.Open();                         //重新打开虚拟端口
                state = true;                               //返回成功状态
            }
            catch (Exception)
            {
            }
            return state;
        }
        public void closePort()
        {
            try
            {
                if (_serialPort.IsOpen) _serialPort.Close();    //如果端口打开就先关闭
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// 虚拟端口发送字符串，发送String
        /// </summary>
        /// <param name="data">字符串</param>
        public void SendData(string data)
        {
            if (ReceiveEventFlag == true)
            { }
            else
            {
                // A closed port drops the text silently, and unlike the byte overload, an
                // exception from Write is not caught here.
                if (_serialPort.IsOpen)                     //如果端口打开
                {
                    _serialPort.Write(data);                //发送数据
                }
            }
        }
        /// <summary>
        /// 虚拟端口发送字节流，发送Bytes[]
        /// </summary>
        /// <param name="data">字节流</param>
        public void SendData(byte[] data, int offset, int count)
        {
            if (ReceiveEventFlag == true)
            { }
            else
            {
                try
                {
                    if (_serialPort.IsOpen)
                    {
                        _serialPort.Write(data, offset, count);
                    }
                }
                catch (Exception)
                { 
                }
            }
        }

        //发送指令，并读取应答
        /// <summary>
        /// 虚拟端口发送流-接收流，发送Bytes[],并和接收Bytes[]
        /// </summary>
        /// <param name="SendData">发送流</param>
        /// <param name="ReceiveData">接收流</param>
        /// <param name="Overtime">超时设置：一共分析10ms*Overtime</param>
        /// <returns>返回实际收到的数据</returns>
        public int SendCommand(byte[] SendData, ref byte[] ReceiveData, int Overtime)   //SendData是发送的指令字节，ReceiveData是应答字节
        {
            int i;
            int Result;
            if (_serialPort.IsOpen)
            {
                try
                {
                    ReceiveEventFlag = true;
                    // Discarding stale input makes the byte counts below reflect only the reply to
                    // this command.
                    _serialPort.DiscardInBuffer();
                    _serialPort.Write(SendData, 0, SendData.Length);
                    i = 0;
                    Result = 0;
                    Thread.Sleep(10);
                    // The wait ends once ReceiveData.Length bytes are buffered or after Overtime
                    // checks 10 ms apart; with Overtime 50 the worst case is about 10 + 50×10 =
                    // 510 ms.
                    while ((i++) < Overtime)
                    {
                        if (_serialPort.BytesToRead >= ReceiveData.Length) break;
                        Thread.Sleep(10);
                    }
                  
                    // A full reply fills ReceiveData and a short one reads only what arrived, so
                    // the result can be less than ReceiveData.Length and the caller has to check
                    // it.
                    if (_serialPort.BytesToRead >= ReceiveData.Length)
                    {
                        Result = _serialPort.Read(ReceiveData, 0, ReceiveData.Length);
                    }
                    else
                    {
                        Result = _serialPort.Read(ReceiveData, 0, _serialPort.BytesToRead);
                    }
                    ReceiveEventFlag = false;
                    return Result;
                }
                catch (Exception)
                {
                    ReceiveEventFlag = false;
                }
            }
            // -1 means the port was closed or an exception occurred while writing or reading.
            return -1;
        }

        public static string ByteToString(byte[] InBytes)
        {
            string StringOut = "";
            foreach (byte InByte in InBytes)
            {
                // Each byte becomes two uppercase hex digits plus a space, so {0x0A, 0xFF} gives
                // "0A FF ", and an empty array gives "".
                StringOut = StringOut + String.Format("{0:X2} ", InByte);
            }
            return StringOut;
        }
        public static byte[] StringToByte(string InString)
        {
            string[] ByteStrings;
            // Empty tokens from a trailing or doubled space, as ByteToString leaves, are skipped.
            ByteStrings = InString.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            byte[] ByteOut;
            ByteOut = new byte[ByteStrings.Length];
            for (int i = 0; i <= ByteStrings.Length - 1; i++)
            {
                // Each token is parsed as hex, so "0A" gives 10; a token above FF or with non-hex
                // characters throws.
                ByteOut[i] = Byte.Parse(ByteStrings[i], System.Globalization.NumberStyles.HexNumber);
            }
            return ByteOut;
        }

        /// <summary>
        /// 字符转16进制格式
        /// </summary>
        /// <param name="hexString">需转换字符串</param>
        /// <returns>16进制格式字符</returns>
        public static byte[] strToToHexByte(string hexString)
        {
            hexString = hexString.Replace(" ", "");
            // An odd count of digits gets a space appended, which is trimmed from the last pair, so
            // the lone last digit is a byte of its own.
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2).Trim(), 16);
            return returnBytes;
        }

        /// <summary>
        /// 将16进制格式转化为字符串
        /// </summary>
        /// <param name="bytes">收到的字节数组</param>
        /// <returns>返回转化的结果</returns>
        public static string byteToHexStr(byte[] bytes)
        {
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Digits are joined with no separator, so {0x0A, 0xFF} gives "0AFF", the form
                    // strToToHexByte reads back; null gives "".
                    returnStr += bytes[i].ToString("X2");
                }
            }
            return returnStr;
        }

        /// <summary>
        /// 获取目标设备
        /// </summary>
        public static List<string> GetTargetDevice()
        {
            List<string> list = new List<string>();
            try
            {
                // WMI's Win32_PnPEntity class lists Plug and Play devices, and each one is checked
                // by its Name, Manufacturer and DeviceID properties.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_PnPEntity"))
                {
                    ManagementObjectCollection collection = searcher.Get();
                    foreach (ManagementObject device in collection)
                    {
                        if ((device.Properties["Name"].Value != null))
                        {
                            string name = device.Properties["Name"].Value.ToString();
                            if (name.Contains("COM"))
                            {
                                // A device is kept only if its name contains COM, its manufacturer
                                // contains NXP and its DeviceID contains both 1FC9 and 009E; a
                                // null Manufacturer converts to an empty string and fails.
                                if (Convert.ToString(device.Properties["Manufacturer"].Value).Contains("NXP") && device.Properties["DeviceID"].Value.ToString().Contains("1FC9") && device.Properties["DeviceID"].Value.ToString().Contains("009E"))
                                {
                                    // The regex keeps the text inside the name's parentheses, so
                                    // "USB Serial Device (COM5)" gives "COM5".
                                    list.Add(Regex.Replace(name, @"(.*\()(.*)(\).*)", "$2"));
                                }
                            }
                        }

                    }
                    searcher.Dispose();
                }
            }
            catch
            {

            }
            // An exception, for example from WMI, ends the scan, and the names found so far are
            // returned.
            return list;
        }

    }
}
