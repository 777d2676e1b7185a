/*
 * Checks ConfigurationModel's arithmetic and validation on plain instances, with no device or
 * window. It covers the record interval built from hours, minutes and seconds, the days estimate
 * per device type, temperature conversion, limit checking and the reset done when the alarm is
 * switched off.
 */
using UsbLibrary;
using Xunit;

namespace Tests
{
    /// <summary>ConfigurationModel's rules that need no WPF.</summary>
    public class ConfigurationModelTests
    {
        [Fact]
        public void RecordIntervalIsTakenOnlyWhenLegal()
        {
            // 2 minutes and 30 seconds give 2 × 60 + 30 = 150 in Note.
            var configuration = new ConfigurationModel { Minutes = 2, Seconds = 30 };
            Assert.Equal(150, configuration.Note);

            // With 11 hours the interval is refused, and Note keeps its last legal value of 150.
            configuration.Hours = 11;
            Assert.False(configuration.IsLegal());
            Assert.Equal(150, configuration.Note);

            configuration.Hours = 0;
            configuration.Minutes = 0;
            configuration.Seconds = 0;
            // An all-zero interval is refused too, yet Note is expected to become 30 here rather
            // than keep 150.
            Assert.False(configuration.IsLegal());
            Assert.Equal(30, configuration.Note);
        }

        [Fact]
        public void DaysDoubleOnlyForALoggerWithoutHumidityOrExternalSensor()
        {
            var configuration = new ConfigurationModel { DeviceType = DeviceType.TH1XD_EMR00 };
            configuration.CalculateDaysFormNote();
            Assert.Equal(11, configuration.Days);

            configuration.DeviceType = DeviceType.T1XD_EMR00;
            configuration.CalculateDaysFormNote();
            // The same Note gives 11 days for TH1XD_EMR00 and twice that, 22, for T1XD_EMR00.
            Assert.Equal(22, configuration.Days);

            // No second CalculateDaysFormNote call follows, so the test expects the sensor setter
            // itself to bring Days back to 11.
            configuration.IsExternalSensorEnabled = true;
            Assert.Equal(11, configuration.Days);
        }

        [Fact]
        public void CelsiusAndFahrenheitConversions()
        {
            var configuration = new ConfigurationModel();
            // 37.5 × 9 / 5 + 32 = 99.5; going back, (100 − 32) × 5 / 9 = 37.78 is expected as
            // 37.8, so results carry one decimal and a round trip returns 37.7 unchanged.
            Assert.Equal(99.5m, configuration.CelsiusToFahrenheit(37.5m));
            Assert.Equal(37.8m, configuration.FahrenheitToCelsius(100.0m));
            Assert.Equal(37.7m, configuration.FahrenheitToCelsius(configuration.CelsiusToFahrenheit(37.7m)));
            Assert.Equal(-30.0m, configuration.FahrenheitToCelsius(-22.0m));
        }

        [Fact]
        public void CheckConfigurationRefusesAHighLimitBelowItsLow()
        {
            var configuration = new ConfigurationModel { AlarmEnbled = true };
            Assert.True(configuration.checkConfiguration());

            configuration.HighLimitTemperature2 = -1m;
            // A high temperature limit of -1 is refused; after it is restored, a low humidity
            // limit of 0.5 is refused as well.
            Assert.False(configuration.checkConfiguration());

            configuration.HighLimitTemperature2 = 0m;
            configuration.LowLimitHumidity1 = 0.5m;
            Assert.False(configuration.checkConfiguration());
        }

        [Fact]
        public void SwitchingTheAlarmOffResetsItsLimitsAndOptions()
        {
            var configuration = new ConfigurationModel
            {
                AlarmEnbled = true,
                SoundAlarmEnbled = true,
                HighLimitTemperature1 = 30m,
                LowLimitHumidity2 = 10m,
                IntervalOfAlarm = 60,
                AlarmMode = AlarmMode.Cumulative
            };
            configuration.AlarmEnbled = false;
            Assert.False(configuration.SoundAlarmEnbled);
            Assert.Equal(0m, configuration.HighLimitTemperature1);
            Assert.Equal(0m, configuration.LowLimitHumidity2);
            Assert.Equal(0, configuration.IntervalOfAlarm);
            Assert.Equal(AlarmMode.Consecutive, configuration.AlarmMode);
        }
    }
}
