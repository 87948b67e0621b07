/*
 * Registers the native COM library and, on request, sends every phone contact to a native
 * processor object. enumContacts starts an unfiltered asynchronous contact search. When the search
 * completes, each contact's name parts, first company and first phone number with its kind are
 * passed to processContactInfo, followed by one processFinished call with the count. The caller
 * and processor pointers sit in fields between the request and the completion, so a second request
 * made before then replaces the pointers that the earlier search reports to.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using Microsoft.Phone.Controls;
using Microsoft.Phone.UserData;
using Microsoft.Phone.InteropServices;

namespace Tallarel
{
    public class AddressBookCallback : IAddressBookCallback
    {
        public AddressBookCallback()
        {
            // A nonzero registration result ends the constructor early and leaves
            // m_pAdressBookContactProcessor null.
            if (ComBridge.RegisterComDll(
                    "TallarelCOM.dll",
                    new Guid("8B77BBE6-349F-4229-8E64-828DF40CEA9F"))
                != 0)
            {
                return;
            }

            m_pAdressBookContactProcessor = new AddressBookContactProcessor() as IAddressBookContactProcessor;
        }

        public void
        enumContacts(
            [In] IntPtr _pCaller,
            [In] IntPtr _pContactProcessor)
        {
            // The completion handler runs later with no access to these arguments, so they are
            // kept on the instance.
            m_pCaller = _pCaller;
            m_pContactProcessor = _pContactProcessor;

            Contacts contacts = new Contacts();
            contacts.SearchCompleted += new EventHandler<ContactsSearchEventArgs>(_contactsSearchCompleted);
            // An empty filter with FilterKind.None asks for all contacts; the last argument is
            // only a state object handed back with the results.
            contacts.SearchAsync(String.Empty, FilterKind.None, "Contacts Search");
        }

        private void
        _contactsSearchCompleted(object _sender, ContactsSearchEventArgs _e)
        {
            int count = 0;
            foreach (Contact contact in _e.Results)
            {
                string strCompanyName = String.Empty;
                // Only the first company is used; the null check on Current stands in for
                // MoveNext's result, and with no company the name stays empty.
                var enumCompanyNames = contact.Companies.GetEnumerator();
                enumCompanyNames.MoveNext();
                if (null != enumCompanyNames.Current)
                {
                    strCompanyName = enumCompanyNames.Current.CompanyName;
                }

                string strPhoneNumber = String.Empty;
                // -1 marks a contact with no phone number; otherwise it is the numeric value of
                // the first number's Kind.
                int nPhoneNumberKind = -1;
                var enumPhoneNumbers = contact.PhoneNumbers.GetEnumerator();
                enumPhoneNumbers.MoveNext();
                if (null != enumPhoneNumbers.Current)
                {
                    strPhoneNumber = enumPhoneNumbers.Current.PhoneNumber;
                    nPhoneNumberKind = (int)enumPhoneNumbers.Current.Kind;
                }

                // A contact with no name, such as a company-only entry, has no CompleteName; its
                // name parts are sent as empty strings.
                m_pAdressBookContactProcessor.processContactInfo(
                    m_pContactProcessor,
                    null == contact.CompleteName ? String.Empty : contact.CompleteName.FirstName,
                    null == contact.CompleteName ? String.Empty : contact.CompleteName.MiddleName,
                    null == contact.CompleteName ? String.Empty : contact.CompleteName.LastName,
                    strCompanyName,
                    strPhoneNumber,
                    nPhoneNumberKind);

                ++count;
            }
            // The finish call goes to the caller pointer rather than the processor, with the
            // number of contacts sent, which is 0 for an empty address book.
            m_pAdressBookContactProcessor.processFinished(m_pCaller, count);
        }
        
        IAddressBookContactProcessor m_pAdressBookContactProcessor;
        IntPtr m_pCaller;
        IntPtr m_pContactProcessor;
    }
}
