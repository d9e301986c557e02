using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Interop.Outlook;

namespace RemoteCalendars.Core
{
	/// <summary>
	/// Keeps the subscribed calendars in the settings file RemoteCalendars.xml (root element
	/// calendari, one element calendario for each calendar) and loads them into the mail client.
	/// </summary>
	public class RemoteCalendarsController
	{
		private ApplicationClass _application;
		private NameSpace _nameSpace;
		private String _fileName;
		private XmlDocument _documento = new XmlDocument();

		/// <summary>
		/// The folder ends with a path separator; it holds the settings file and the error log.
		/// </summary>
		public RemoteCalendarsController(ApplicationClass application, String folder)
		{
			_application = application;
			_nameSpace = application.GetNamespace("MAPI");
			ErrorLog.SetPath(folder);
			_fileName = folder + "RemoteCalendars.xml";
			if (File.Exists(_fileName))
			{
				_documento.Load(_fileName);
			}
			else
			{
				_documento.AppendChild(_documento.CreateElement("calendari"));
				Salva();
			}
		}

		#region comandi

		/// <summary>
		/// Subscribes to the iCalendar file at url: adds its element and loads it into the default
		/// calendar folder. Nothing is saved when the user cancels the login.
		/// </summary>
		public void SubscribeFromIE(String url)
		{
			Uri uri = new Uri(url);
			RemoteCalendar calendar = new RemoteCalendar(uri, uri.Segments[uri.Segments.Length - 1]);
			String testo = Scarica(calendar);
			if (testo == null)
			{
				return;
			}
			calendar.Folder = _nameSpace.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);

			XmlElement calendario = _documento.CreateElement("calendario");
			calendario.SetAttribute("nome", ICalendarParser.NomeCalendario(testo) ?? calendar.Nome);
			calendario.SetAttribute("url", url);
			calendario.SetAttribute("ultimoAggiornamento", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Unspecified));
			calendario.SetAttribute("categories", String.Empty);
			calendario.SetAttribute("noReminders", XmlConvert.ToString(false));
			calendario.SetAttribute("noTasks", XmlConvert.ToString(false));
			calendario.SetAttribute("markPrivate", XmlConvert.ToString(false));
			calendario.SetAttribute("entryId", calendar.Folder.EntryID);
			calendario.SetAttribute("storeId", calendar.Folder.StoreID);
			calendario.SetAttribute("isGoogleCalendar", XmlConvert.ToString(false));
			calendario.SetAttribute("usesCredentials", XmlConvert.ToString(calendar.usesCredentials));
			calendario.SetAttribute("userName", calendar.UserName);
			calendario.SetAttribute("password", calendar.Password);
			_documento.DocumentElement.AppendChild(calendario);

