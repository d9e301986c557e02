/*
 * Appends timestamped error records to one text file whose location is set through SetPath. Both
 * SaveToLog overloads open the file, write a "----" separator followed by labelled lines, and
 * close it. Until SetPath runs, _path is null, opening the file fails, and nothing is written.
 */
using System;
using System.IO;

namespace RemoteCalendars.Core
{
    public class ErrorLog
    {
        private static string _path;
        public static void SetPath(string path)
        {
            // The folder is joined by plain concatenation, so it needs a trailing separator:
            // "C:\Logs\" gives "C:\Logs\ErrorLog.txt", while "C:\Logs" gives
            // "C:\LogsErrorLog.txt".
            _path = path + "ErrorLog.txt";
        }
        public static string GetPath()
        {
            return _path;
        }
        public static void SaveToLog(string errorMessage, string classError, string methodError)
        {
            StreamWriter sw = null;
            // The file's existence picks Append or CreateNew, and any failure to open the file is
            // swallowed by the empty catch blocks.
            if (File.Exists(_path))
            {
                try
                {
                    sw = new StreamWriter(new FileStream(_path, FileMode.Append));
                }
                catch { }
            }
            else
            {
                try
                {
                    sw = new StreamWriter(new FileStream(_path, FileMode.CreateNew));
                }
                catch { }
            }
            // A null writer means the file could not be opened, so the record is dropped without
            // reaching the caller as an exception.
            if (sw == null)
                return;
            sw.WriteLine("----");
            sw.WriteLine("An error occured: " + DateTime.Now.ToString());
            sw.WriteLine("In the class: " + classError);
            sw.WriteLine("At the method: " + methodError);
            sw.WriteLine("Complete error message: ");
            sw.WriteLine(errorMessage);
            // Close flushes the buffered lines and releases the file. Exceptions thrown while
            // writing are not caught here.
            sw.Close();
        }
        /// <summary>
        /// Writes the same record with an extra line naming the appointment title.
        /// </summary>
        public static void SaveToLog(string errorMessage, string classError, string methodError, string appointmentTitle)
        {
            StreamWriter sw = null;
            if (File.Exists(_path))
            {
                try
                {
                    sw = new StreamWriter(new FileStream(_path, FileMode.Append));
                }
                catch { }
            }
            else
            {
                try
                {
                    sw = new StreamWriter(new FileStream(_path, FileMode.CreateNew));
                }
                catch { }
            }
            if (sw == null)
                return;
            sw.WriteLine("----");
            sw.WriteLine("An error occured at: " + DateTime.Now.ToString());
            sw.WriteLine("In the class: " + classError);
            sw.WriteLine("At the method: " + methodError);
            sw.WriteLine("Appointment title which caused the error: " + appointmentTitle);
            sw.WriteLine("Complete error message");
            sw.WriteLine(errorMessage);
            sw.Close();
        }
    }
}
