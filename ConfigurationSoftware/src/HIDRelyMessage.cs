/*
 * Carries a success flag and a text message as one result value, both set by the constructor.
 */
namespace ConfigurationSoftware
{
    public class HIDRelyMessage
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set;}
        public HIDRelyMessage(bool isSuccess, string msg)
        {
            IsSuccess = isSuccess;
            Message = msg;
        }
    }
}
