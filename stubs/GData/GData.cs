// Stand-in for Google's GData client (Google.GData.*), which no package registry serves here: only the
// members that the project calls. CalendarService.Query does a real HTTP GET of the query's address,
// sending the credentials, and reads the GData Atom event feed that comes back, one page at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Xml.Linq;
using Google.GData.Client;
using Google.GData.Extensions;

namespace Google.GData.Client
{
    public class GDataCredentials
    {
        private NetworkCredential _credential;

        public GDataCredentials(String username, String password)
        {
            _credential = new NetworkCredential(username, password);
        }

        internal NetworkCredential NetworkCredential
        {
            get { return _credential; }
        }
    }

    public class AtomEntry
    {
    }

    public class AtomTextConstruct
    {
        public String Text { get; set; }
    }
}

namespace Google.GData.Extensions
{
    public class When
    {
        /// <summary>
        /// The wall-clock time written in the feed, in the feed's zone.
        /// </summary>
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public bool AllDay { get; set; }
    }

    public class Where
    {
        public String ValueString { get; set; }
    }

    /// <summary>
    /// The places of an entry; the first one is null when the entry names none.
    /// </summary>
    public class WhereCollection : List<Where>
    {
        public new Where this[int index]
        {
            get { return index < Count ? base[index] : null; }
        }
    }
}

namespace Google.GData.Calendar
{
    public class TimeZone
    {
        public String Value { get; set; }
    }

    public class EventQuery
    {
        public Uri Uri { get; set; }

        /// <summary>
        /// Asks for each occurrence of a recurring event as an entry of its own.
        /// </summary>
        public bool SingleEvents { get; set; }
    }

    public class EventEntry : AtomEntry
    {
        public AtomTextConstruct Title { get; } = new AtomTextConstruct();

        public AtomTextConstruct Summary { get; } = new AtomTextConstruct();

        public Uri SelfUri { get; set; }

        public List<When> Times { get; } = new List<When>();

        public WhereCollection Locations { get; } = new WhereCollection();

        /// <summary>
        /// The entry's category terms, separated by commas.
        /// </summary>
        public String Categories { get; set; }
    }

    public class EventFeed
    {
        public TimeZone TimeZone { get; } = new TimeZone();

        public List<AtomEntry> Entries { get; } = new List<AtomEntry>();

        /// <summary>
        /// The address of the feed's next page, or null on the last one.
        /// </summary>
        public String NextChunk { get; set; }
    }

    public class CalendarService
    {
        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        private static readonly XNamespace Gd = "http://schemas.google.com/g/2005";
        private static readonly XNamespace GCal = "http://schemas.google.com/gCal/2005";
        private String _applicationName;

        public CalendarService(String applicationName)
        {
            _applicationName = applicationName;
        }

        public GDataCredentials Credentials { get; set; }

        /// <summary>
        /// Downloads the event feed at the query's address and reads its zone and entries.
        /// </summary>
        public EventFeed Query(EventQuery feedQuery)
        {
            String address = feedQuery.Uri.AbsoluteUri;
            if (feedQuery.SingleEvents && !feedQuery.Uri.Query.Contains("singleevents="))
                address += (feedQuery.Uri.Query.Length == 0 ? "?" : "&") + "singleevents=true";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(address);
            request.UserAgent = _applicationName;
            if (Credentials != null)
                request.Credentials = Credentials.NetworkCredential;
            XDocument document;
            using (WebResponse response = request.GetResponse())
                document = XDocument.Load(response.GetResponseStream());

            EventFeed feed = new EventFeed();
            XElement zone = document.Root.Element(GCal + "timezone");
            if (zone != null)
                feed.TimeZone.Value = (String)zone.Attribute("value");
            foreach (XElement link in document.Root.Elements(Atom + "link"))
            {
                if ((String)link.Attribute("rel") == "next")
                    feed.NextChunk = (String)link.Attribute("href");
            }
            foreach (XElement element in document.Root.Elements(Atom + "entry"))
            {
                EventEntry entry = new EventEntry();
                entry.Title.Text = (String)element.Element(Atom + "title");
                entry.Summary.Text = (String)element.Element(Atom + "summary") ?? String.Empty;
                foreach (XElement link in element.Elements(Atom + "link"))
                {
                    if ((String)link.Attribute("rel") == "self")
                        entry.SelfUri = new Uri((String)link.Attribute("href"));
                }
                foreach (XElement when in element.Elements(Gd + "when"))
                {
                    When times = new When();
                    String start = (String)when.Attribute("startTime");
                    times.AllDay = start.Length == 10;
                    times.StartTime = WallClock(start);
                    times.EndTime = WallClock((String)when.Attribute("endTime") ?? start);
                    entry.Times.Add(times);
                }
                foreach (XElement where in element.Elements(Gd + "where"))
                {
                    Where place = new Where();
                    place.ValueString = (String)where.Attribute("valueString");
                    entry.Locations.Add(place);
                }
                List<String> terms = new List<String>();
                foreach (XElement category in element.Elements(Atom + "category"))
                    terms.Add((String)category.Attribute("term"));
                entry.Categories = String.Join(",", terms);
                feed.Entries.Add(entry);
            }
            return feed;
        }

        /// <summary>
        /// The date, or date and time, written in an RFC 3339 value, leaving out fractions and offset.
        /// </summary>
        private static DateTime WallClock(String value)
        {
            if (value.Length == 10)
                return DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            return DateTime.ParseExact(value.Substring(0, 19), "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
