/*
 * Declares the dispatch interface through which the engine receives the phone's contacts.
 * processContactInfo carries a pointer, the name parts, company, phone and an integer phone type,
 * and processFinished carries a pointer and a count.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
	/**
		@brief COM interface для отображения книги контактов
	*/
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("4350B02A-26FB-4125-800D-22072A09EEDC")]
	public interface IAddressBookContactProcessor
	{
		void processContactInfo(IntPtr _pProcessor, string _strFirstName, string _strMiddleName, string _strLastName, string _strCompanyName, string _strPhone, int _nPhoneType);
		void processFinished(IntPtr _pCaller, int _ncount);
	}
}
