/*
 * Holds one set of device settings as a change-notifying model: limits for two temperature and two
 * humidity channels, the recording interval, delayed or timed start, alarm behaviour and display
 * options. Every property except DeviceType raises a change notification, and only when the stored
 * value really changes. Some setters cascade into others. Switching the Fahrenheit display
 * converts the active temperature limits, and turning the alarm off zeroes every limit. Editing
 * hours, minutes or seconds rebuilds the interval in seconds (Note) and the estimated recording
 * days. Callers can test limits with checkConfiguration and the interval parts with IsLegal.
 */
using System;

namespace UsbLibrary
{
    public class ConfigurationModel : NotificationObject
    {
        /// <summary>
        /// Defaults go through the property setters, so cascades apply. Note = 60 already splits
        /// into 0 h, 1 min and 0 s, so the later Minutes = 1 finds an equal value and returns
        /// early. As a result CalculateDaysFormNote is not run here, and Days keeps its default of
        /// 0 until Hours, Minutes, Seconds or IsExternalSensorEnabled changes it.
        /// </summary>
        public ConfigurationModel()
        {
            IsValid = false;
            SectionNumber = 0;
            ConfigurationStatus = ConfigStatus.gConfigNone_c;
            ConfiguratedTime = DateTime.Now;
            // 温度上限
            HighLimitTemperature1 = decimal.Zero;
            // 温度下限
            LowLimitTemperature1 = decimal.Zero;
            // 外部温度上限
            HighLimitTemperature2 = decimal.Zero;
            // 外部温度下限
            LowLimitTemperature2 = decimal.Zero;
            // 湿度上限
            HighLimitHumidity1 = decimal.Zero;
            // 湿度下限
            LowLimitHumidity1 = decimal.Zero;
            // 外部センサーに高値
            HighLimitHumidity2 = decimal.Zero;
            // 外部センサーに低値
            LowLimitHumidity2 = decimal.Zero;
            // 華氏を使用するか
            IsFahrenheit = false;
            // 録音間隔
            Note = 60;
            // 録音間隔[分]
            Minutes = 1;
            // 開始遅延時間
            DelayStartTime = new DelayStartTime();
            // アラームは有効する
            AlarmEnbled = false;
            // ブザー音を鳴らす＆赤点滅
            SoundAlarmEnbled = false;
            // 間隔アラーム
            IntervalOfAlarm = 0;
            // 連続アラーム
            AlarmMode = AlarmMode.Consecutive;
            // UTC時間の修正[時間]
            TimeZone = 0.0;
            // ストップ/STARTボタン録画無効
            IsDisableStopFunction = false;
            // マークイベントを有効する
            IsMarkEventEnabled = true;
            // 記録方法
            RecordMode = RecordMode.Stop_Recording;
            // 外部温度センサーの接続
            IsExternalSensorEnabled = false;
            // LCD 上の持続時間を表示する
            IsDisplayDuration = false;
            // 商品類
            Remark = "None";
            // timing Start Time Difference
            IsTimedStart = false;
            TimingStartTimeDifference = 0;
            // This reads the clock separately from ConfiguratedTime above, so the two timestamps
            // can differ by the time the constructor takes to run.
            TimedStartTime = DateTime.Now;
        }

        private bool isValid;

        public bool IsValid
        {
            get { return isValid; }

            set
            {
                // Returning on an equal value keeps bindings from getting notifications for no
                // change; every setter below uses the same guard.
                if (isValid == value)
                {
                    return;
                }
                isValid = value;
                RaisePropertyChanged("IsValid");
            }
        }

        /// <summary>
        /// A plain auto-property with no notification. CalculateDaysFormNote reads it to decide
        /// whether the day estimate is doubled.
        /// </summary>
        public DeviceType DeviceType { get; set; }

        private int sectionNumber;

        public int SectionNumber
        {
            get { return sectionNumber; }
            set
            {
                if (sectionNumber == value)
                {
                    return;
                }
                sectionNumber = value;
                RaisePropertyChanged("SectionNumber");
            }
        }

        private ConfigStatus configurationStatus;

        public ConfigStatus ConfigurationStatus
        {
            get { return configurationStatus; }
            set
            {
                if (configurationStatus == value)
                {
                    return;
                }
                configurationStatus = value;
                RaisePropertyChanged("ConfigurationStatus");
            }
        }

