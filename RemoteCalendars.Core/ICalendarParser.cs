/*
 * Turns the text of an iCalendar file into mail-client items. Righe unfolds and splits the content
 * lines, the constructor gathers each VEVENT or VTODO's properties into a dictionary, and Crea
 * makes an appointment or a task from them. Every item is tagged with the calendar's address in
 * the user property RemoteCalendarUrl. Data converts times to the machine's zone with TZ4Net, and
 * Unescape restores escaped text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Microsoft.Office.Interop.Outlook;
using TZ4Net;

namespace RemoteCalendars.Core
{
    /// <summary>
    /// Reads an iCalendar file into the mail client by the same rules as GCalendarParser: one
    /// appointment for each VEVENT and one task for each VTODO. Recurrence rules are not expanded,
    /// and components nested in an event or a to-do (alarms) are passed over.
    /// </summary>
    class ICalendarParser
    {
        private ApplicationClass _application;
        private RemoteCalendar _calendar;

        public ICalendarParser(ApplicationClass application, RemoteCalendar calendar, String text)
        {
            _application = application;
            _calendar = calendar;

            // proprieta is null outside any VEVENT or VTODO and holds the open component's
            // properties inside one; annidati counts components opened inside it and not yet
            // closed.
            String tipo = null;
            Dictionary<String, String[]> proprieta = null;
            int annidati = 0;
            foreach (String[] riga in Righe(text))
            {
                // A BEGIN inside a component, such as BEGIN:VALARM, only deepens the nesting. For
                // example VEVENT, VALARM, END:VALARM, END:VEVENT takes annidati to 1, then 0, then
                // creates the event.
                if (riga[0] == "BEGIN" && proprieta != null)
                {
                    annidati++;
                }
                else if (riga[0] == "BEGIN" && (riga[2] == "VEVENT" || riga[2] == "VTODO"))
                {
                    // A BEGIN of any other component outside an event or to-do, such as VCALENDAR
                    // or VTIMEZONE, matches neither branch, so its own lines are passed over.
                    tipo = riga[2];
                    proprieta = new Dictionary<String, String[]>();
                }
                else if (riga[0] == "END" && proprieta != null)
                {
                    if (annidati > 0)
                    {
                        annidati--;
                    }
                    else
                    {
                        // Setting proprieta to null closes the component, so lines up to the next
                        // VEVENT or VTODO are ignored.
                        Crea(tipo, proprieta);
                        proprieta = null;
                    }
                }
                else if (proprieta != null && annidati == 0 && !proprieta.ContainsKey(riga[0]))
                {
                    // Only the first line of each name is kept; a second DESCRIPTION, for example,
                    // is dropped.
                    proprieta[riga[0]] = riga;
                }
            }
        }

        /// <summary>
        /// The calendar's X-WR-CALNAME, or null when the file has none.
        /// </summary>
        public static String NomeCalendario(String text)
        {
            // The first X-WR-CALNAME anywhere in the text is taken, whether or not it sits inside
            // a component.
            foreach (String[] riga in Righe(text))
            {
                if (riga[0] == "X-WR-CALNAME")
                {
                    return Unescape(riga[2]);
                }
            }
            return null;
        }

        /// <summary>
        /// An item that fails is written to the log, and the others go on.
        /// </summary>
        private void Crea(String tipo, Dictionary<String, String[]> proprieta)
        {
            try
            {
                // The constructor sets tipo only to VEVENT or VTODO, so the other branch is a
                // to-do, skipped when the calendar takes no tasks.
                if (tipo == "VEVENT")
                {
                    CreaAppuntamento(proprieta);
                }
                else if (!_calendar.NoTasks)
                {
                    CreaTask(proprieta);
                }
            }
            catch (System.Exception e)
            {
                ErrorLog.SaveToLog(e.ToString(), "ICalendarParser", "Crea", Testo(proprieta, "SUMMARY"));
            }
        }

        private void CreaAppuntamento(Dictionary<String, String[]> proprieta)
        {
            AppointmentItem eventOutlook = (AppointmentItem)_application.CreateItem(OlItemType.olAppointmentItem);

            // The controller's Cancella matches this tag against the calendar's address to find
            // and delete the item on reload or delete.
            eventOutlook.UserProperties.Add("RemoteCalendarUrl", OlUserPropertyType.olText, false, 0);
            eventOutlook.UserProperties["RemoteCalendarUrl"].Value = _calendar.UrlCalendario;

            eventOutlook.Subject = Testo(proprieta, "SUMMARY");
            eventOutlook.Body = Testo(proprieta, "DESCRIPTION");
            eventOutlook.Location = Testo(proprieta, "LOCATION");
            // DTSTART is required for an event: without it the lookup throws, and Crea logs and
            // skips the event.
            eventOutlook.Start = Data(proprieta["DTSTART"]);
            // A date-only value has 8 characters (yyyyMMdd), while a date and time has 15 or 16
            // (yyyyMMddTHHmmss, maybe with Z), so only a date-only value makes an all-day event.
            eventOutlook.AllDayEvent = proprieta["DTSTART"][2].Length == 8;
            // Without DTEND the item keeps the end that the mail client sets.
            if (proprieta.ContainsKey("DTEND"))
            {
                eventOutlook.End = Data(proprieta["DTEND"]);
            }

            // With CATEGORIES:Sport and calendar Categories Remote this gives Sport,Remote. With
            // no CATEGORIES, Testo gives null and the result is ,Remote.
            eventOutlook.Categories = Testo(proprieta, "CATEGORIES") + "," + _calendar.Categories;

            // Reminders are turned off for every item when the calendar asks for it, and otherwise
            // for events already started; other events keep the setting they were created with.
            if (_calendar.NoReminders)
            {
                eventOutlook.ReminderSet = false;
            }
            else if (eventOutlook.Start < DateTime.Now)
            {
                eventOutlook.ReminderSet = false;
            }

            if (_calendar.MarkAsPrivate)
            {
                eventOutlook.Sensitivity = OlSensitivity.olPrivate;
            }

            eventOutlook.Save();

            // A saved item from CreateItem sits in the default calendar folder, so it is moved
            // only when the calendar's folder has another EntryID.
            NameSpace nameSpace = eventOutlook.Application.GetNamespace("MAPI");
            if (nameSpace.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).EntryID != _calendar.Folder.EntryID)
            {
                eventOutlook.Move(_calendar.Folder);
            }
        }

        /// <summary>
        /// To-dos stay in the default Tasks folder.
        /// </summary>
        private void CreaTask(Dictionary<String, String[]> proprieta)
        {
            TaskItem taskOutlook = (TaskItem)_application.CreateItem(OlItemType.olTaskItem);

            taskOutlook.UserProperties.Add("RemoteCalendarUrl", OlUserPropertyType.olText, false, 0);
            taskOutlook.UserProperties["RemoteCalendarUrl"].Value = _calendar.UrlCalendario;

            taskOutlook.Subject = Testo(proprieta, "SUMMARY");
            taskOutlook.Body = Testo(proprieta, "DESCRIPTION");
            // Both dates are optional for a to-do, and a missing one is left as the item was
            // created.
            if (proprieta.ContainsKey("DTSTART"))
            {
                taskOutlook.StartDate = Data(proprieta["DTSTART"]);
            }
            if (proprieta.ContainsKey("DUE"))
            {
                taskOutlook.DueDate = Data(proprieta["DUE"]);
            }

            taskOutlook.Categories = Testo(proprieta, "CATEGORIES") + "," + _calendar.Categories;

            if (_calendar.NoReminders)
            {
                taskOutlook.ReminderSet = false;
            }
            else if (taskOutlook.StartDate < DateTime.Now)
            {
                taskOutlook.ReminderSet = false;
            }

            if (_calendar.MarkAsPrivate)
            {
                taskOutlook.Sensitivity = OlSensitivity.olPrivate;
            }

            taskOutlook.Save();
        }

        /// <summary>
        /// A date, or a date and time. A UTC time or a time with TZID is converted to MyTimeZone;
        /// a floating time stays as written.
        /// </summary>
        private DateTime Data(String[] riga)
        {
            // Any final Z is removed before parsing. A value in neither of the two formats throws
            // FormatException, and Crea then logs and skips the item.
            String valore = riga[2].Trim();
            DateTime data = DateTime.ParseExact(valore.TrimEnd('Z'), new String[] { "yyyyMMdd", "yyyyMMdd'T'HHmmss" },
                CultureInfo.InvariantCulture, DateTimeStyles.None);
            String fuso = null;
            if (valore.EndsWith("Z"))
            {
                fuso = "UTC";
            }
            else if (valore.Length > 8)
            {
                fuso = Parametro(riga[1], "TZID");
            }
            // When fuso differs from MyTimeZone, ZoneInfo.Convert moves the wall-clock time from
            // fuso to MyTimeZone.
            if (fuso != null && fuso != _calendar.MyTimeZone)
            {
                data = ZoneInfo.Convert(fuso, data, _calendar.MyTimeZone);
            }
            return data;
        }

        private static String Parametro(String parametri, String nome)
        {
            // Parameters are split on ';' and matched by name ignoring case, with quotes removed.
            // TZID="Europe/Rome";VALUE=DATE-TIME gives Europe/Rome, and a missing name gives null.
            foreach (String parametro in parametri.Split(';'))
            {
                if (parametro.StartsWith(nome + "=", StringComparison.OrdinalIgnoreCase))
                {
                    return parametro.Substring(nome.Length + 1).Trim('"');
                }
            }
            return null;
        }

        /// <summary>
        /// The unescaped text of a property, or null when the component has none.
        /// </summary>
        private static String Testo(Dictionary<String, String[]> proprieta, String nome)
        {
            String[] riga;
            if (!proprieta.TryGetValue(nome, out riga))
            {
                return null;
            }
            return Unescape(riga[2]);
        }

        /// <summary>
        /// Turns \n into a new line, and \, \; \\ into the character after the backslash.
        /// </summary>
        private static String Unescape(String valore)
        {
            StringBuilder testo = new StringBuilder();
            for (int i = 0; i < valore.Length; i++)
            {
                // A backslash that ends the value is kept as it is. For example a\,b\nc becomes
                // a,b, then a new line, then c.
                if (valore[i] == '\\' && i + 1 < valore.Length)
                {
                    i++;
                    testo.Append(valore[i] == 'n' || valore[i] == 'N' ? '\n' : valore[i]);
                }
                else
                {
                    testo.Append(valore[i]);
                }
            }
            return testo.ToString();
        }

        /// <summary>
        /// The unfolded content lines, each as its name (upper case), its parameters and its value.
        /// A colon inside a quoted parameter does not end the name.
        /// </summary>
        private static IEnumerable<String[]> Righe(String text)
        {
            // Each line break followed by a space or tab is dropped, which joins folded lines:
            // DESCRIPTION:ab, a break, a space and cd become DESCRIPTION:abcd. Bare LF endings
            // work too.
            String unfolded = text.Replace("\r\n", "\n").Replace("\n ", "").Replace("\n\t", "");
            foreach (String riga in unfolded.Split('\n'))
            {
                int duePunti = -1;
                bool virgolette = false;
                // The scan stops at the first colon outside quotes, so DTSTART;TZID="A:B":V splits
                // after the closing quote.
                for (int i = 0; i < riga.Length && duePunti < 0; i++)
                {
                    if (riga[i] == '"')
                    {
                        virgolette = !virgolette;
                    }
                    else if (riga[i] == ':' && !virgolette)
                    {
                        duePunti = i;
                    }
                }
                // Lines with no colon, such as the empty one after a final line break, are
                // skipped.
                if (duePunti < 0)
                {
                    continue;
                }
                String[] nome = riga.Substring(0, duePunti).Split(new char[] { ';' }, 2);
                // Only the name is upper-cased, so dtstart;TZID=Europe/Rome:V yields DTSTART,
                // TZID=Europe/Rome and V. A line with no parameters gets an empty second entry.
                yield return new String[] { nome[0].ToUpperInvariant(), nome.Length > 1 ? nome[1] : String.Empty, riga.Substring(duePunti + 1) };
            }
        }
    }
}
