/*
 * xUnit tests that drive RemoteCalendarsController and the add-in against the in-memory mail
 * client and a local HTTP server. xUnit makes a new instance for each test, so each test gets its
 * own temporary settings folder and server. Each test serves calendar texts and registers
 * Dialogs.WhenShown for any modal dialog the call will open. It then calls the controller and
 * checks the folders' items, ErrorLog.txt and the calendario elements of RemoteCalendars.xml.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using RC4IE;
using RemoteCalendars.AddIn;
using RemoteCalendars.Core;
using Xunit;

namespace RemoteCalendars.Tests
{
    public class RemoteCalendarsControllerTests : IDisposable
    {
        private const String Ics = "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nX-WR-CALNAME:Lavoro\r\n"
            + "BEGIN:VEVENT\r\nSUMMARY:Riunione\\, team\r\nDESCRIPTION:Prima riga\\nseconda\\; \r\n terza\\\\\r\n"
            + "LOCATION:Sala 1\r\nCATEGORIES:Work\r\nDTSTART;TZID=America/New_York:20301210T090000\r\n"
            + "DTEND;TZID=America/New_York:20301210T100000\r\nBEGIN:VALARM\r\nDESCRIPTION:Alarm\r\nEND:VALARM\r\nEND:VEVENT\r\n"
            + "BEGIN:VEVENT\r\nSUMMARY:Natale\r\nDTSTART;VALUE=DATE:20011225\r\nEND:VEVENT\r\n"
            + "BEGIN:VEVENT\r\nSUMMARY:Rotto\r\nDTSTART:garbage\r\nEND:VEVENT\r\n"
            + "BEGIN:VTODO\r\nSUMMARY:Report\r\nDUE:20301201T120000Z\r\nEND:VTODO\r\nEND:VCALENDAR\r\n";

        /// <summary>
        /// The path ends in a separator because file names such as RemoteCalendars.xml are appended
        /// to it directly.
        /// </summary>
        private readonly String _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly ApplicationClass _application = new ApplicationClass();
        private readonly NameSpace _nameSpace;
        private readonly Server _server = new Server();

        public RemoteCalendarsControllerTests()
        {
            Directory.CreateDirectory(_folder);
            _nameSpace = _application.GetNamespace("MAPI");
        }

        /// <summary>
        /// The server is closed first, then the folder is deleted with all the files the controller
        /// wrote.
        /// </summary>
        public void Dispose()
        {
            _server.Dispose();
            Directory.Delete(_folder, true);
        }

        private MAPIFolder Calendar
        {
            get { return _nameSpace.GetDefaultFolder(OlDefaultFolders.olFolderCalendar); }
        }

        private MAPIFolder Tasks
        {
            get { return _nameSpace.GetDefaultFolder(OlDefaultFolders.olFolderTasks); }
        }

        /// <summary>
        /// Loads RemoteCalendars.xml from the given folder, or from the test folder by default.
        /// Loading throws if the file does not exist.
        /// </summary>
        private XmlElement[] Settings(String folder = null)
        {
            XmlDocument document = new XmlDocument();
            document.Load((folder ?? _folder) + "RemoteCalendars.xml");
            return document.DocumentElement.SelectNodes("calendario").Cast<XmlElement>().ToArray();
        }

        /// <summary>
        /// Builds a bare VEVENT with a floating start. The tests serve it without any VCALENDAR
        /// wrapper around it.
        /// </summary>
        private static String Event(String summary, String start)
        {
            return "BEGIN:VEVENT\r\nSUMMARY:" + summary + "\r\nDTSTART:" + start + "\r\nEND:VEVENT\r\n";
        }

        private static String[] Subjects(MAPIFolder folder)
        {
            // dynamic reads Subject without a cast to a concrete item type. Sorting makes the
            // comparison independent of load order.
            return folder.Items.Cast<dynamic>().Select(item => (String)item.Subject).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void SubscribeFromIE_LoadsEventsAndTodosAndSavesTheCalendar()
        {
            _server.Files["/cal/lavoro.ics"] = Ics;
            String url = _server.Url + "cal/lavoro.ics";

            new RemoteCalendarsController(_application, _folder).SubscribeFromIE(url);

            AppointmentItem[] events = Calendar.Items.Cast<AppointmentItem>().OrderBy(e => e.Subject).ToArray();
            Assert.Equal(new[] { "Natale", "Riunione, team" }, events.Select(e => e.Subject));
            AppointmentItem meeting = events[1];
            TimeZoneInfo newYork = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");
            // A TZID start is converted to local time. 09:00 in New York is expected as whatever
            // local time that instant is.
            Assert.Equal(TimeZoneInfo.ConvertTime(new DateTime(2030, 12, 10, 9, 0, 0), newYork, TimeZoneInfo.Local), meeting.Start);
            Assert.Equal(TimeZoneInfo.ConvertTime(new DateTime(2030, 12, 10, 10, 0, 0), newYork, TimeZoneInfo.Local), meeting.End);
            Assert.Equal("Prima riga\nseconda; terza\\", meeting.Body);
            Assert.Equal("Sala 1", meeting.Location);
            // The event's own category is followed by a comma and the calendar's categories, which
            // are empty here: "Work" + "," + "" gives "Work,".
            Assert.Equal("Work,", meeting.Categories);
            // The VALARM gives the meeting a reminder.
            Assert.True(meeting.ReminderSet);
            Assert.False(meeting.AllDayEvent);
            Assert.Equal(url, meeting.UserProperties["RemoteCalendarUrl"].Value.ToString());
            AppointmentItem christmas = events[0];
            Assert.True(christmas.AllDayEvent);
            Assert.Equal(new DateTime(2001, 12, 25), christmas.Start);
            Assert.Equal(new DateTime(2001, 12, 26), christmas.End);
            // A new appointment has a reminder by default, so this false shows the loader clears
            // it for an event with no VALARM.
            Assert.False(christmas.ReminderSet);

            TaskItem task = Tasks.Items.Cast<TaskItem>().Single();
            Assert.Equal("Report", task.Subject);
            // The trailing Z marks the due time as UTC, which the controller converts to local
            // time.
            Assert.Equal(TimeZoneInfo.ConvertTime(new DateTime(2030, 12, 1, 12, 0, 0), TimeZoneInfo.Utc, TimeZoneInfo.Local), task.DueDate);
            // The unparseable event is logged with its title while the other items still load.
            Assert.Contains("Appointment title which caused the error: Rotto", File.ReadAllText(_folder + "ErrorLog.txt"));

            XmlElement calendario = Settings().Single();
            // The name comes from X-WR-CALNAME.
            Assert.Equal("Lavoro", calendario.GetAttribute("nome"));
            Assert.Equal(url, calendario.GetAttribute("url"));
            Assert.Equal(Calendar.EntryID, calendario.GetAttribute("entryId"));
            Assert.Equal(Calendar.StoreID, calendario.GetAttribute("storeId"));
            Assert.Equal("", calendario.GetAttribute("categories"));
            foreach (String flag in new[] { "noReminders", "noTasks", "markPrivate", "isGoogleCalendar", "usesCredentials" })
                Assert.False(XmlConvert.ToBoolean(calendario.GetAttribute(flag)), flag);
            // The stamp depends on the clock, so it is only checked to parse as an XML date.
            XmlConvert.ToDateTime(calendario.GetAttribute("ultimoAggiornamento"), XmlDateTimeSerializationMode.Unspecified);
        }

        [Fact]
        public void SubscribeFromIE_AsksForCredentialsOnA401AndSavesNothingWhenCancelled()
        {
            _server.Files["/privato.ics"] = Event("Segreto", "20301210T090000");
            _server.Password = "secret";
            RemoteCalendarsController controller = new RemoteCalendarsController(_application, _folder);

            // Registered before the call, because SubscribeFromIE shows the login form modally on
            // the 401. Cancelling must leave no settings element and no items.
            Dialogs.WhenShown<HttpLogInForm>(form => form.Find<Button>("_cancelButton").PerformClick());
            controller.SubscribeFromIE(_server.Url + "privato.ics");
            Assert.Empty(Settings());
            Assert.Equal(0, Calendar.Items.Count);

            Dialogs.WhenShown<HttpLogInForm>(form =>
            {
                form.Find<TextBox>("_usernameTextbox").Text = "user";
                form.Find<TextBox>("_passwordTextbox").Text = "secret";
                form.Find<Button>("_okButton").PerformClick();
            });
            controller.SubscribeFromIE(_server.Url + "privato.ics");
            Assert.Equal(new[] { "Segreto" }, Subjects(Calendar));
            XmlElement calendario = Settings().Single();
            // With no X-WR-CALNAME, the name is the last segment of the URL.
            Assert.Equal("privato.ics", calendario.GetAttribute("nome"));
            Assert.Equal("true", calendario.GetAttribute("usesCredentials"));
            Assert.Equal("user", calendario.GetAttribute("userName"));
            Assert.Equal("secret", calendario.GetAttribute("password"));

            // A reload uses the stored credentials without asking again.
            _server.Files["/privato.ics"] = Event("Nuovo segreto", "20301210T090000");
            // No dialog is registered here, so a login prompt would leave this call waiting.
            // Passing shows that the stored user name and password are reused.
            controller.ReloadAllRemoteCalendars();
            Assert.Equal(new[] { "Nuovo segreto" }, Subjects(Calendar));
        }

        [Fact]
        public void ReloadRemoteCalendar_ReplacesTheItemsInTheFolderAndWithTheOptionsChosen()
        {
            // The subfolder that the reload dialog is expected to offer as a target.
            MAPIFolder lavoro = Calendar.Folders.Add("Lavoro");
            _server.Files["/a.ics"] = Ics;
            RemoteCalendarsController controller = new RemoteCalendarsController(_application, _folder);
            controller.SubscribeFromIE(_server.Url + "a.ics");
            _server.Files["/a.ics"] = Event("Nuovo", "20301210T090000")
                + "BEGIN:VTODO\r\nSUMMARY:Altro report\r\nEND:VTODO\r\n";

            Dialogs.WhenShown<ReloadRemoteCalendars>(form =>
            {
                // The test expects index 0 of this combo box to pick the Lavoro subfolder.
                form.Find<ComboBox>("_calendarComboBox").SelectedIndex = 0;
                form.Find<CheckBox>("_noTasksCheckBox").Checked = true;
                form.Find<CheckBox>("_noRemindersCheckBox").Checked = true;
                form.Find<CheckBox>("_markAsPrivateCheckBox").Checked = true;
                form.Find<Button>("_okButton").PerformClick();
            });
            controller.ReloadRemoteCalendar();

            // The old items are removed from the default folders. The new VTODO is not loaded
            // because noTasks is set.
            Assert.Equal(0, Calendar.Items.Count);
            Assert.Equal(0, Tasks.Items.Count);
            AppointmentItem nuovo = lavoro.Items.Cast<AppointmentItem>().Single();
            Assert.Equal("Nuovo", nuovo.Subject);
            // noReminders clears the reminder that a new appointment has by default.
            Assert.False(nuovo.ReminderSet);
            Assert.Equal(OlSensitivity.olPrivate, nuovo.Sensitivity);
            XmlElement calendario = Settings().Single();
            Assert.Equal(lavoro.EntryID, calendario.GetAttribute("entryId"));
            Assert.Equal("true", calendario.GetAttribute("noTasks"));
        }

        [Fact]
        public void ReloadRemoteCalendar_TakesTheDefaultFolderForACalendarWhoseFolderIsGone()
        {
            MAPIFolder lavoro = Calendar.Folders.Add("Lavoro");
            _server.Files["/b.ics"] = Event("Bi", "20301210T090000");
            // A template where {0} is the file name and {1} the entryId. The second element gets
            // "gone", for which GetFolderFromID throws.
            String calendario = "<calendario nome='{0}' url='" + _server.Url + "{0}' ultimoAggiornamento='2020-01-01T00:00:00' noReminders='false' noTasks='false'"
                + " markPrivate='false' entryId='{1}' storeId='" + lavoro.StoreID + "' isGoogleCalendar='false' usesCredentials='false'/>";
            File.WriteAllText(_folder + "RemoteCalendars.xml", "<calendari>" + String.Format(calendario, "a.ics", lavoro.EntryID)
                + String.Format(calendario, "b.ics", "gone") + "</calendari>");

            Dialogs.WhenShown<ReloadRemoteCalendars>(form =>
            {
                // Index 1 is the second calendario, b.ics.
                form.Find<ComboBox>("_nameComboBox").SelectedIndex = 1;
                form.Find<Button>("_okButton").PerformClick();
            });
            new RemoteCalendarsController(_application, _folder).ReloadRemoteCalendar();

            Assert.Equal(new[] { "Bi" }, Subjects(Calendar));
            // The element whose folder was missing now records the default calendar's EntryID.
            Assert.Equal(Calendar.EntryID, Settings()[1].GetAttribute("entryId"));
        }

        [Fact]
        public void ReloadAllRemoteCalendars_StampsEachCalendarAndLogsOneThatFails()
        {
            _server.Files["/uno.ics"] = Event("Uno", "20301210T090000");
            // The escaped name is kept in the URL, so the request path matches this key.
            _server.Files["/due%20x.ics"] = Event("Due", "20301211T090000");
            _server.Files["/tre.ics"] = Event("Tre", "20301212T090000");
            RemoteCalendarsController controller = new RemoteCalendarsController(_application, _folder);
            foreach (String file in new[] { "uno.ics", "due%20x.ics", "tre.ics" })
                controller.SubscribeFromIE(_server.Url + file);
            _server.Files["/uno.ics"] = Event("Uno bis", "20301210T090000");
            // Without this file, the reload of tre.ics gets a 404 and is logged.
            _server.Files.Remove("/tre.ics");
            String[] before = Settings().Select(c => c.GetAttribute("ultimoAggiornamento")).ToArray();

            controller.ReloadAllRemoteCalendars();

            // Tre is still present, so a failed reload leaves the earlier items in place. Uno is
            // replaced by its new version.
            Assert.Equal(new[] { "Due", "Tre", "Uno bis" }, Subjects(Calendar));
            String[] after = Settings().Select(c => c.GetAttribute("ultimoAggiornamento")).ToArray();
            Assert.NotEqual(before[0], after[0]);
            Assert.NotEqual(before[1], after[1]);
            // Only calendars that reloaded get a new stamp.
            Assert.Equal(before[2], after[2]);
            Assert.Contains("At the method: ReloadAllRemoteCalendars", File.ReadAllText(_folder + "ErrorLog.txt"));
        }

        [Fact]
        public void DeleteRemoteCalendar_RemovesTheElementAndItsItems()
        {
            _server.Files["/uno.ics"] = Event("Uno", "20301210T090000");
            _server.Files["/due.ics"] = Ics;
            RemoteCalendarsController controller = new RemoteCalendarsController(_application, _folder);
            controller.SubscribeFromIE(_server.Url + "uno.ics");
            controller.SubscribeFromIE(_server.Url + "due.ics");

            Dialogs.WhenShown<DeleteRemoteCalendars>(form =>
            {
                form.Find<ComboBox>("_nameComboBox").SelectedIndex = 1;
                form.Find<Button>("_okButton").PerformClick();
            });
            controller.DeleteRemoteCalendar();

            Assert.Equal(new[] { "Uno" }, Subjects(Calendar));
            Assert.Equal(0, Tasks.Items.Count);
            Assert.Equal("uno.ics", Settings().Single().GetAttribute("nome"));
        }

        [Fact]
        public void ReloadAllRemoteCalendars_LoadsAGoogleCalendarWithConvertedTimes()
        {
            MAPIFolder google = Calendar.Folders.Add("Google");
            // The feed's zone is chosen to differ from the local one, so the conversion is
            // exercised.
            String zone = TimeZoneInfo.Local.Id == "Asia/Tokyo" ? "Europe/Rome" : "Asia/Tokyo";
            _server.Password = "gsecret";
            String feed = "<feed xmlns='http://www.w3.org/2005/Atom' xmlns:gd='http://schemas.google.com/g/2005' xmlns:gCal='http://schemas.google.com/gCal/2005'>"
                + "<gCal:timezone value='" + zone + "'/>";
            String cenaEntry = "<entry><title>Cena</title><link rel='self' href='" + _server.Url + "e/1'/><category term='Casa'/>"
                + "<gd:when startTime='2030-12-10T20:00:00.000+09:00' endTime='2030-12-10T22:30:00.000+09:00'/>"
                + "<gd:where valueString='Ristorante'/></entry>";
            String corso = "<entry><title>Corso</title><link rel='self' href='" + _server.Url + "e/3'/>";
            // Asked for single events, the feed gives each occurrence of Corso, on two pages.
            _server.Files["/calendar/feeds/user/private/full"] = feed + cenaEntry + corso + "<gd:recurrence>DTSTART:20301202T100000\nRRULE:FREQ=WEEKLY;COUNT=2</gd:recurrence></entry></feed>";
            // The next link joins the two pages. Its &amp; reads as a plain & once the feed is
            // parsed, which matches the key of the second page.
            _server.Files["/calendar/feeds/user/private/full?singleevents=true"] = feed + "<link rel='next' href='" + _server.Url
                + "calendar/feeds/user/private/full?singleevents=true&amp;start-index=3'/>" + cenaEntry + corso + "<gd:when startTime='2030-12-02T10:00:00'/></entry></feed>";
            _server.Files["/calendar/feeds/user/private/full?singleevents=true&start-index=3"] = feed + corso + "<gd:when startTime='2030-12-09T10:00:00'/></entry>"
                + "<entry><title>Ferie</title><link rel='self' href='" + _server.Url + "e/2'/><gd:when startTime='2030-08-01' endTime='2030-08-03'/></entry></feed>";
            // Only feed paths are served. The test expects the controller to reach them from this
            // ical URL, yet tag each item with the URL as stored.
            String url = _server.Url + "calendar/ical/user/private-abc123/basic.ics";
            // isGoogleCalendar and the stored credentials, which match the server's password,
            // drive this reload without any dialog.
            File.WriteAllText(_folder + "RemoteCalendars.xml", "<calendari><calendario nome='G' url='" + url
                + "' ultimoAggiornamento='2020-01-01T00:00:00' categories='Google' noReminders='false' noTasks='false' markPrivate='false' entryId='"
                + google.EntryID + "' storeId='" + google.StoreID + "' isGoogleCalendar='true' usesCredentials='true' userName='user' password='gsecret'/></calendari>");

            new RemoteCalendarsController(_application, _folder).ReloadAllRemoteCalendars();

            Assert.Equal(0, Calendar.Items.Count);
            AppointmentItem[] events = google.Items.Cast<AppointmentItem>().OrderBy(e => e.Subject).ToArray();
            TimeZoneInfo feedZone = TimeZoneInfo.FindSystemTimeZoneById(zone);
            AppointmentItem cena = events[0];
            Assert.Equal("Cena", cena.Subject);
            // The assertion takes 20:00 as wall-clock time in the feed's zone and converts it to
            // local time.
            Assert.Equal(TimeZoneInfo.ConvertTime(new DateTime(2030, 12, 10, 20, 0, 0), feedZone, TimeZoneInfo.Local), cena.Start);
            Assert.Equal(TimeZoneInfo.ConvertTime(new DateTime(2030, 12, 10, 22, 30, 0), feedZone, TimeZoneInfo.Local), cena.End);
            Assert.Equal("Ristorante", cena.Location);
            // The entry's category comes first, then the calendar's own categories.
            Assert.Equal("Casa,Google", cena.Categories);
            Assert.Equal(url, cena.UserProperties["RemoteCalendarUrl"].Value.ToString());
            Assert.Equal(new[] { "Cena", "Corso", "Corso", "Ferie" }, events.Select(e => e.Subject));
            // Ferie has date-only times, so it is all-day. With no gd:where, its Location stays
            // null.
            Assert.True(events[3].AllDayEvent);
            Assert.Null(events[3].Location);
        }
    
        [Fact]
        public void AddIn_ServesSubscribeFromIEOverIpcAndAddsTheMenu()
        {
            // The add-in keeps its settings under this variable, in a RemoteCalendars subfolder,
            // which the Settings call below reads.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _folder);
            _server.Files["/lavoro.ics"] = Ics;
            RemoteCalendarsAddIn.Startup(_application);

            // A remoting proxy to the object that Startup publishes over IPC. The call runs in the
            // add-in as if it came from the browser side.
            RC4IEClass rc4ie = (RC4IEClass)Activator.GetObject(typeof(RC4IEClass), "ipc://localhost:9090/RC4IEReference");
            rc4ie.SubscribeFromIE(_server.Url + "lavoro.ics");

            Assert.Equal(new[] { "Natale", "Riunione, team" }, Subjects(Calendar));
            Assert.Equal("Lavoro", Settings(_folder + "RemoteCalendars" + Path.DirectorySeparatorChar).Single().GetAttribute("nome"));
            // Startup adds one popup at the start of the menu bar, holding three entries.
            CommandBarPopup menu = (CommandBarPopup)_application.ActiveExplorer().CommandBars.ActiveMenuBar.Controls[1];
            Assert.Equal("Remote Calendars", menu.Caption);
            Assert.Equal(3, menu.Controls.Count);
        }
    }
}
