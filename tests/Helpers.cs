/*
 * Test helpers: a local HTTP server that serves in-memory texts, and a way to act on a modal
 * dialog from the test thread. Server takes a free loopback port, listens on it, and answers
 * requests on a background thread until Dispose closes the listener. Files and Password are read
 * on every request, so a test may change them between calls. Dialogs.WhenShown must be called
 * before the call that opens the dialog. The dialog's modal message loop is what runs the timer
 * that finds the form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace RemoteCalendars.Tests
{
    /// <summary>
    /// Serves the texts of Files, by path and query, on 127.0.0.1; with Password set, it asks for Basic credentials
    /// user:Password first. A path it does not hold answers 404.
    /// </summary>
    class Server : IDisposable
    {
        private HttpListener _listener = new HttpListener();
        /// <summary>
        /// Keys are compared with the request's path and query as the Uri gives them. The tests
        /// write escaped paths such as "/due%20x.ics" and literal ampersands in queries.
        /// </summary>
        public readonly Dictionary<String, String> Files = new Dictionary<String, String>();
        public readonly String Url;
        public String Password;

        public Server()
        {
            // Binding to port 0 makes the system choose an unused port. It is read and released so
            // that HttpListener can take it under a fixed prefix.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            _listener.Prefixes.Add(Url);
            // Anonymous is allowed alongside Basic so that requests without credentials still
            // reach Serve, which answers them itself. Requests that carry Basic credentials get
            // context.User filled in.
            _listener.AuthenticationSchemes = AuthenticationSchemes.Anonymous | AuthenticationSchemes.Basic;
            _listener.Start();
            // A background thread does not keep the test process alive after the tests finish.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, and the thread then ends.
                try { context = _listener.GetContext(); } catch (Exception) { return; }
                HttpListenerBasicIdentity user = context.User == null ? null : (HttpListenerBasicIdentity)context.User.Identity;
                String text;
                // With no credentials, user is null, so any request fails here while Password is
                // set. It gets a 401 with a challenge, which is what prompts the client to ask for
                // a login.
                if (Password != null && (user == null || user.Name != "user" || user.Password != Password))
                {
                    context.Response.StatusCode = 401;
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"calendars\"");
                }
                else if (Files.TryGetValue(context.Request.Url.PathAndQuery, out text))
                {
                    byte[] body = Encoding.UTF8.GetBytes(text);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                // Closing sends the response. It is 200 when no status was set and a body was
                // written.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    static class Dialogs
    {
        /// <summary>
        /// Once a form of type T is shown on this thread (by a modal ShowDialog), runs act on it.
        /// </summary>
        public static void WhenShown<T>(Action<T> act) where T : Form
        {
            // A WinForms timer ticks through the message loop of the thread that created it. A
            // modal ShowDialog on that thread runs such a loop, so the tick fires while the dialog
            // is open.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    // The Visible check skips a form that is already open but not yet shown.
                    if (form is T && form.Visible)
                    {
                        // The timer is disposed before act runs, so act runs only once even if act
                        // pumps messages itself.
                        timer.Dispose();
                        act((T)form);
                        return;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Searches child controls recursively by Name. Indexing the first match throws when no
        /// control has that name.
        /// </summary>
        public static TControl Find<TControl>(this Form form, String name) where TControl : Control
        {
            return (TControl)form.Controls.Find(name, true)[0];
        }
    }
}
