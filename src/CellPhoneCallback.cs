/*
 * Passes native requests to place a call or write a text message to the phone's built-in tasks,
 * which open system screens for the user to confirm.
 */
using Microsoft.Phone.Tasks;
using System.Runtime.InteropServices;

namespace Tallarel
{
    public class CellPhoneCallback : Tallarel.ICellPhoneCallback
    {
        public void call([In, MarshalAs(UnmanagedType.BStr)] string _strNumber)
        {
            new PhoneCallTask() { PhoneNumber = _strNumber, DisplayName = "" }.Show();
        }

        public void sendSMS([In, MarshalAs(UnmanagedType.BStr)] string _strNumber, [In, MarshalAs(UnmanagedType.BStr)] string _strMessage)
        {
            new SmsComposeTask() { To = _strNumber, Body = _strMessage }.Show();
        }
    }
}
