using System;
using System.Runtime.InteropServices;
using Microsoft.Phone.Tasks;

namespace Tallarel
{
    public class OpenURLCallback : Tallarel.IOpenUrlCallback
    {
        WebBrowserTask m_webBrowser = new WebBrowserTask();

        public void openUrl([In, MarshalAs(UnmanagedType.BStr)] string _strUrl)
        {
            m_webBrowser.Uri = new UriBuilder(_strUrl).Uri;
            m_webBrowser.Show();
        }

        public void openMarket()
        {
            // Opens the store review page for this app.
            MarketplaceReviewTask   marketTask = new MarketplaceReviewTask();
            marketTask.Show();
        }
    }
}