        private DateTime configuratedTime;

        public DateTime ConfiguratedTime
        {
            get { return configuratedTime; }
            set
            {
                if (configuratedTime == value)
                {
                    return;
                }
                configuratedTime = value;
                RaisePropertyChanged("ConfiguratedTime");
            }
        }

        private decimal highLimitTemperature1;

        public decimal HighLimitTemperature1
        {
            get { return highLimitTemperature1; }
            set
            {
                if (highLimitTemperature1 == value)
                {
                    return;
                }
                highLimitTemperature1 = value;
                RaisePropertyChanged("HighLimitTemperature1");
            }
        }

        private decimal lowLimitTemperature1;

        public decimal LowLimitTemperature1
        {
            get { return lowLimitTemperature1; }
            set
            {
                if (lowLimitTemperature1 == value)
                {
                    return;
                }
                lowLimitTemperature1 = value;
                RaisePropertyChanged("LowLimitTemperature1");
            }
        }

        private decimal highLimitTemperature2;

        public decimal HighLimitTemperature2
        {
            get { return highLimitTemperature2; }
            set
            {
                if (highLimitTemperature2 == value)
                {
                    return;
                }
                highLimitTemperature2 = value;
                RaisePropertyChanged("HighLimitTemperature2");
            }
        }

        private decimal lowLimitTemperature2;

        public decimal LowLimitTemperature2
        {
            get { return lowLimitTemperature2; }
            set
            {
                if (lowLimitTemperature2 == value)
                {
                    return;
                }
                lowLimitTemperature2 = value;
                RaisePropertyChanged("LowLimitTemperature2");
            }
        }

        private decimal highLimitHumidity1;

        public decimal HighLimitHumidity1
        {
            get { return highLimitHumidity1; }
            set
            {
                if (highLimitHumidity1 == value)
                {
                    return;
                }
                highLimitHumidity1 = value;
                RaisePropertyChanged("HighLimitHumidity1");
            }
        }

        private decimal lowLimitHumidity1;

        public decimal LowLimitHumidity1
        {
            get { return lowLimitHumidity1; }
            set
            {
                if (lowLimitHumidity1 == value)
                {
                    return;
                }
                lowLimitHumidity1 = value;
                RaisePropertyChanged("LowLimitHumidity1");
            }
        }

        private decimal highLimitHumidity2;

        public decimal HighLimitHumidity2
        {
            get { return highLimitHumidity2; }
            set
            {
                if (highLimitHumidity2 == value)
                {
                    return;
                }
                highLimitHumidity2 = value;
                RaisePropertyChanged("HighLimitHumidity2");
            }
        }

        private decimal lowLimitHumidity2;

        public decimal LowLimitHumidity2
        {
            get { return lowLimitHumidity2; }
            set
            {
                if (lowLimitHumidity2 == value)
                {
                    return;
                }
                lowLimitHumidity2 = value;
                RaisePropertyChanged("LowLimitHumidity2");
            }
        }

