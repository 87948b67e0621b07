// Stand-in for the native engine (TallarelCOM.dll): it takes the phone's GPS positions and status.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Tallarel
{
    public class GPSEvents : IGPSEvents
    {
        public void positionChanged(
            [In] IntPtr _pListener,
            [In] float _fAltitude,
            [In] float _fCourse,
            [In] float _fHorAccuracy,
            [In] float _fVerAccuracy,
            [In] float _fLatitude,
            [In] float _fLongintude,
            [In] float _fSpeed,
            [In] int _nYear,
            [In] int _nMonth,
            [In] int _nDay,
            [In] int _nHour,
            [In] int _nMin,
            [In] int _nSec,
            [In] int _nMilliSec)
        {
            TallarelApplication.fromListener(_pListener).onEvent(string.Format(CultureInfo.InvariantCulture,
                "gps position {0} {1}, altitude {2}, speed {3}, course {4}, accuracy {5}/{6}, at {7:0000}-{8:00}-{9:00} {10:00}:{11:00}:{12:00}.{13:000}",
                _fLatitude, _fLongintude, _fAltitude, _fSpeed, _fCourse, _fHorAccuracy, _fVerAccuracy,
                _nYear, _nMonth, _nDay, _nHour, _nMin, _nSec, _nMilliSec));
        }

        public void statusChanged([In] IntPtr _pListener, [In] int _nStatus)
        {
            TallarelApplication.fromListener(_pListener).onEvent("gps status " + _nStatus);
        }
    }
}
