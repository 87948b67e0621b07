// Stand-in for the phone platform: Microsoft.Phone.Tasks, the choosers that the phone opens for
// the person to confirm. Each prints what it shows.
using System;

namespace Microsoft.Phone.Tasks
{
    public class PhoneCallTask
    {
        public string PhoneNumber { get; set; }

        public string DisplayName { get; set; }

        public void Show()
        {
            Console.WriteLine("phone: call " + PhoneNumber + ", name \"" + DisplayName + "\"");
        }
    }

    public class SmsComposeTask
    {
        public string To { get; set; }

        public string Body { get; set; }

        public void Show()
        {
            Console.WriteLine("phone: SMS to " + To + ": " + Body);
        }
    }

    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        public void Show()
        {
            Console.WriteLine("phone: browser opens " + Uri);
        }
    }

    public class MarketplaceReviewTask
    {
        public void Show()
        {
            Console.WriteLine("phone: store review page of this app");
        }
    }
}
