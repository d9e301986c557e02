/*
 * Passes a subscription URL to a controller shared by all instances through a static setter, and
 * shows any exception's message in a message box instead of rethrowing it.
 */
using System;
using System.Windows.Forms;

using RemoteCalendars.Core;

namespace RC4IE
{
    public class RC4IEClass : MarshalByRefObject
    {
        static RC4IEClass _rc4ie = null;
        static RemoteCalendarsController _controller;

        public RC4IEClass()
            : base()
        { }


        public static RemoteCalendarsController RemoteCalendarsController
        { 
            set 
            {
                // Must be assigned before SubscribeFromIE runs; otherwise the null field throws
                // there, and the catch block shows that error.
                _controller = value;
            }
        }

        public void SubscribeFromIE(string url)
        {
            try
            {
                _controller.SubscribeFromIE(url);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

        }
    }
}
