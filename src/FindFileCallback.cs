/*
 * Answers native file-find requests as an iterator. find fills lists of matching file and
 * directory names, next hands out all files first and then the directories, and isFile tells which
 * kind the last returned name was. Paths that begin with the install prefix are answered from a
 * listing read from the dirList.txt resource at construction and matched by wildcard. Any other
 * path has the isolated-storage prefix stripped if it is present and is then listed from the
 * application's isolated store. FileRecord and DirectoryRecord hold that listing.
 */
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.IO;
using System.IO.IsolatedStorage;
using System.Collections.Generic;
using System.Windows.Resources;
using System;
using System.Windows;
using Microsoft.Phone.Controls;

namespace Tallarel
{
    public class FindFileCallback : IFindFileCallback
    {
        const string mc_strAppStorageName = @"\Applications\Install";
        const string mc_strLocalStorageName = @"\Applications\Data\";

        /// <summary>
        /// These are counts of characters skipped from where each prefix is found, not lengths
        /// taken from the prefix strings.
        /// </summary>
        const int mc_nAppDirNamLen = 66;
        const int mc_nAppISDirNamLen = 74;

        int m_nFileIdx;
        int m_nDirIdx;

        Regex m_regex;

        private IsolatedStorageFile m_store = IsolatedStorageFile.GetUserStoreForApplication();
        private List<string> m_files = new List<string>();
        private List<string> m_dirs = new List<string>();
        private bool m_bIsFile = true;

        private List<DirectoryRecord> m_appDirs = new List<DirectoryRecord>();

        public FindFileCallback()
        {
            _readAppDir();
        }

        public void
        find(
            [In, MarshalAs(UnmanagedType.BStr)] string _strFindPath,
            [In, MarshalAs(UnmanagedType.I4)] int _nFoldersOnly)
        {
             // Each find starts a fresh enumeration, so state from a previous search, even an
             // unfinished one, is dropped.
             m_files.Clear();
             m_dirs.Clear();
             m_nFileIdx = 0;
             m_nDirIdx = 0;
             m_bIsFile = true;

            // The install prefix counts only at position 0, and the path must then be at least 66
            // characters long, or Substring throws.
            int iIdx = _strFindPath.IndexOf(mc_strAppStorageName);
            if (iIdx == 0)
            {
                iIdx += mc_nAppDirNamLen;
                // One backslash after the skipped part is dropped so the remainder is relative,
                // for example "Data\*.png".
                if (iIdx < _strFindPath.Length && _strFindPath[iIdx] == '\\')
                {
                    ++iIdx;
                }
                _strFindPath = _strFindPath.Substring(iIdx);
                _findInAppDir(_strFindPath, _nFoldersOnly);
                return;
            }

            // The data prefix may sit anywhere; the last occurrence is used, and without one the
            // path is passed to the store unchanged.
            iIdx = _strFindPath.LastIndexOf(mc_strLocalStorageName);
            if (iIdx != -1)
            {
                iIdx += mc_nAppISDirNamLen;
                if (iIdx < _strFindPath.Length && _strFindPath[iIdx] == '\\')
                {
                    ++iIdx;
                }
                _strFindPath = _strFindPath.Substring(iIdx);
            }

            try
            {
                // With _nFoldersOnly nonzero, m_files stays empty from the Clear above.
                if (_nFoldersOnly == 0)
                {
                    m_files = new List<string>(m_store.GetFileNames(_strFindPath));
                }
                m_dirs = new List<string>(m_store.GetDirectoryNames(_strFindPath));
            }
            catch (System.IO.DirectoryNotFoundException) { }
        }

        public void
        isFile([In, Out, MarshalAs(UnmanagedType.I4)] ref int _nResult)
        {
            // This reflects the name last returned by next, and it is 1 before any call.
            _nResult = m_bIsFile == true ? 1 : 0;
        }
        
        public void
        next(
            [In, Out, MarshalAs(UnmanagedType.I4)] ref int _nResult,
            [In, Out, MarshalAs(UnmanagedType.BStr)] ref string _strFileName)
        {
            if (m_files != null && m_nFileIdx < m_files.Count)
            {
                _strFileName = m_files[m_nFileIdx];
                ++m_nFileIdx;

                m_bIsFile = true;
                _nResult = 1;
                return;
            }
            
            if (m_dirs != null && m_nDirIdx < m_dirs.Count)
            {
                _strFileName = m_dirs[m_nDirIdx];
                ++m_nDirIdx;

                m_bIsFile = false;
                _nResult = 1;
                return;
            }

            // Indices are not reset, so further calls keep returning 0 until find runs again.
            _strFileName = String.Empty;
            _nResult = 0;
        }

