// Stand-in for the mail client as a host program: it makes the in-memory client of stubs/Outlook,
// adds the subfolders of the default calendar folder named on the command line, starts the add-in
// and shows one window whose menu bar holds the menus that were added to the explorer's menu bar.
// It runs until that window closes.
using System;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using RemoteCalendars.AddIn;

namespace OutlookHost
{
    static class Program
    {
        [STAThread]
        static void Main(String[] args)
        {
            ApplicationClass application = new ApplicationClass();
            MAPIFolder calendar = application.GetNamespace("MAPI").GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
            foreach (String name in args)
                calendar.Folders.Add(name);
            RemoteCalendarsAddIn.Startup(application);

            Form window = new Form();
            window.Text = "Outlook";
            MenuStrip menuBar = new MenuStrip();
            AddControls(menuBar.Items, application.ActiveExplorer().CommandBars.ActiveMenuBar.Controls);
            window.MainMenuStrip = menuBar;
            window.Controls.Add(menuBar);
            Console.WriteLine("Outlook is running");
            Application.Run(window);
        }

        /// <summary>
        /// A popup becomes a menu of its controls; a click on a button raises its Click.
        /// </summary>
        private static void AddControls(ToolStripItemCollection items, CommandBarControls controls)
        {
            for (int i = 1; i <= controls.Count; i++)
            {
                CommandBarControl control = controls[i];
                ToolStripMenuItem item = new ToolStripMenuItem(control.Caption);
                if (control is CommandBarPopup)
                    AddControls(item.DropDownItems, ((CommandBarPopup)control).Controls);
                else
                    item.Click += delegate { control.Execute(); };
                items.Add(item);
            }
        }
    }
}
