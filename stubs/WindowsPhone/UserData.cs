// Stand-in for the phone platform: Microsoft.Phone.UserData, the phone's contacts.
using System;
using System.Collections.Generic;
using System.Windows;

namespace Microsoft.Phone.UserData
{
    public enum FilterKind
    {
        None = 0
    }

    public enum PhoneNumberKind
    {
        Mobile,
        Home,
        Work,
        Company,
        Pager,
        HomeFax,
        WorkFax
    }

    public class CompleteName
    {
        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }
    }

    public class ContactCompanyInformation
    {
        public string CompanyName { get; set; }
    }

    public class ContactPhoneNumber
    {
        public string PhoneNumber { get; set; }

        public PhoneNumberKind Kind { get; set; }
    }

    public class Contact
    {
        /// <summary>
        /// Null for a contact with no name, such as a company-only entry.
        /// </summary>
        public CompleteName CompleteName { get; set; }

        public List<ContactCompanyInformation> Companies { get; } = new List<ContactCompanyInformation>();

        public List<ContactPhoneNumber> PhoneNumbers { get; } = new List<ContactPhoneNumber>();
    }

    public class ContactsSearchEventArgs : EventArgs
    {
        public ContactsSearchEventArgs(IEnumerable<Contact> _results)
        {
            Results = _results;
        }

        public IEnumerable<Contact> Results { get; }
    }

    public class Contacts
    {
        /// <summary>
        /// The contacts on the phone; the host adds them.
        /// </summary>
        public static List<Contact> OnPhone { get; } = new List<Contact>();

        public event EventHandler<ContactsSearchEventArgs> SearchCompleted;

        /// <summary>
        /// FilterKind.None finds every contact; the result comes later, on the UI thread.
        /// </summary>
        public void SearchAsync(string _strFilter, FilterKind _filterKind, object _state)
        {
            Contact[] results = OnPhone.ToArray();
            Deployment.Current.Dispatcher.BeginInvoke(() => SearchCompleted?.Invoke(this, new ContactsSearchEventArgs(results)));
        }
    }
}
