// Stand-in for the data-logger device: a USB HID logger (vendor 0x1FC9, product 0x0090, 9-byte
// reports) that no machine here has. It answers UsbLibrary.HIDService's 64-byte commands from its
// own state; its readings are handed to it by its caller.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using HidSharp;

namespace Stubs
{
    public class LoggerDevice : HidDevice
    {
        private const int ReportLength = 9;
        private const byte Stop = 0x00, Recording = 0x01, DelayStart = 0x02, TimedStart = 0x03;

        private readonly object sync = new object();
        private readonly List<short[]> readings = new List<short[]>();
        // The last configuration and timed start commands, kept as they came: their replies hold
        // the same fields at the same places.
        private readonly byte[] configuration = new byte[64];
        private readonly byte[] timedStart = new byte[64];
        private readonly byte[] information = new byte[64];
        private readonly byte[] remark = Enumerable.Repeat((byte)0x20, 50).ToArray();
        private byte status = Recording;
        private DateTime started = DateTime.Now;
        private byte[] pin;
        private bool locked;
        private bool unplugged;
        private LoggerStream stream;

        public LoggerDevice()
        {
            PutDate(configuration, 7, DateTime.Now);
            configuration[31] = 60; // one reading a minute
            PutDate(information, 7, DateTime.Now);
            Encoding.ASCII.GetBytes("V1.0").CopyTo(information, 13);
            Encoding.ASCII.GetBytes("T0000001").CopyTo(information, 25);
        }

        public void AddReading(decimal value1, decimal value2)
        {
            lock (sync)
            {
                readings.Add(new[] { (short)(value1 * 10), (short)(value2 * 10) });
            }
        }

        /// <summary>Pulls the logger out: its stream fails and it can no longer be opened.</summary>
        public void Unplug()
        {
            unplugged = true;
            if (stream != null)
            {
                stream.Dispose();
            }
        }

        public override string DevicePath { get { return "stub:logger"; } }
        public override int VendorID { get { return 0x1FC9; } }
        public override int ProductID { get { return 0x0090; } }
        public override int ReleaseNumberBcd { get { return 0x0100; } }
        public override int GetMaxInputReportLength() { return ReportLength; }
        public override int GetMaxOutputReportLength() { return ReportLength; }
        /// <summary>
        /// Fixed at 0 here, while HidSharp's devices read the feature report length from the
        /// device's report descriptor.
        /// </summary>
        public override int GetMaxFeatureReportLength() { return 0; }
        public override string GetFileSystemName() { return DevicePath; }

        protected override DeviceStream OpenDeviceDirectly(OpenConfiguration openConfig)
        {
            if (unplugged)
            {
                throw new IOException("The logger is unplugged.");
            }
            stream = new LoggerStream(this);
            return stream;
        }

