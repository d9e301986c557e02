/*
 * Imports the events of a Google Calendar feed into Outlook as appointment items. All work runs in
 * the constructor. It rewrites the calendar's URL into a full event feed address and reads every
 * page of that feed. For each event it then creates an AppointmentItem and copies the title,
 * summary, times, location and categories. Last, it applies the calendar's reminder and privacy
 * options, saves the item and moves it into the calendar's folder if that is not the default
 * calendar.
 */
using System;
using System.Windows.Forms;

using Google.GData.Calendar;
using Google.GData.Client;
using Google.GData.Extensions;
using Microsoft.Office.Interop.Outlook;
using TZ4Net;
using System.Collections.Generic;

namespace RemoteCalendars.Core
{
    class GCalendarParser
    {
        private ApplicationClass _application;
        private EventQuery _eventQuery;
        private CalendarService _service;

        public GCalendarParser(ApplicationClass application, RemoteCalendar calendar)
        {
            _application = application;

            _eventQuery = new EventQuery();
            _service = new CalendarService("RemoteCalendars-RemoteCalendarsVSTO-5.0 VSTO");
            _service.Credentials = calendar.GoogleCredentials;

            // The URL is rewritten by text replacement: "ical" becomes "feeds" and "basic" becomes
            // "full". Four characters are then cut starting at the last ".", and everything from
            // the first "-" up to the last "/" is removed. The string needs a "." with at least
            // three characters after it and a "-" before its last "/", otherwise Remove throws.
            String link = calendar.UrlCalendario.ToString();
            String linkRis = link.Replace("ical", "feeds");
            linkRis = linkRis.Replace("basic", "full");
            linkRis = linkRis.Remove(linkRis.LastIndexOf("."), 4);
            linkRis = linkRis.Remove(linkRis.IndexOf("-"), linkRis.LastIndexOf("/")-linkRis.IndexOf("-"));
            _eventQuery.Uri = new Uri(linkRis); 
            // A recurring event comes as its single occurrences, each with its own times.
            _eventQuery.SingleEvents = true;

            EventFeed feed = _service.Query(_eventQuery);
            Google.GData.Calendar.TimeZone googleCalendarTimeZone = feed.TimeZone;
            // The feed comes in pages, each linking to the next one; the entries of every page are read.
            List<AtomEntry> entries = new List<AtomEntry>(feed.Entries);
            while (feed.NextChunk != null)
            {
                _eventQuery.Uri = new Uri(feed.NextChunk);
                feed = _service.Query(_eventQuery);
                entries.AddRange(feed.Entries);
            }
            foreach (EventEntry myEvent in entries)
            {
                AppointmentItem eventOutlook = (AppointmentItem)_application.CreateItem(OlItemType.olAppointmentItem);

                // Each item is tagged with the source calendar URL here, and below with the
                // event's own feed URI, both stored as text user properties.
                eventOutlook.UserProperties.Add("RemoteCalendarUrl", OlUserPropertyType.olText, false,0);
                eventOutlook.UserProperties["RemoteCalendarUrl"].Value = calendar.UrlCalendario;

                eventOutlook.Subject = myEvent.Title.Text;
                eventOutlook.Body = myEvent.Summary.Text;
                eventOutlook.UserProperties.Add("RemoteCalendarGoogleUrl", OlUserPropertyType.olText, false, 0);
                eventOutlook.UserProperties["RemoteCalendarGoogleUrl"].Value = myEvent.SelfUri.ToString();
                // Only the first time span of the event is used; an event with an empty Times list
                // throws here.
                When when = myEvent.Times[0];

                // Times are converted with ZoneInfo only when the feed's zone name differs from
                // the calendar's chosen zone; otherwise they are copied unchanged.
                if (googleCalendarTimeZone.Value != calendar.MyTimeZone)
                {
                    eventOutlook.Start = ZoneInfo.Convert(googleCalendarTimeZone.Value, when.StartTime, calendar.MyTimeZone);
                }
                else
                {
                    eventOutlook.Start = when.StartTime;
                }
                

                eventOutlook.AllDayEvent = when.AllDay;

                // End is left unset for an all-day event whose start and end are equal, so Outlook
                // keeps its own end for that item.
                if(!eventOutlook.AllDayEvent || (eventOutlook.AllDayEvent && when.StartTime != when.EndTime))
                {
                    if (googleCalendarTimeZone.Value != calendar.MyTimeZone)
                    {
                        eventOutlook.End = ZoneInfo.Convert(googleCalendarTimeZone.Value, when.EndTime, calendar.MyTimeZone);

                    }
                    else
                    {
                        eventOutlook.End = when.EndTime;
                    }
                }

                if (myEvent.Locations[0] != null)
                {
                    eventOutlook.Location = myEvent.Locations[0].ValueString;
                }

                // The event's categories and the calendar's categories are joined with a comma.
                eventOutlook.Categories = myEvent.Categories + "," + calendar.Categories;

                // Reminders are switched off when the calendar disables them or when the event
                // starts before now. Otherwise the item keeps Outlook's default reminder setting.
                if (calendar.NoReminders)
                {
                    eventOutlook.ReminderSet = false;
                }
                else if (eventOutlook.Start < DateTime.Now)
                {
                    eventOutlook.ReminderSet = false;
                }

                if (calendar.MarkAsPrivate)
                {
                    eventOutlook.Sensitivity = OlSensitivity.olPrivate;
                }

                // The item is saved before the folder check, so the move below acts on a stored
                // item.
                eventOutlook.Save();

                NameSpace nameSpace = eventOutlook.Application.GetNamespace("MAPI");

                // The item stays only when the chosen folder is the default calendar itself.
                if (nameSpace.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).EntryID != calendar.Folder.EntryID)
                {
                    eventOutlook.Move(calendar.Folder);
                }
            }
            
        }

        

        
    }

}
