/*
 * Runs SerialPortClass on one end of the pseudo-terminal pair from SerialLine while each test
 * plays the device on the other end through a plain SerialPort. The fixture is created once and
 * shared by the class's tests, so each test opens both ends in the constructor and closes them in
 * Dispose. The hex helpers need no port and sit in a class of their own.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Threading.Tasks;
using ConfigurationSoftware;
using Stubs;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SerialPortClass on the serial-line stand-in; each test plays the device at the other end.
    /// </summary>
    public class SerialPortClassTests : IClassFixture<SerialLine>, IDisposable
    {
        private readonly SerialPortClass port;
        private readonly SerialPort device;

        public SerialPortClassTests(SerialLine line)
        {
            port = new SerialPortClass(line.ProgramPort);
            device = new SerialPort(line.DevicePort, 115200) { ReadTimeout = 2000 };
            device.Open();
            // Drops bytes a previous test left unread on the shared line so they can't be taken
            // for this test's output.
            device.DiscardInBuffer();
        }

        public void Dispose()
        {
            port.closePort();
            device.Close();
        }

        private byte[] DeviceReads(int count)
        {
            var data = new byte[count];
            // Read may return fewer bytes than asked, so it loops until count bytes are in; with
            // no data for 2000 ms the read throws.
            for (int read = 0; read < count; )
            {
                read += device.Read(data, read, count - read);
            }
            return data;
        }

        [Fact]
        public void OpenPortThenClosePortAfterWhichCommandsAnswerMinusOne()
        {
            Assert.True(port.openPort());
            // Opening an open port still answers true; after closePort, SendCommand returns -1.
            Assert.True(port.openPort());
            port.closePort();
            var reply = new byte[4];
            Assert.Equal(-1, port.SendCommand(new byte[] { 0x01 }, ref reply, 5));
        }

        [Fact]
        public void SendDataReachesTheDeviceUnlessACommandIsUnderWay()
        {
            Assert.True(port.openPort());
            port.SendData("AT");
            port.SendData(new byte[] { 0x00, 0x10, 0x20, 0x30 }, 1, 2);
            // "AT" arrives as its ASCII bytes 0x41 0x54, then bytes 1 and 2 of the array.
            Assert.Equal(new byte[] { 0x41, 0x54, 0x10, 0x20 }, DeviceReads(4));

            port.ReceiveEventFlag = true;
            port.SendData("lost");
            port.SendData(new byte[] { 0x99 }, 0, 1);
            port.ReceiveEventFlag = false;
            port.SendData("!");
            // While ReceiveEventFlag is set both SendData forms are dropped, so the first byte the
            // device gets afterwards is the "!".
            Assert.Equal(Encoding.ASCII.GetBytes("!"), DeviceReads(1));
        }

        [Fact]
        public async Task SendCommandReturnsTheWholeReplyOrWhatCameBeforeOvertime()
        {
            Assert.True(port.openPort());
            Task answer = Task.Run(() =>
            {
                Assert.Equal(new byte[] { 0xAA, 0x01 }, DeviceReads(2));
                device.Write(new byte[] { 0x55, 0x01, 0x00, 0x54 }, 0, 4);
            });
            var reply = new byte[4];
            Assert.Equal(4, port.SendCommand(new byte[] { 0xAA, 0x01 }, ref reply, 100));
            Assert.Equal(new byte[] { 0x55, 0x01, 0x00, 0x54 }, reply);
            await answer;

            answer = Task.Run(() =>
            {
                DeviceReads(2);
                device.Write(new byte[] { 0x55, 0x02 }, 0, 2);
            });
            reply = new byte[8];
            // The device sends only 2 of the 8 bytes asked for, so after the shorter limit
            // SendCommand returns 2 with those bytes at the start of reply.
            Assert.Equal(2, port.SendCommand(new byte[] { 0xAA, 0x02 }, ref reply, 20));
            Assert.Equal(new byte[] { 0x55, 0x02 }, new[] { reply[0], reply[1] });
            await answer;
        }
    }

    public class SerialPortClassHexTests
    {
        [Fact]
        public void HexHelpers()
        {
            Assert.Equal("0A FF ", SerialPortClass.ByteToString(new byte[] { 0x0A, 0xFF }));
            Assert.Equal(new byte[] { 0x0A, 0xFF }, SerialPortClass.StringToByte("0A ff"));
            Assert.Equal(new byte[] { 0x0A, 0xFF }, SerialPortClass.StringToByte("0A FF "));
            Assert.Equal(new byte[] { 0x0A, 0xFF, 0x10 }, SerialPortClass.strToToHexByte("0A FF10"));
            // A lone trailing digit makes a byte of its own, F as 0x0F, and spaces are skipped.
            Assert.Equal(new byte[] { 0x0A, 0x0F }, SerialPortClass.strToToHexByte("0A F"));
            Assert.Equal("0AFF", SerialPortClass.byteToHexStr(new byte[] { 0x0A, 0xFF }));
            Assert.Equal("", SerialPortClass.byteToHexStr(null));
        }
    }
}
