/*
 * Checks network reachability in three independent ways. InternetState asks WinINet for the
 * connection flags. CheckedPing pings two fixed addresses, with the order chosen by
 * TaskInfo.ti.appLang. SocketConnect attempts a TCP connection to a fixed host on port 80 with a
 * timeout. Results of the flag check and the ping are kept in static fields that later calls
 * overwrite. All members are static and need no setup before use.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation; // for SimplePing()
using System.Runtime.InteropServices; //dll import
using System.Text;

namespace MelvoVex.LaMP
{
    public class Internet
    {
        /// <summary>
        /// Bit values for the flags word filled in by InternetGetConnectedState; several can be set
        /// at once, so each is tested with a mask.
        /// </summary>
        [Flags]
        private enum ConnectionState
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }

        /// <summary>
        /// Returns whether the machine reports a connection and writes the connection flags through
        /// the ref parameter.
        /// </summary>
        [DllImport("WININET", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedState(ref ConnectionState lpdwFlags, int dwReserved);

        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetCheckConnection(string lpszUrl, int dwFlags, int dwReserved);

        /// <summary>
        /// Static results of the last InternetState call, shared by all callers.
        /// </summary>
        private static bool isInternetConnected;
        private static bool isUsingModem;
        private static bool isOffline;
        private static bool isUsingLAN;
        private static bool isUsingProxy;
        private static bool isRasEnabled;

        private static bool isPinged;

        /// <summary>
        /// Refreshes the static flags from WinINet and traces every flag when no connection is
        /// reported.
        /// </summary>
        private static void InternetState()
        {
            try
            {
                ConnectionState flags = 0;
                isInternetConnected = InternetGetConnectedState(ref flags, 0);

                isUsingModem = ((flags & ConnectionState.INTERNET_CONNECTION_MODEM) != 0);
                isUsingLAN = ((flags & ConnectionState.INTERNET_CONNECTION_LAN) != 0);
                isOffline = ((flags & ConnectionState.INTERNET_CONNECTION_OFFLINE) != 0);
                isUsingProxy = ((flags & ConnectionState.INTERNET_CONNECTION_PROXY) != 0);
                isRasEnabled = ((flags & ConnectionState.INTERNET_RAS_INSTALLED) != 0);
            }
            catch (Exception ex) { Trace.TraceWarning("InternetState() ex: " + ex.ToString()); }
            // If the native call throws, the fields keep their values from the previous call and
            // those are traced and returned.
            if (!isInternetConnected)
            {
                Trace.TraceInformation("isInternetConnected=" + isInternetConnected.ToString());
                Trace.TraceInformation("isUsingModem=" + isUsingModem.ToString());
                Trace.TraceInformation("isUsingLAN=" + isUsingLAN.ToString());
                Trace.TraceInformation("isOffline=" + isOffline.ToString());
                Trace.TraceInformation("isUsingProxy=" + isUsingProxy.ToString());
                Trace.TraceInformation("isRasEnabled=" + isRasEnabled.ToString());
            }
        }

        /// <summary>
        /// Queries afresh each time instead of returning a cached value.
        /// </summary>
        internal static bool IsInternetConnected()
        {
            InternetState();
            return isInternetConnected;
        }

        /// <summary>
        /// The two addresses are tried in an order set by the application language. Because ||
        /// short-circuits, the second ping runs only when the first fails, so the worst case is
        /// about two one-second timeouts.
        /// </summary>
        internal static bool CheckedPing()
        {
            if (TaskInfo.ti.appLang == "ru") isPinged = SimplePing("203.0.113.50") == IPStatus.Success || SimplePing("203.0.113.107") == IPStatus.Success;
            else isPinged = SimplePing("203.0.113.107") == IPStatus.Success || SimplePing("203.0.113.50") == IPStatus.Success;

            return isPinged;
        }

        /// <summary>
        /// Returns true only when a TCP connection to the chosen host on port 80 completes within
        /// 1500 ms and EndConnect does not throw.
        /// </summary>
        internal static bool SocketConnect()
        {
            bool SSresult = false;

            // IPv4 TCP stream socket, closed in the finally block on every path.
            System.Net.Sockets.Socket SS = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, 
                System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);

            string host = "";
            
            // Only appLang "ru" selects the second host; any other value, including empty, selects
            // the first.
            if (TaskInfo.ti.appLang != "ru") host = "www.com";
            else host = "www.ru";

            try
            {
                // Connects on port 80 and waits at most 1500 ms for the attempt to finish. A
                // finished attempt may have failed: EndConnect throws then.
                IAsyncResult any = SS.BeginConnect(host, 80, null, null);
               
                // The second argument of WaitOne is exitContext; the first is the timeout in
                // milliseconds. A timeout leaves the result false and skips EndConnect.
                SSresult = any.AsyncWaitHandle.WaitOne(1500, true);
                if (SSresult) SS.EndConnect(any);

                if (!SSresult) Trace.TraceWarning("SocketConnect not success--" + host);
                
            }
            catch (Exception ex) { SSresult = false; Trace.TraceError("SocketConnect ex--" + host + ": " + ex.ToString()); }
            finally
            {
                SS.Close();
            }
            return SSresult;
        }

        /// <summary>
        /// Sends one ping and returns its status, or IPStatus.Unknown when Send or status reading
        /// throws. Non-success statuses are traced.
        /// </summary>
        internal static IPStatus SimplePing(string ip)
        {
            Ping pingSender = new Ping();

            IPStatus stat = IPStatus.Success;
            PingReply reply=null;

            try
            {
                 // 32 ASCII characters, giving a 32-byte echo payload.
                 string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
                 byte[] buffer = Encoding.ASCII.GetBytes(data);

                 // Timeout in milliseconds for the single echo request.
                 int timeOut = 1000;
                 reply = pingSender.Send(ip, timeOut, buffer);
                 stat = reply.Status;

                 if (stat != IPStatus.Success) Trace.TraceInformation("SimplePing--" + ip + ": do not ping: status=" + stat.ToString());
            }
            catch (Exception ex) { stat = IPStatus.Unknown; Trace.TraceError("SimplePing--" + ip + ": IP don't reply (exception). " + ex.ToString());
                // reply is non-null here only if the exception came after Send returned.
                if (reply != null)
                {
                    Trace.TraceError(reply.Status.ToString());
                    if (reply.Options != null) Trace.TraceError(reply.Options.ToString());
                }
            }
            finally { pingSender.Dispose(); }
            // The initial Success value never survives: every path assigns either the reply status
            // or Unknown.
            return stat;
        }
    }
}
