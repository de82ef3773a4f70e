using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MelvoVex.LaMP
{
    /// <summary>
    /// COM interface of the DirectVobSub subtitle filter (methods in vtable order); FilePlayer
    /// uses it to hide the filter's own subtitles.
    /// </summary>
    [ComImport, Guid("EBE1FB08-3957-47CA-AF13-5827E5442E56"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDirectVobSub
    {
        [PreserveSig]
        int get_FileName([MarshalAs(UnmanagedType.LPWStr)] StringBuilder fn);
        [PreserveSig]
        int put_FileName([MarshalAs(UnmanagedType.LPWStr)] string fn);
        [PreserveSig]
        int get_LanguageCount(out int nLangs);
        [PreserveSig]
        int get_LanguageName(int iLanguage, out IntPtr ppName);
        [PreserveSig]
        int get_SelectedLanguage(out int iSelected);
        [PreserveSig]
        int put_SelectedLanguage(int iSelected);
        [PreserveSig]
        int get_HideSubtitles([MarshalAs(UnmanagedType.I1)] out bool fHideSubtitles);
        [PreserveSig]
        int put_HideSubtitles([MarshalAs(UnmanagedType.I1)] bool fHideSubtitles);
    }
}
