/*
 * Defines enums for device model, device status, configuration state, recording mode and alarm
 * mode; only DeviceStatus sets explicit values, 0x00 to 0x03, and the others number from zero by
 * default.
 */
namespace UsbLibrary
{
    public enum DeviceType
    {
        TH1XD_EMR00,
        T1XD_EMR00,
        TP1XD_EMR00
    }

    public enum DeviceStatus
    {
        STOP = 0x00,
        RECORDING = 0x01,
        DELAY_START = 0x02,
        TIMED_START = 0x03
    }

    public enum ConfigStatus
    {
        gConfigNone_c,
        gConfigReady_c,
        gConfigRunning_c,
        gConfigStoped_c
    }

    public enum RecordMode
    {
        Continuous_FIFO,
        Stop_Recording
    }

    public enum AlarmMode
    {
        Cumulative,
        Consecutive
    }
}
