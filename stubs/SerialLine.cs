// Stand-in for the logger's serial line: a pseudo-terminal pair made with socat. The program opens
// one end and whoever plays the device opens the other. Mono opens a pseudo-terminal as a serial
// port only with stubs/ptymodem.c loaded through LD_PRELOAD, and Mono's SerialPort throws
// NotImplementedException from ReceivedBytesThreshold, which stands in for that setter here.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using HarmonyLib;

namespace Stubs
{
    public sealed class SerialLine : IDisposable
    {
        private readonly Process socat;

        public string ProgramPort { get; private set; }
        public string DevicePort { get; private set; }

        static SerialLine()
        {
            if (Type.GetType("Mono.Runtime") != null)
            {
                new Harmony("Stubs.SerialLine").Patch(AccessTools.PropertySetter(typeof(SerialPort), "ReceivedBytesThreshold"),
                    new HarmonyMethod(typeof(SerialLine), "SetReceivedBytesThreshold"));
            }
        }

        // The threshold only governs the DataReceived event, which Mono's SerialPort never raises:
        // the value is checked as .NET checks it, and Mono's throwing setter is skipped.
        private static bool SetReceivedBytesThreshold(int value)
        {
            if (value <= 0)
            {
                throw new ArgumentOutOfRangeException("value");
            }
            return false;
        }

        public SerialLine()
        {
            string folder = Path.Combine(Path.GetTempPath(), "serial-line-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            ProgramPort = Path.Combine(folder, "program");
            DevicePort = Path.Combine(folder, "device");
            socat = Process.Start(new ProcessStartInfo("socat",
                "pty,raw,echo=0,link=" + ProgramPort + " pty,raw,echo=0,link=" + DevicePort) { UseShellExecute = false });
            for (int i = 0; i < 100 && !(File.Exists(ProgramPort) && File.Exists(DevicePort)); i++)
            {
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            if (!socat.HasExited)
            {
                socat.Kill();
            }
            socat.Dispose();
        }
    }
}
