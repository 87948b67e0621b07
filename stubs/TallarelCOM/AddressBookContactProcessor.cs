// Stand-in for the native engine (TallarelCOM.dll): it takes the phone's contacts one by one.
using System;

namespace Tallarel
{
    public class AddressBookContactProcessor : IAddressBookContactProcessor
    {
        public void processContactInfo(IntPtr _pProcessor, string _strFirstName, string _strMiddleName, string _strLastName, string _strCompanyName, string _strPhone, int _nPhoneType)
        {
            TallarelApplication.fromListener(_pProcessor).onEvent("contact " + string.Join("|", _strFirstName, _strMiddleName, _strLastName, _strCompanyName, _strPhone, _nPhoneType));
        }

        public void processFinished(IntPtr _pCaller, int _ncount)
        {
            TallarelApplication.fromListener(_pCaller).onEvent("contacts end, " + _ncount);
        }
    }
}
