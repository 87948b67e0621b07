// Stand-in for the native engine (TallarelCOM.dll): it hears that the sound it sent has played.
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    public class SoundEvents : ISoundEvents
    {
        public void playStopped([In] IntPtr _pListener)
        {
            TallarelApplication.fromListener(_pListener).onEvent("play stopped");
        }
    }
}