        /// <summary>Answers one 64-byte command with a 64-byte reply.</summary>
        internal byte[] Answer(byte[] command)
        {
            lock (sync)
            {
                byte tag = command[1];
                var reply = new byte[64];
                reply[0] = 0x55;
                reply[1] = tag;
                int check;
                if (!CommandChecks.TryGetValue(tag, out check) || command[0] != 0xAA ||
                    command[check] != Xor(command, check) || command[check + 1] != 0x55)
                {
                    reply[2] = 0x01;
                    return Seal(reply, 3);
                }
                switch (tag)
                {
                    case 0x00:
                        reply[3] = 1;
                        reply[4] = status;
                        reply[5] = (byte)(AlarmBits() == 0 ? 0 : 1);
                        reply[6] = 100;
                        PutDate(reply, 7, DateTime.Now);
                        Encoding.ASCII.GetBytes("LOGGER".PadRight(20)).CopyTo(reply, 13);
                        PutInt32(reply, 33, readings.Count);
                        return Seal(reply, 39);
                    case 0x01:
                        Array.Copy(information, 4, reply, 4, 29);
                        reply[3] = 1;
                        reply[35] = (byte)(locked ? 1 : 0);
                        return Seal(reply, 36);
                    case 0x02:
                        Array.Copy(configuration, 7, reply, 7, 45);
                        reply[3] = 1;
                        reply[6] = (byte)(status == Stop ? 3 : status == Recording ? 2 : 1);
                        return Seal(reply, 59);
                    case 0x03:
                        remark.CopyTo(reply, 7);
                        return Seal(reply, 57);
                    case 0x04:
                        RunningInformation(reply);
                        return Seal(reply, 51);
                    case 0x05:
                        command.CopyTo(configuration, 0);
                        started = DateTime.Now;
                        status = BitConverter.ToInt32(command, 35) > 0 ? DelayStart : Recording;
                        break;
                    case 0x06:
                        Array.Copy(command, 7, remark, 0, 50);
                        break;
                    case 0x07:
                        information[4] = command[4];
                        information[6] = command[6];
                        Array.Copy(command, 7, information, 7, 6);
                        Array.Copy(command, 19, information, 19, 14);
                        break;
                    case 0x08:
                        GetData(command, reply);
                        return Seal(reply, 60);
                    case 0x09:
                        readings.Clear();
                        return Seal(reply, 4);
                    case 0x0b:
                        status = Stop;
                        break;
                    case 0x0c:
                        if (locked && !command.Skip(2).Take(5).SequenceEqual(pin))
                        {
                            reply[2] = 0x01;
                        }
                        else
                        {
                            locked = false;
                        }
                        break;
                    case 0x0d:
                        pin = command.Skip(2).Take(5).ToArray();
                        locked = true;
                        break;
                    case 0x0e:
                        command.CopyTo(timedStart, 0);
                        if (command[13] == 1)
                        {
                            status = TimedStart;
                        }
                        break;
                }
                return Seal(reply, 3);
            }
        }

        // Where each command carries its check byte; the stop byte follows it.
        private static readonly Dictionary<byte, int> CommandChecks = new Dictionary<byte, int>
        {
            { 0x00, 2 }, { 0x01, 2 }, { 0x02, 2 }, { 0x03, 2 }, { 0x04, 2 }, { 0x09, 2 }, { 0x0b, 2 },
            { 0x05, 59 }, { 0x0e, 59 }, { 0x06, 57 }, { 0x07, 34 }, { 0x08, 8 }, { 0x0c, 7 }, { 0x0d, 7 }
        };

        private void RunningInformation(byte[] reply)
        {
            reply[3] = AlarmBits();
            PutDate(reply, 7, started);
            PutInt32(reply, 13, readings.Count);
            if (readings.Count > 0)
            {
                var temperatures = readings.Select(r => r[0]).ToList();
                var humidities = readings.Select(r => r[1]).ToList();
                PutStatistics(reply, 21, temperatures);
                // Mean kinetic temperature, with an activation energy over the gas constant of
                // 10000 K.
                double mean = temperatures.Average(t => Math.Exp(-10000.0 / (t / 10.0 + 273.15)));
                PutInt16(reply, 27, (short)Math.Round((-10000.0 / Math.Log(mean) - 273.15) * 10));
                PutStatistics(reply, 37, humidities);
            }
            if (status == DelayStart)
            {
                int left = BitConverter.ToInt32(configuration, 35) - (int)(DateTime.Now - started).TotalMinutes;
                reply[49] = (byte)(Math.Max(left, 0) >> 8);
                reply[50] = (byte)Math.Max(left, 0);
            }
        }

        private void GetData(byte[] command, byte[] reply)
        {
            int offset = command[3] << 24 | command[4] << 16 | command[5] << 8 | command[6];
            int count = Math.Max(0, Math.Min(Math.Min((int)command[7], 13), readings.Count - offset));
            PutInt32(reply, 3, offset);
            for (int i = 0; i < count; i++)
            {
                PutInt16(reply, 7 + 4 * i, readings[offset + i][0]);
                PutInt16(reply, 9 + 4 * i, readings[offset + i][1]);
            }
            reply[59] = (byte)count;
        }

