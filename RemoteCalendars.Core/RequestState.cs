/*
 * Bundles a WebRequest with an ICalGenerator.Visitor so both can be passed around as one object;
 * both references are fixed at construction and exposed only through read-only properties.
 */
using System.Net;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RemoteCalendars.Core
{
    public class RequestState
    {
        private WebRequest     _request;
        private ICalGenerator.Visitor _visitor;
        
        public RequestState(WebRequest request, ICalGenerator.Visitor visitor)
        {
            _request = request;
            _visitor = visitor;
        }

        public WebRequest WebRequest
        {
            get { return _request; }
        }

        public ICalGenerator.Visitor Visitor
        {
            get { return _visitor; }
        }
    }
}
