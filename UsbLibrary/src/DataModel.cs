/*
 * Holds one sample row: an integer offset and two decimal readings, each raising a change
 * notification when it actually changes.
 */
namespace UsbLibrary
{
    public class DataModel :NotificationObject 
    {
        private int offset;

        public int Offset
        {
            get { return offset; }
            set
            {
                if (offset == value)
                {
                    return;
                }
                offset = value;
                RaisePropertyChanged("Offset");
            }
        }

        private decimal data1;

        public decimal Data1
        {
            get { return data1; }
            set
            {
                if (data1 == value)
                {
                    return;
                }
                data1 = value;
                RaisePropertyChanged("Data1");
            }
        }


        private decimal data2;

        public decimal Data2
        {
            get { return data2; }
            set
            {
                if (data2 == value)
                {
                    return;
                }
                data2 = value;
                RaisePropertyChanged("Data2");
            }
        }

        /// <summary>
        /// The constructor assigns the backing fields directly, so creating a row raises no
        /// notifications.
        /// </summary>
        public DataModel(int offset, decimal data1, decimal data2)
        {
            this.offset = offset;
            this.data1 = data1;
            this.data2 = data2;
        }
    }

}
