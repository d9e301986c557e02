using System;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;

using RC4IE;
using RemoteCalendars.Core;

namespace RemoteCalendars.AddIn
{
    /// <summary>
    /// The add-in's start, called by the mail client when it loads the add-in.
    /// </summary>
    public class RemoteCalendarsAddIn
    {
        /// <summary>
        /// Creates the controller on the RemoteCalendars folder of the user's application data,
        /// serves it to IE4RC at ipc://localhost:9090/RC4IEReference and puts its commands on the
        /// explorer's menu bar.
        /// </summary>
        public static void Startup(ApplicationClass application)
        {
            String folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RemoteCalendars");
            Directory.CreateDirectory(folder);
            RemoteCalendarsController controller = new RemoteCalendarsController(application, folder + Path.DirectorySeparatorChar);
            RC4IEClass.RemoteCalendarsController = controller;

            ChannelServices.RegisterChannel(new IpcChannel("localhost:9090"), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(RC4IEClass), "RC4IEReference", WellKnownObjectMode.Singleton);

            CommandBarPopup menu = (CommandBarPopup)application.ActiveExplorer().CommandBars.ActiveMenuBar.Controls.Add(
                MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, true);
            menu.Caption = "Remote Calendars";
            AddButton(menu, "Reload a calendar").Click += delegate { controller.ReloadRemoteCalendar(); };
            AddButton(menu, "Reload all calendars").Click += delegate { controller.ReloadAllRemoteCalendars(); };
            AddButton(menu, "Delete a calendar").Click += delegate { controller.DeleteRemoteCalendar(); };
        }

        private static CommandBarButton AddButton(CommandBarPopup menu, String caption)
        {
            CommandBarButton button = (CommandBarButton)menu.Controls.Add(
                MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
            button.Caption = caption;
            return button;
        }
    }
}
