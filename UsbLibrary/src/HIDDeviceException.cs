/*
 * Exception for HID device failures, built through two factories that both prefix the message with
 * "Msg:".
 */
using System;
using System.Runtime.InteropServices;

namespace UsbLibrary
{
    public class HIDDeviceException : ApplicationException
    {
        public HIDDeviceException(string strMessage)
            : base(strMessage)
        {
        }

	    public static HIDDeviceException GenerateWithWinError(string strMessage)
	    {
		    // The last Win32 error is printed as eight uppercase hex digits, so 5 becomes
		    // 00000005.
		    return new HIDDeviceException( string.Format( "Msg:{0} WinEr:{1:X8}", strMessage, Marshal.GetLastWin32Error() ));
	    }

	    public static HIDDeviceException GenerateError(string strMessage)
	    {
		    return new HIDDeviceException( string.Format( "Msg:{0}", strMessage ));
	    }
    }
}