        private bool isFahrenheitDisplay;
        /// <summary>
        /// Display-unit switch. It mirrors the value into IsFahrenheit, passes it to both
        /// temperature validation rule types, and then converts the stored limits into the new
        /// unit. Humidity limits are never converted.
        /// </summary>
        public bool IsFahrenheitDisplay
        {
            get { return isFahrenheitDisplay; }
            set
            {
                if (isFahrenheitDisplay == value)
                {
                    return;
                }
                isFahrenheitDisplay = value;

                // IsFahrenheit is assigned before the conversions so the branches below test the
                // unit being switched to. For example, turning the display on makes isFahrenheit
                // true, and the limits are converted Celsius to Fahrenheit.
                IsFahrenheit = value;

                TemperatureLimitValidationRule.setFahrenheit(isFahrenheitDisplay);
                TemperatureLimitExternalValidationRule.setFahrenheit(isFahrenheitDisplay);

                // Limits are converted only while the alarm is on. With the alarm off they have
                // already been zeroed by AlarmEnbled.
                if (AlarmEnbled)
                {
                    // A pair is converted only when high is strictly above low. Equal limits, such
                    // as both 0, keep their numbers and are not reinterpreted in the new unit.
                    if (HighLimitTemperature1 > LowLimitTemperature1)
                    {
                        if (isFahrenheit)
                        {
                            HighLimitTemperature1 = CelsiusToFahrenheit(HighLimitTemperature1);
                            LowLimitTemperature1 = CelsiusToFahrenheit(LowLimitTemperature1);
                        }
                        else
                        {
                            HighLimitTemperature1 = FahrenheitToCelsius(HighLimitTemperature1);
                            LowLimitTemperature1 = FahrenheitToCelsius(LowLimitTemperature1);
                        }
                    }

                    // The external pair is converted only while the external sensor is enabled.
                    // Otherwise its numbers stay as they are.
                    if (IsExternalSensorEnabled)
                    {
                        if (HighLimitTemperature2 > LowLimitTemperature2)
                        {
                            if (isFahrenheit)
                            {
                                HighLimitTemperature2 = CelsiusToFahrenheit(HighLimitTemperature2);
                                LowLimitTemperature2 = CelsiusToFahrenheit(LowLimitTemperature2);
                            }
                            else
                            {
                                HighLimitTemperature2 = FahrenheitToCelsius(HighLimitTemperature2);
                                LowLimitTemperature2 = FahrenheitToCelsius(LowLimitTemperature2);
                            }
                        }
                    }
                }

                RaisePropertyChanged("IsFahrenheitDisplay");
            }
        }

        private bool isFahrenheit;
        public bool IsFahrenheit
        {
            get { return isFahrenheit; }
            set
            {
                if (isFahrenheit == value)
                {
                    return;
                }
                isFahrenheit = value;
                RaisePropertyChanged("IsFahrenheit");
            }
        }

        private int note;

        /// <summary>
        /// Recording interval in seconds. Setting it also splits it into hours, minutes and
        /// seconds. For example, 3725 gives 3725 / 3600 = 1 h, 3725 % 3600 / 60 = 2 min and 3725 %
        /// 60 = 5 s.
        /// </summary>
        public int Note
        {
            get { return note; }
            set
            {
                if (note == value)
                {
                    return;
                }
                note = value;
                // The backing fields are written directly. This raises no Hours, Minutes or
                // Seconds notification, skips IsLegal, and does not recompute Days, so it cannot
                // recurse back into Note.
                hours = note / (60 * 60);
                minutes = note % (60 * 60) / 60;
                seconds = note % 60;
                RaisePropertyChanged("Note");
            }
        }

        private DelayStartTime delayStartTime;
        public DelayStartTime DelayStartTime
        {
            get { return delayStartTime; }
            set
            {
                if (delayStartTime == value)
                {
                    return;
                }
                delayStartTime = value;
                RaisePropertyChanged("DelayStartTime");
            }
        }

        private bool alarmEnbled;
        public bool AlarmEnbled
        {
            get { return alarmEnbled; }
            set
            {
                if (alarmEnbled == value)
                {
                    return;
                }
                alarmEnbled = value;
                // Turning the alarm off resets the sound flag, all eight limits, the alarm mode
                // and the interval to their defaults. Turning it on leaves them unchanged.
                if (!value)
                {
                    SoundAlarmEnbled = false;
                    HighLimitHumidity1 = decimal.Zero;
                    HighLimitHumidity2 = decimal.Zero;
                    LowLimitHumidity1 = decimal.Zero;
                    LowLimitHumidity2 = decimal.Zero;
                    HighLimitTemperature1 = decimal.Zero;
                    HighLimitTemperature2 = decimal.Zero;
                    LowLimitTemperature1 = decimal.Zero;
                    LowLimitTemperature2 = decimal.Zero;
                    AlarmMode = AlarmMode.Consecutive;
                    IntervalOfAlarm = 0;
                }
                RaisePropertyChanged("AlarmEnbled");
            }
        }

        private bool soundAlarmEnbled;
        public bool SoundAlarmEnbled
        {
            get { return soundAlarmEnbled; }
            set
            {
                if (soundAlarmEnbled == value)
                {
                    return;
                }
                soundAlarmEnbled = value;
                RaisePropertyChanged("SoundAlarmEnbled");
            }
        }

