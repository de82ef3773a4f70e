/*
 * Declares a platform call to SetCursor in coredll.dll, alongside two parameterless static methods
 * with empty bodies.
 */
using System;
using System.Runtime.InteropServices;

namespace MelvoVex.LaMP
{
    public static class CursorH
    {

        [DllImport("coredll.dll")]
        public static extern IntPtr SetCursor(IntPtr hCursor);

        public static void Hide_()
        {


        }
        public static void Show_()
        {

        }

    }
}