        // Bit 0: a temperature outside its limits, bit 1: a humidity outside its limits, while the
        // alarm is on.
        private byte AlarmBits()
        {
            if (configuration[39] == 0)
            {
                return 0;
            }
            byte bits = 0;
            if (readings.Any(r => r[0] > BitConverter.ToInt16(configuration, 13) || r[0] < BitConverter.ToInt16(configuration, 15)))
            {
                bits |= 0x01;
            }
            if (readings.Any(r => r[1] > BitConverter.ToInt16(configuration, 21) || r[1] < BitConverter.ToInt16(configuration, 23)))
            {
                bits |= 0x02;
            }
            return bits;
        }

        private static void PutStatistics(byte[] data, int offset, List<short> values)
        {
            PutInt16(data, offset, values.Max());
            PutInt16(data, offset + 2, values.Min());
            PutInt16(data, offset + 4, (short)Math.Round(values.Average(v => (double)v)));
        }

        private static void PutInt16(byte[] data, int offset, short value)
        {
            BitConverter.GetBytes(value).CopyTo(data, offset);
        }

        private static void PutInt32(byte[] data, int offset, int value)
        {
            BitConverter.GetBytes(value).CopyTo(data, offset);
        }

        private static void PutDate(byte[] data, int offset, DateTime time)
        {
            new[] { time.Year - 1900, time.Month, time.Day, time.Hour, time.Minute, time.Second }
                .Select(v => (byte)v).ToArray().CopyTo(data, offset);
        }

        private static byte Xor(byte[] data, int size)
        {
            return data.Take(size).Aggregate((byte)0, (a, b) => (byte)(a ^ b));
        }

        private static byte[] Seal(byte[] reply, int check)
        {
            reply[check] = Xor(reply, check);
            return reply;
        }
    }

    /// <summary>
    /// The logger's open stream: gathers the 8 payload bytes of each output report into a command
    /// and hands back the reply as 8 input reports.
    /// </summary>
    public class LoggerStream : HidStream
    {
        private readonly LoggerDevice logger;
        private readonly List<byte> command = new List<byte>();
        private readonly BlockingCollection<byte[]> reports = new BlockingCollection<byte[]>();
        private readonly CancellationTokenSource closed = new CancellationTokenSource();

        public LoggerStream(LoggerDevice logger) : base(logger)
        {
            this.logger = logger;
            ReadTimeout = 3000;
        }

        public override int ReadTimeout { get; set; }
        /// <summary>
        /// WriteTimeout is only stored, and Write never waits on it; HidSharp's HidStream applies
        /// it to its writes.
        /// </summary>
        public override int WriteTimeout { get; set; }

        public override int Read(byte[] buffer, int offset, int count)
        {
            byte[] report;
            try
            {
                if (!reports.TryTake(out report, ReadTimeout, closed.Token))
                {
                    throw new TimeoutException();
                }
            }
            catch (OperationCanceledException)
            {
                throw new IOException("The logger is unplugged.");
            }
            int length = Math.Min(count, report.Length);
            Array.Copy(report, 0, buffer, offset, length);
            return length;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            lock (command)
            {
                if (closed.IsCancellationRequested)
                {
                    throw new IOException("The logger is unplugged.");
                }
                // Only the 8 bytes after each report ID are kept, and nothing is answered until 64
                // have gathered; HidSharp's Write sends each whole report to the device as it is
                // written.
                command.AddRange(buffer.Skip(offset + 1).Take(Math.Min(count, 9) - 1));
                if (command.Count < 64)
                {
                    return;
                }
                byte[] reply = logger.Answer(command.Take(64).ToArray());
                command.Clear();
                for (int i = 0; i < 64; i += 8)
                {
                    var report = new byte[9];
                    Array.Copy(reply, i, report, 1, 8);
                    reports.Add(report);
                }
            }
        }

        public override void GetFeature(byte[] buffer, int offset, int count)
        {
            // Feature reports throw NotSupportedException in this stub; HidSharp's HidStream
            // exchanges them with the device.
            throw new NotSupportedException();
        }

        public override void SetFeature(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            closed.Cancel();
            base.Dispose(disposing);
        }
    }
}