			Ricarica(calendar, calendar.Folder, testo);
			Salva();
		}

		/// <summary>
		/// Lets the user choose a calendar and its options, then reloads it into the folder chosen.
		/// </summary>
		public void ReloadRemoteCalendar()
		{
			XmlNodeList calendari = Calendari;
			if (calendari.Count == 0)
			{
				return;
			}
			MAPIFolder calendarioOutlook = _nameSpace.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
			// The dialog takes the last folder as the default one.
			ArrayList cartelle = new ArrayList();
			foreach (MAPIFolder cartella in calendarioOutlook.Folders)
			{
				cartelle.Add(cartella);
			}
			cartelle.Add(calendarioOutlook);

			using (ReloadRemoteCalendars dialog = new ReloadRemoteCalendars())
			{
				dialog.TempAppointment = (AppointmentItem)_application.CreateItem(OlItemType.olAppointmentItem);
				dialog.DefaultEntryId = calendarioOutlook.EntryID;
				dialog.DefaultStoreId = calendarioOutlook.StoreID;
				dialog.CalendarFolders = cartelle;
				dialog.DataSource = calendari;
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					RemoteCalendar calendar = dialog.RemoteCalendar;
					calendar.Folder = _nameSpace.GetFolderFromID(dialog.NewEntryId, dialog.NewStoreId);
					Ricarica(calendar, _nameSpace.GetFolderFromID(dialog.OldEntryId, dialog.OldStoreId), null);
					Salva();
				}
			}
		}

		/// <summary>
		/// Reloads every calendar with its stored options, showing the progress; a calendar that
		/// fails is written to the log and the others go on.
		/// </summary>
		public void ReloadAllRemoteCalendars()
		{
			XmlNodeList calendari = Calendari;
			using (StatoRicaricamento stato = new StatoRicaricamento())
			{
				stato.MaximumProgressBar = calendari.Count;
				stato.Show();
				foreach (XmlElement calendario in calendari)
				{
					stato.CalendarName = calendario.GetAttribute("nome");
					stato.Refresh();
					try
					{
						RemoteCalendar calendar = CreaCalendario(calendario);
						Ricarica(calendar, calendar.Folder, null);
						calendario.SetAttribute("ultimoAggiornamento", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Unspecified));
					}
					catch (System.Exception e)
					{
						ErrorLog.SaveToLog(e.ToString(), "RemoteCalendarsController", "ReloadAllRemoteCalendars");
					}
					stato.Progresso();
					stato.Refresh();
				}
				stato.Close();
			}
			Salva();
		}

		/// <summary>
		/// Lets the user choose a calendar, then removes it from the settings with all its items.
		/// </summary>
		public void DeleteRemoteCalendar()
		{
			XmlNodeList calendari = Calendari;
			if (calendari.Count == 0)
			{
				return;
			}
			using (DeleteRemoteCalendars dialog = new DeleteRemoteCalendars())
			{
				dialog.DataSource = calendari;
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					XmlElement calendario = dialog.ElementoCancellato;
					Cancella(dialog.RemoteCalendar, _nameSpace.GetFolderFromID(calendario.GetAttribute("entryId"), calendario.GetAttribute("storeId")));
					_documento.DocumentElement.RemoveChild(calendario);
					Salva();
				}
			}
		}

		#endregion

		#region metodi

		/// <summary>
		/// Deletes the calendar's items from the old folder and the Tasks folder, then loads it into
		/// its Folder: a Google calendar from its feed, any other from the iCalendar text, which is
		/// downloaded when not given. Nothing changes when the user cancels the login.
		/// </summary>
		private void Ricarica(RemoteCalendar calendar, MAPIFolder vecchiaCartella, String testo)
		{
			if (!calendar.IsGoogleCalendar && testo == null)
			{
				testo = Scarica(calendar);
				if (testo == null)
				{
					return;
				}
			}
			Cancella(calendar, vecchiaCartella);
			if (calendar.IsGoogleCalendar)
			{
				new GCalendarParser(_application, calendar);
			}
			else
			{
				new ICalendarParser(_application, calendar, testo);
			}
		}

		/// <summary>
		/// Deletes every item of the folder, and every task, that belongs to the calendar. Addresses
		/// are compared in one form, the text of UrlCalendario.
		/// </summary>
		private void Cancella(RemoteCalendar calendar, MAPIFolder cartella)
		{
			String url = calendar.UrlCalendario.ToString();
			MAPIFolder tasks = _nameSpace.GetDefaultFolder(OlDefaultFolders.olFolderTasks);
			foreach (MAPIFolder folder in new MAPIFolder[] { cartella, tasks })
			{
				for (int i = folder.Items.Count; i >= 1; i--)
				{
					AppointmentItem appuntamento = folder.Items[i] as AppointmentItem;
					TaskItem task = folder.Items[i] as TaskItem;
					UserProperties proprieta = appuntamento != null ? appuntamento.UserProperties : task.UserProperties;
					UserProperty remoteCalendarUrl = proprieta.Find("RemoteCalendarUrl");
					if (remoteCalendarUrl == null || Convert.ToString(remoteCalendarUrl.Value) != url)
					{
						continue;
					}
					if (appuntamento != null)
					{
						appuntamento.Delete();
					}
					else
					{
						task.Delete();
					}
				}
			}
		}

		/// <summary>
		/// Downloads the calendar's file, with its credentials when it uses them. When the server
		/// answers 401 the user is asked to log in; returns null when the user cancels.
		/// </summary>
		private String Scarica(RemoteCalendar calendar)
		{
			while (true)
			{
				WebRequest richiesta = WebRequest.Create(calendar.UrlCalendario);
				if (calendar.usesCredentials)
				{
					richiesta.Credentials = new NetworkCredential(calendar.UserName, calendar.Password);
				}
				try
				{
					using (WebResponse risposta = richiesta.GetResponse())
					using (StreamReader reader = new StreamReader(risposta.GetResponseStream()))
					{
						return reader.ReadToEnd();
					}
				}
				catch (WebException e)
				{
					HttpWebResponse risposta = e.Response as HttpWebResponse;
					if (risposta == null || risposta.StatusCode != HttpStatusCode.Unauthorized)
					{
						throw;
					}
				}
				using (HttpLogInForm logIn = new HttpLogInForm())
				{
					if (logIn.ShowDialog() != DialogResult.OK)
					{
						return null;
					}
					calendar.usesCredentials = true;
					calendar.UserName = logIn.Credentials.UserName;
					calendar.Password = logIn.Credentials.Password;
				}
			}
		}

		/// <summary>
		/// The calendar of a settings element, with the options and folder stored on it.
		/// </summary>
		private RemoteCalendar CreaCalendario(XmlElement calendario)
		{
			RemoteCalendar calendar = new RemoteCalendar(new Uri(calendario.GetAttribute("url").Replace("&amp;", "&")), calendario.GetAttribute("nome"));
			calendar.Categories = calendario.GetAttribute("categories");
			calendar.NoReminders = XmlConvert.ToBoolean(calendario.GetAttribute("noReminders"));
			calendar.NoTasks = XmlConvert.ToBoolean(calendario.GetAttribute("noTasks"));
			calendar.MarkAsPrivate = XmlConvert.ToBoolean(calendario.GetAttribute("markPrivate"));
			calendar.IsGoogleCalendar = XmlConvert.ToBoolean(calendario.GetAttribute("isGoogleCalendar"));
			calendar.usesCredentials = XmlConvert.ToBoolean(calendario.GetAttribute("usesCredentials"));
			calendar.UserName = calendario.GetAttribute("userName");
			calendar.Password = calendario.GetAttribute("password");
			calendar.Folder = _nameSpace.GetFolderFromID(calendario.GetAttribute("entryId"), calendario.GetAttribute("storeId"));
			return calendar;
		}

		/// <summary>
		/// The calendario elements of the settings.
		/// </summary>
		private XmlNodeList Calendari
		{
			get { return _documento.DocumentElement.SelectNodes("calendario"); }
		}

		private void Salva()
		{
			_documento.Save(_fileName);
		}

		#endregion
	}
}
