using System;
using Google.GData.Client;
using Microsoft.Office.Interop.Outlook;

namespace RemoteCalendars.Core
{
	/// <summary>
	/// A subscribed calendar: its address and name, the options chosen for it and the folder it
	/// is loaded into.
	/// </summary>
	public class RemoteCalendar
	{
		private Uri _urlCalendario;
		private String _nome;
		private MAPIFolder _folder;
		private String _categories = String.Empty;
		private bool _noTasks;
		private bool _noReminders;
		private bool _markAsPrivate;
		private bool _usesCredentials;
		private String _userName;
		private String _password;
		private bool _isGoogleCalendar;

		public RemoteCalendar(Uri url, String nome)
		{
			_urlCalendario = url;
			_nome = nome;
		}

		#region proprietà

		public Uri UrlCalendario
		{
			get { return _urlCalendario; }
		}

		public String Nome
		{
			get { return _nome; }
		}

		/// <summary>
		/// The folder that the calendar's appointments go into.
		/// </summary>
		public MAPIFolder Folder
		{
			get { return _folder; }
			set { _folder = value; }
		}

		/// <summary>
		/// This machine's zone name, the zone that the items' times are written in.
		/// </summary>
		public String MyTimeZone
		{
			get { return TimeZoneInfo.Local.Id; }
		}

		/// <summary>
		/// Categories added to those of every item, after a comma.
		/// </summary>
		public String Categories
		{
			get { return _categories; }
			set { _categories = value; }
		}

		public bool NoTasks
		{
			get { return _noTasks; }
			set { _noTasks = value; }
		}

		public bool NoReminders
		{
			get { return _noReminders; }
			set { _noReminders = value; }
		}

		public bool MarkAsPrivate
		{
			get { return _markAsPrivate; }
			set { _markAsPrivate = value; }
		}

		/// <summary>
		/// True when the server asks for UserName and Password.
		/// </summary>
		public bool usesCredentials
		{
			get { return _usesCredentials; }
			set { _usesCredentials = value; }
		}

		public String UserName
		{
			get { return _userName; }
			set { _userName = value; }
		}

		public String Password
		{
			get { return _password; }
			set { _password = value; }
		}

		public bool IsGoogleCalendar
		{
			get { return _isGoogleCalendar; }
			set { _isGoogleCalendar = value; }
		}

		public GDataCredentials GoogleCredentials
		{
			get { return new GDataCredentials(_userName, _password); }
		}

		#endregion
	}
}