        private int intervalOfAlarm;
        public int IntervalOfAlarm
        {
            get { return intervalOfAlarm; }
            set
            {
                if (intervalOfAlarm == value)
                {
                    return;
                }
                intervalOfAlarm = value;
                RaisePropertyChanged("IntervalOfAlarm");
            }
        }

        private AlarmMode alarmMode;
        public AlarmMode AlarmMode
        {
            get { return alarmMode; }
            set
            {
                if (alarmMode == value)
                {
                    return;
                }
                alarmMode = value;
                RaisePropertyChanged("AlarmMode");
            }
        }

        private double timeZone;
        public double TimeZone
        {
            get { return timeZone; }
            set
            {
                if (timeZone == value)
                {
                    return;
                }
                timeZone = value;
                RaisePropertyChanged("TimeZone");
            }
        }

        private bool isDisableStopFunction;
        public bool IsDisableStopFunction
        {
            get { return isDisableStopFunction; }
            set
            {
                if (isDisableStopFunction == value)
                {
                    return;
                }
                isDisableStopFunction = value;
                RaisePropertyChanged("IsDisableStopFunction");
            }
        }

        private bool isMarkEventEnabled;
        public bool IsMarkEventEnabled
        {
            get { return isMarkEventEnabled; }
            set
            {
                if (isMarkEventEnabled == value)
                {
                    return;
                }
                isMarkEventEnabled = value;
                RaisePropertyChanged("IsMarkEventEnabled");
            }
        }

        private RecordMode recordMode;
        public RecordMode RecordMode
        {
            get { return recordMode; }
            set
            {
                if (recordMode == value)
                {
                    return;
                }
                recordMode = value;
                RaisePropertyChanged("RecordMode");
            }
        }

        private bool isExternalSensorEnabled;
        public bool IsExternalSensorEnabled
        {
            get { return isExternalSensorEnabled; }
            set
            {
                if (isExternalSensorEnabled == value)
                {
                    return;
                }
                isExternalSensorEnabled = value;

                // Toggling the sensor changes the Days multiplier in CalculateDaysFormNote, so
                // Days is recomputed. Rebuilding Note usually yields the same value, and that
                // setter then returns early.
                if (IsLegal())
                {
                    Note = (Hours) * 60 * 60 + (Minutes) * 60 + (Seconds);
                    CalculateDaysFormNote();
                }
                RaisePropertyChanged("IsExternalSensorEnabled");
            }
        }

        private bool isDisplayDuration;
        public bool IsDisplayDuration
        {
            get { return isDisplayDuration; }
            set
            {
                if (isDisplayDuration == value)
                {
                    return;
                }
                isDisplayDuration = value;
                RaisePropertyChanged("IsDisplayDuration");
            }
        }

        private string remark;
        public string Remark
        {
            get { return remark; }
            set
            {
                if (remark == value)
                {
                    return;
                }
                remark = value;
                RaisePropertyChanged("Remark");
            }
        }

        private int hours;
        public int Hours
        {
            get { return hours; }
            set
            {
                if (hours == value)
                {
                    return;
                }
                hours = value;
                // Note and Days are rebuilt only when all three parts are in IsLegal's range;
                // otherwise the field keeps the out-of-range value while Note stays as before.
                // Rebuilding Note re-splits it. For example, Hours = 0, Minutes = 60 and Seconds =
                // 0 give Note = 3600, which rewrites the fields to 1 h, 0 min.
                if (IsLegal())
                {
                    Note = (Hours) * 60 * 60 + (Minutes) * 60 + (Seconds);
                    CalculateDaysFormNote();
                }
                RaisePropertyChanged("Hours");
            }
        }

        private int minutes;
        public int Minutes
        {
            get { return minutes; }
            set
            {
                if (minutes == value)
                {
                    return;
                }
                minutes = value;
                if (IsLegal())
                {
                    // Same rebuild as Hours. Because Note re-splits, the Minutes notification
                    // raised below can report a normalized value, such as 0 after 60 was entered.
                    Note = (Hours) * 60 * 60 + (Minutes) * 60 + (Seconds);
                    CalculateDaysFormNote();
                }
                RaisePropertyChanged("Minutes");
            }
        }

