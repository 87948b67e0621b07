// Stand-in for the native navigation engine (TallarelCOM.dll); it is not the engine. It takes
// the app's callbacks at start, prints each event that the app delivers to it as a line
// beginning "engine:", and has a console of typed commands that call the callbacks as the
// engine would, each printing what came back.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Tallarel
{
    public class TallarelApplication : ITallarelApplication
    {
        static readonly string[] ms_usage =
        {
            "rect X Y W H RRGGBB", "size", "orientation", "gps start|stop", "play HZ MS [RATE [CHANNELS]]",
            "volume [N]", "sysvolume [N]", "playing", "contacts", "call NUMBER", "sms NUMBER TEXT", "oem",
            "deviceid SIZE", "freespace", "find PATH [folders]", "network", "url ADDRESS", "market",
            "backlight 0|1", "message TITLE|TEXT", "trace TEXT"
        };

        static TallarelApplication ms_engine;

        INativeCallback m_callback;
        IntPtr m_pListener;
        int[] m_frame;
        int m_nFrameWidth;

        public void start([In, MarshalAs(UnmanagedType.IUnknown)] object _pCallback)
        {
            m_callback = (INativeCallback)_pCallback;
            m_pListener = GCHandle.ToIntPtr(GCHandle.Alloc(this));
            m_callback.getUserEventsCallback().setEventListener(m_pListener);
            m_callback.getGPSCallback().setGPSEventListener(m_pListener);
            m_callback.getSoundCallback().setEventListener(m_pListener);
            ms_engine = this;
            Console.WriteLine("engine: started, screen " + _screenSize());
        }

        /// <summary>
        /// Turns a listener or processor pointer that the engine handed out back into the engine.
        /// </summary>
        internal static TallarelApplication fromListener(IntPtr _pListener)
        {
            return (TallarelApplication)GCHandle.FromIntPtr(_pListener).Target;
        }

        internal void onEvent(string _strEvent)
        {
            Console.WriteLine("engine: " + _strEvent);
        }

        internal void onOrientationChanged()
        {
            int nOrientation = 0;
            m_callback.getDisplayCallback().getScreenOrientation(ref nOrientation);
            onEvent("orientation changed, screen " + _screenSize() + ", orientation " + nOrientation);
        }

        /// <summary>
        /// The engine's console: one typed command a line.
        /// </summary>
        public static void execute(string _strLine)
        {
            string strLine = _strLine.Trim();
            int nSpace = strLine.IndexOf(' ');
            string strCommand = nSpace < 0 ? strLine : strLine.Substring(0, nSpace);
            string strUsage = Array.Find(ms_usage, _u => _u.Split(' ')[0] == strCommand);
            if (null == ms_engine)
            {
                Console.WriteLine("engine: not started");
            }
            else if (null == strUsage)
            {
                Console.WriteLine("engine: commands: " + string.Join(", ", ms_usage));
            }
            else if ((!strUsage.Contains(' ') && nSpace >= 0)
                || !ms_engine._execute(strCommand, nSpace < 0 ? "" : strLine.Substring(nSpace + 1).Trim()))
            {
                Console.WriteLine("engine: usage: " + strUsage);
            }
        }

        /// <summary>
        /// False where the arguments cannot be read; a command that takes none has none here.
        /// </summary>
        bool _execute(string _strCommand, string _strArgs)
        {
            string[] args = _strArgs.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int[] n = _numbers(args);
            ushort ushVolume = 0;
            int nResult = 0;
            string strText = null;
            switch (_strCommand)
            {
                case "rect":
                    int nColor;
                    if (5 != args.Length || null == (n = _numbers(args[..4])) || n[2] < 0 || n[3] < 0 || 6 != args[4].Length
                        || !int.TryParse(args[4], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out nColor))
                    {
                        return false;
                    }
                    _drawRect(n[0], n[1], n[2], n[3], nColor);
                    return true;
                case "size":
                    onEvent("screen " + _screenSize());
                    return true;
                case "orientation":
                    m_callback.getDisplayCallback().getScreenOrientation(ref nResult);
                    onEvent("orientation " + nResult);
                    return true;
                case "gps":
                    if ("start" != _strArgs && "stop" != _strArgs)
                    {
                        return false;
                    }
                    if ("start" == _strArgs)
                    {
                        m_callback.getGPSCallback().start();
                    }
                    else
                    {
                        m_callback.getGPSCallback().stop();
                    }
                    return true;
                case "play":
                    if (null == n || n.Length < 2 || n.Length > 4 || n[1] <= 0 || (n.Length > 2 && n[2] <= 0) || (n.Length > 3 && n[3] <= 0))
                    {
                        return false;
                    }
                    _playTone(n[0], n[1], n.Length > 2 ? n[2] : 22050, n.Length > 3 ? n[3] : 1);
                    return true;
                case "volume":
                case "sysvolume":
                    if (null == n || n.Length > 1 || (1 == n.Length && (n[0] < 0 || n[0] > ushort.MaxValue)))
                    {
                        return false;
                    }
                    ISoundCallback sound = m_callback.getSoundCallback();
                    if ("volume" == _strCommand)
                    {
                        if (1 == n.Length)
                        {
                            sound.setVolume((ushort)n[0]);
                        }
                        sound.getVolume(ref ushVolume);
                    }
                    else
                    {
                        if (1 == n.Length)
                        {
                            sound.setSystemVolume((ushort)n[0]);
                        }
                        sound.getSystemVolume(ref ushVolume);
                    }
                    onEvent(_strCommand + " " + ushVolume);
                    return true;
                case "playing":
                    m_callback.getSoundCallback().isPlaying(ref nResult);
                    onEvent("playing " + nResult);
                    return true;
                case "contacts":
                    m_callback.getAddressBookCallback().enumContacts(m_pListener, m_pListener);
                    return true;
                case "call":
                    if (1 != args.Length)
                    {
                        return false;
                    }
                    m_callback.getCellPhoneCallback().call(args[0]);
                    return true;
                case "sms":
                    if (args.Length < 2)
                    {
                        return false;
                    }
                    m_callback.getCellPhoneCallback().sendSMS(args[0], _strArgs.Substring(args[0].Length).Trim());
                    return true;
                case "oem":
                    m_callback.getDeviceInfoCallback().getOEMInfo(ref strText);
                    onEvent("oem " + strText);
                    return true;
                case "deviceid":
                    if (null == n || 1 != n.Length || n[0] <= 0)
                    {
                        return false;
                    }
                    _deviceId(n[0]);
                    return true;
                case "freespace":
                    long lFreeSpace = 0;
                    m_callback.getFileSystemCallback().getAvailableFreeSpace(ref lFreeSpace);
                    onEvent("free space " + lFreeSpace);
                    return true;
                case "find":
                    if (args.Length < 1 || args.Length > 2 || (2 == args.Length && "folders" != args[1]))
                    {
                        return false;
                    }
                    _find(args[0], 2 == args.Length ? 1 : 0);
                    return true;
                case "network":
                    int nGPRS = 0;
                    m_callback.getNetworkCallback().isConnected(ref nResult);
                    m_callback.getNetworkCallback().isActiveConnectionGPRS(ref nGPRS);
                    onEvent("connected " + nResult + ", mobile " + nGPRS);
                    return true;
                case "url":
                    if (1 != args.Length)
                    {
                        return false;
                    }
                    m_callback.getOpenURLCallback().openUrl(args[0]);
                    return true;
                case "market":
                    m_callback.getOpenURLCallback().openMarket();
                    return true;
                case "backlight":
                    if ("0" != _strArgs && "1" != _strArgs)
                    {
                        return false;
                    }
                    m_callback.getPowerCallback().setKeepBacklightOn(int.Parse(_strArgs));
                    return true;
                case "message":
                    int nBar = _strArgs.IndexOf('|');
                    if (nBar < 0)
                    {
                        return false;
                    }
                    m_callback.getSystemMessageCallback().showSystemMessage(_strArgs.Substring(0, nBar), _strArgs.Substring(nBar + 1));
                    return true;
                case "trace":
                    m_callback.getTraceCallback().outputDebugString(_strArgs);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The arguments as whole numbers; null where one is not.
        /// </summary>
        static int[] _numbers(string[] _args)
        {
            int[] numbers = new int[_args.Length];
            for (int i = 0; i < _args.Length; ++i)
            {
                if (!int.TryParse(_args[i], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out numbers[i]))
                {
                    return null;
                }
            }
            return numbers;
        }

        void _screenSize(out int _nWidth, out int _nHeight)
        {
            _nWidth = 0;
            _nHeight = 0;
            m_callback.getDrawCallback().getWidth(ref _nWidth);
            m_callback.getDrawCallback().getHeight(ref _nHeight);
        }

        string _screenSize()
        {
            int nWidth;
            int nHeight;
            _screenSize(out nWidth, out nHeight);
            return nWidth + "x" + nHeight;
        }

        /// <summary>
        /// Paints an opaque rectangle into the engine's frame, of the size that the draw callback
        /// gives, and sends the frame.
        /// </summary>
        void _drawRect(int _nX, int _nY, int _nWidth, int _nHeight, int _nColor)
        {
            int nWidth;
            int nHeight;
            _screenSize(out nWidth, out nHeight);
            if (null == m_frame || m_frame.Length != nWidth * nHeight || m_nFrameWidth != nWidth)
            {
                m_frame = new int[nWidth * nHeight];
                m_nFrameWidth = nWidth;
            }

            for (int y = Math.Max(0, _nY); y < Math.Min(nHeight, _nY + _nHeight); ++y)
            {
                for (int x = Math.Max(0, _nX); x < Math.Min(nWidth, _nX + _nWidth); ++x)
                {
                    m_frame[y * nWidth + x] = unchecked((int)0xFF000000) | _nColor;
                }
            }

            IntPtr pixels = Marshal.AllocHGlobal(m_frame.Length * 4);
            try
            {
                Marshal.Copy(m_frame, 0, pixels, m_frame.Length);
                m_callback.getDrawCallback().draw(pixels, m_frame.Length * 4, nWidth, nHeight);
            }
            finally
            {
                Marshal.FreeHGlobal(pixels);
            }
            onEvent("frame " + nWidth + "x" + nHeight + " sent");
        }

        /// <summary>
        /// Plays a 16-bit sine tone of _nHz for _nMilliseconds.
        /// </summary>
        void _playTone(int _nHz, int _nMilliseconds, int _nSampleRate, int _nChannels)
        {
            int nFrames = (int)((long)_nSampleRate * _nMilliseconds / 1000);
            short[] samples = new short[nFrames * _nChannels];
            for (int i = 0; i < samples.Length; ++i)
            {
                samples[i] = (short)(Math.Sin(2 * Math.PI * _nHz * (i / _nChannels) / _nSampleRate) * short.MaxValue / 2);
            }

            IntPtr data = Marshal.AllocHGlobal(samples.Length * 2);
            try
            {
                Marshal.Copy(samples, 0, data, samples.Length);
                m_callback.getSoundCallback().play(data, samples.Length * 2, _nSampleRate, _nChannels);
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
            onEvent("play " + samples.Length * 2 + " bytes, " + _nSampleRate + " Hz, " + _nChannels + " channel(s)");
        }

        void _deviceId(int _nSize)
        {
            byte[] id = new byte[_nSize];
            IntPtr data = Marshal.AllocHGlobal(_nSize);
            try
            {
                Marshal.Copy(id, 0, data, _nSize);
                m_callback.getDeviceInfoCallback().getDeviceUniqueID(data, _nSize);
                Marshal.Copy(data, id, 0, _nSize);
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
            onEvent("device id " + Convert.ToHexString(id));
        }

        void _find(string _strPath, int _nFoldersOnly)
        {
            IFindFileCallback findFile = m_callback.getFindFileCallback();
            int nFound = 0;
            int nIsFile = 0;
            string strName = null;
            findFile.find(_strPath, _nFoldersOnly);
            for (findFile.next(ref nFound, ref strName); 0 != nFound; findFile.next(ref nFound, ref strName))
            {
                findFile.isFile(ref nIsFile);
                onEvent((0 != nIsFile ? "file " : "folder ") + strName);
            }
            onEvent("find end");
        }
    }
}
