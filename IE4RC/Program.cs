/*
 * Takes a URL from the command line, makes sure an OUTLOOK process is running (starting one if
 * none is found), and then asks a remote object on a local IPC channel to subscribe to that URL,
 * retrying every five seconds until a call succeeds.
 */
using System;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using RC4IE;


namespace IE4RC
{
    class Program
    {
        static IpcChannel m_IpcChan;
        static void Main(string[] args)
        {
            string url = args[0];
            m_IpcChan = new IpcChannel();
            ChannelServices.RegisterChannel(m_IpcChan, false);
            Process myOutlook = null;
            try {
                // Indexing [0] throws when no process matches, so the catch leaves myOutlook null
                // and Outlook is started below.
                myOutlook = Process.GetProcessesByName("OUTLOOK")[0];
            } catch (Exception ) {
                Console.WriteLine("Outlook will be started");
            }

            int iTime = 0;
            if(myOutlook == null) {
                Process.Start("OUTLOOK.EXE");
                myOutlook = Process.GetProcessesByName("OUTLOOK")[0];
                myOutlook.WaitForInputIdle();
            }
            
            while(!SubscribeUrl(url)) {
                Thread.Sleep(5000);
                iTime++;
                Console.WriteLine("Try {0}", iTime);
            }
           
        }

        static bool SubscribeUrl(string url) {
            try {
                // GetObject only builds a proxy, so an unreachable server shows up as an exception
                // from SubscribeFromIE, which is caught and reported as false.
                RC4IEClass rc4ie = (RC4IEClass) Activator.GetObject(
                                    typeof(RC4IEClass),
                                    "ipc://localhost:9090/RC4IEReference");
                if (rc4ie != null) {
                    rc4ie.SubscribeFromIE(url);
                    return true;
                }
                else
                    return false;
            } catch (RemotingException re) {
                Console.WriteLine(re.Message);
                return false;
            } catch (Exception e) {
                Console.WriteLine(e.Message);
                return false;
            }

        }
    }
}