        private int seconds;
        public int Seconds
        {
            get { return seconds; }
            set
            {
                if (seconds == value)
                {
                    return;
                }
                seconds = value;
                if (IsLegal())
                {
                    Note = (Hours) * 60 * 60 + (Minutes) * 60 + (Seconds);
                    CalculateDaysFormNote();
                }
                RaisePropertyChanged("Seconds");
            }
        }

        private int days;
        /// <summary>
        /// Estimated recording length in whole days, normally written by CalculateDaysFormNote.
        /// </summary>
        public int Days
        {
            get { return days; }
            set
            {
                if (days == value)
                {
                    return;
                }
                days = value;
                RaisePropertyChanged("Days");
            }
        }

        private bool isTimedStart;
        public bool IsTimedStart
        {
            get { return isTimedStart; }
            set
            {
                if (isTimedStart == value)
                {
                    return;
                }
                isTimedStart = value;
                RaisePropertyChanged("IsTimedStart");
            }
        }

        private int timingStartTimeDifference;
        public int TimingStartTimeDifference
        {
            get { return timingStartTimeDifference; }
            set
            {
                if (timingStartTimeDifference == value)
                {
                    return;
                }
                timingStartTimeDifference = value;
                RaisePropertyChanged("TimingStartTimeDifference");
            }
        }

        private DateTime timedStartTime;
        public DateTime TimedStartTime
        {
            get { return timedStartTime; }
            set
            {
                if (timedStartTime == value)
                {
                    return;
                }
                timedStartTime = value;
                RaisePropertyChanged("TimedStartTime");
            }
        }

        /// <summary>
        /// 設定すべき値が正しいか
        /// </summary>
        /// <returns>true:正しい/false:正しくない</returns>
        public bool checkConfiguration()
        {
            // Each high/low pair passes when high is greater than or equal to low, so equal
            // limits, including both zero after the alarm is turned off, are accepted. All four
            // pairs are checked whether or not the alarm or the external sensor is enabled.
            if (HighLimitTemperature1 < LowLimitTemperature1)
            {
                return false;
            }
            if (HighLimitHumidity1 < LowLimitHumidity1)
            {
                return false;
            }
            if (HighLimitTemperature2 < LowLimitTemperature2)
            {
                return false;
            }
            if (HighLimitHumidity2 < LowLimitHumidity2)
            {
                return false;
            }
            return true;
        }

        public bool IsLegal()
        {
            // Bounds are inclusive: hours 0 to 10, minutes 0 to 60, seconds 0 to 60. The largest
            // legal Note is therefore 36000 + 3600 + 60 = 39660 seconds.
            if (Hours >= 0 && Hours <= 10 && Minutes >= 0 && Minutes <= 60 && Seconds >= 0 && Seconds <= 60)
            {
                // An all-zero interval is rejected, so Note is never rebuilt as 0 through the part
                // setters.
                if (Hours != 0 || Minutes != 0 || Seconds != 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void CalculateDaysFormNote()
        {
            // Integer math truncates at each division. For example, Note = 60 gives 960000 / 60 /
            // 60 / 24 = 11. At Note = 39660 the product 634560000 still fits in an int.
            int recordingDays = (16000 * Note) / 60 / 60 / 24;
            // Device type TH1XD_EMR00, or any device with the external sensor enabled, keeps the
            // base figure. Otherwise the base figure is doubled, so Note = 60 gives 22 days.
            if (DeviceType == DeviceType.TH1XD_EMR00)
            {
                Days = recordingDays;
            }
            else if (IsExternalSensorEnabled)
            {
                Days = recordingDays;
            }
            else
            {
                Days = recordingDays * 2;
            }
        }

        public decimal FahrenheitToCelsius(decimal temperature)
        {
            // Exact in decimal, rounded to tenths. For example, 100.0 °F gives 37.8 °C, and 99.5 °F
            // gives back 37.5 °C.
            return Math.Round((temperature - new Decimal(32)) * new Decimal(5) / new Decimal(9), 1);
        }

        public decimal CelsiusToFahrenheit(decimal temperature)
        {
            // No rounding here, unlike FahrenheitToCelsius. For example, 37.8 °C gives 37.8 × 9 /
            // 5 + 32 = 100.04 °F, so a round trip through both methods can shift a value slightly.
            return temperature * new Decimal(9) / new Decimal(5) + new Decimal(32);
        }
    }
}