        /// <summary>
        /// Turns a wildcard into an anchored regex: "*.txt" escapes to "\*\.txt" and becomes
        /// "^.*\.txt$", and "?" becomes ".".
        /// </summary>
        private static string _wildcardToRegex(string _strPattern)
        {
            return "^" + Regex.Escape(_strPattern).
                Replace(@"\*", ".*").
                Replace(@"\?", ".") + "$";
           
        }

        private void
        _findInAppDir(
            [In, MarshalAs(UnmanagedType.BStr)] string _strFindPath,
            [In, MarshalAs(UnmanagedType.I4)] int _nFoldersOnly)
        {
            string strFindDir = String.Empty;
            string strFindRule = _strFindPath;

            // "Data\Maps\*.png" splits into directory "Data\Maps" and rule "*.png"; with no
            // backslash the directory is "", which matches only a listing entry with an empty
            // name.
            int nSlashPos = _strFindPath.LastIndexOf('\\');
            if (nSlashPos >= 0)
            {
                strFindDir = _strFindPath.Substring(0, nSlashPos);
                strFindRule = _strFindPath.Substring(strFindDir.Length + 1);
            }

            int idx = -1;
            int i = 0;
            // The directory lookup is exact and case-sensitive, and the first match wins; an
            // unknown directory returns with no results.
            for (i = 0; i < m_appDirs.Count; ++i)
            {
                if (m_appDirs[i].name() == strFindDir)
                {
                    idx = i;
                    break;
                }
            }

            if (idx == -1)
            {
                return;
            }

            // Entry names inside the directory are matched without regard to case.
            m_regex = new Regex(_wildcardToRegex(strFindRule), RegexOptions.IgnoreCase);

            List<FileRecord> files = m_appDirs[idx].m_files;
            for (int j = 0; j < files.Count; ++j)
            {
                if (m_regex.IsMatch(files[j].strName))
                {
                    if (files[j].bIsFile == true)
                    {
                        m_files.Add(files[j].strName);
                    }
                    else
                    {
                        m_dirs.Add(files[j].strName);
                    }
                }
            }
        }

        private void
        _readAppDir()
        {
            m_appDirs.Clear();

            // A line ending in ':' names a directory, with '/' changed to '\'. The lines after it,
            // up to a blank line, are its entries, and a trailing '/' marks a subfolder. For
            // example, "Data/Maps:", "a.png" and "sub/" give "Data\Maps" with file a.png and
            // folder sub. Lines outside a block that do not end in ':' are skipped.
            Uri url = new Uri("dirList.txt", UriKind.Relative);
            StreamResourceInfo streamInfo = Application.GetResourceStream(url);
            using StreamReader reader = new StreamReader(streamInfo.Stream);

            string line = String.Empty;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Length > 0 && line.EndsWith(":") == true)
                {
                    line = line.Remove(line.Length - 1);
                    line = line.Replace('/', '\\');

                    DirectoryRecord directory = new DirectoryRecord(line);

                    // A block ended by end of file rather than a blank line is still added below.
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Length == 0)
                        {
                            break;
                        }

                        bool bIsFile = true;
                        if (line.EndsWith("/") == true)
                        {
                            line = line.Remove(line.Length - 1);
                            bIsFile = false;
                        }

                        directory.add(line, bIsFile);
                    }

                    m_appDirs.Add(directory);
                }
            }
        }
    }

    /// <summary>
    /// Holds one listing entry, with bIsFile false for a subfolder.
    /// </summary>
    class FileRecord
    {
        public string strName;
        public bool bIsFile;

        public FileRecord(string _strName, bool _bIsFile)
        {
            strName = _strName;
            bIsFile = _bIsFile;
        }
    }

    class DirectoryRecord
    {
        private string m_strName;
        /// <summary>
        /// This list is public because _findInAppDir reads it directly.
        /// </summary>
        public List<FileRecord> m_files;

        public DirectoryRecord(string _strName)
        {
            m_strName = _strName;
            m_files = new List<FileRecord>();
        }

        public void
        add(string _strFileName, bool _bIsFile)
        {
            m_files.Add(new FileRecord(_strFileName, _bIsFile));
        }

        public string
        name()
        {
            return m_strName;
        }
    }
}
