/*
 * Provides a Windows Forms window for reloading a stored remote calendar. It shows each calendar's
 * last reload time and its per-calendar options read from XML elements, lets the user pick an
 * Outlook folder and categories, and writes the choices back into the selected element. The
 * DataSource setter and the name combo's selection handler load an element's attributes into the
 * controls and fields, writing defaults for missing flags. OnLoad localizes the texts and
 * preselects a folder. CalendarFolders, the default folder IDs and TempAppointment need to be set
 * before the form loads or a calendar is chosen, because the handlers read them.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Interop.Outlook;

namespace RemoteCalendars.Core
{
	/// <summary>
	/// Reuses the base window's name combo, panel and OK button, and adds the reload date and an
	/// options group; deletion is turned off through ElementoCancellato.
	/// </summary>
	public class ReloadRemoteCalendars : DeleteRemoteCalendars
	{
		private Label _ultimoAggiornamentoLabel;
		private Label _dateLabel;
		private System.ComponentModel.Container components = null;
		private String _dateLabelName;
		/// <summary>
		/// Outlook appointment used as a carrier for the categories dialog; it also receives the
		/// final categories on OK, so it must be non-null before either button is clicked.
		/// </summary>
		private AppointmentItem _tempAppointment;
		private GroupBox _additionalGroupBox;
		private Label _markAsPrivateLabel;
		private CheckBox _markAsPrivateCheckBox;
		private Label _noTaskLabel;
		private Label _noRemindersLabel;
		private CheckBox _noTasksCheckBox;
		private CheckBox _noRemindersCheckBox;
		private Label _changeCategoriesLabel;
		private Button _changeCategoriesButton;
		private ComboBox _calendarComboBox;
		private Label _selectOutlookFolder;
		/// <summary>
		/// Folder IDs loaded for the current calendar; OK leaves them unchanged, so OldEntryId and
		/// OldStoreId can be compared with the new pair.
		/// </summary>
		private String _entryId;
		private String _storeId;
		/// <summary>
		/// Fallback folder IDs that the selection handler uses when the stored pair matches no
		/// folder in _folders.
		/// </summary>
		private String _defaultEntryId;
		private String _defaultStoreId;
		private String _newEntryId;
		private String _newStoreId;
		/// <summary>
		/// Category string as edited through the categories dialog; each calendar load replaces it.
		/// </summary>
		private String _categories = String.Empty;
		/// <summary>
		/// MAPIFolder objects whose positions match the items of _calendarComboBox, so a combo
		/// index doubles as an index into this list.
		/// </summary>
		private ArrayList _folders = new ArrayList();
		private bool _isGoogleCalendar;
				
		public ReloadRemoteCalendars()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public AppointmentItem TempAppointment
		{
			get
			{
				return _tempAppointment;
			}
			set
			{
				_tempAppointment = value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				
			}
			base.Dispose( disposing );
		}

		#region Codice generato da Progettazione Windows Form
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._dateLabel = new Label();
			this._ultimoAggiornamentoLabel = new Label();
			this._additionalGroupBox = new GroupBox();
			this._calendarComboBox = new ComboBox();
			this._selectOutlookFolder = new Label();
			this._markAsPrivateLabel = new Label();
			this._markAsPrivateCheckBox = new CheckBox();
			this._noTaskLabel = new Label();
			this._noRemindersLabel = new Label();
			this._noTasksCheckBox = new CheckBox();
			this._noRemindersCheckBox = new CheckBox();
			this._changeCategoriesLabel = new Label();
			this._changeCategoriesButton = new Button();
			this._panel.SuspendLayout();
			this._additionalGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panel
			// 
			this._panel.Location = new Point(0, 373);
			this._panel.Size = new Size(665, 100);
			// 
			// _okButton
			// 
			this._okButton.Click += new EventHandler(this._okButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.Location = new Point(479, 40);
			// 
			// _nameComboBox
			// 
			this._nameComboBox.Location = new Point(344, 48);
			this._nameComboBox.Size = new Size(311, 21);
			this._nameComboBox.SelectedIndexChanged += new EventHandler(this._nameComboBox_SelectedIndexChanged);
			// 
			// _chooseLabel
			// 
			this._chooseLabel.Location = new Point(24, 48);
			this._chooseLabel.Text = "Choose a calendar";
			// 
			// _dateLabel
			// 
			this._dateLabel.Location = new Point(24, 100);
			this._dateLabel.Name = "_dateLabel";
			this._dateLabel.Size = new Size(160, 14);
			this._dateLabel.TabIndex = 5;
			this._dateLabel.Text = "Data dell\'ultimo aggiornamento";
			// 
			// _ultimoAggiornamentoLabel
			// 
			this._ultimoAggiornamentoLabel.Location = new Point(344, 91);
			this._ultimoAggiornamentoLabel.Name = "_ultimoAggiornamentoLabel";
			this._ultimoAggiornamentoLabel.Size = new Size(176, 23);
			this._ultimoAggiornamentoLabel.TabIndex = 6;
			// 
			// _additionalGroupBox
			// 
			this._additionalGroupBox.Controls.Add(this._calendarComboBox);
			this._additionalGroupBox.Controls.Add(this._selectOutlookFolder);
			this._additionalGroupBox.Controls.Add(this._markAsPrivateLabel);
			this._additionalGroupBox.Controls.Add(this._markAsPrivateCheckBox);
			this._additionalGroupBox.Controls.Add(this._noTaskLabel);
			this._additionalGroupBox.Controls.Add(this._noRemindersLabel);
			this._additionalGroupBox.Controls.Add(this._noTasksCheckBox);
			this._additionalGroupBox.Controls.Add(this._noRemindersCheckBox);
			this._additionalGroupBox.Controls.Add(this._changeCategoriesLabel);
			this._additionalGroupBox.Controls.Add(this._changeCategoriesButton);
			this._additionalGroupBox.Location = new Point(27, 166);
			this._additionalGroupBox.Name = "_additionalGroupBox";
			this._additionalGroupBox.Size = new Size(628, 207);
			this._additionalGroupBox.TabIndex = 13;
			this._additionalGroupBox.TabStop = false;
			this._additionalGroupBox.Text = "Additional Features";
			// 
			// _calendarComboBox
			// 
			this._calendarComboBox.FormattingEnabled = true;
			this._calendarComboBox.Location = new Point(317, 163);
			this._calendarComboBox.Name = "_calendarComboBox";
			this._calendarComboBox.Size = new Size(215, 21);
			this._calendarComboBox.TabIndex = 22;
			// 
			// _selectOutlookFolder
			// 
			this._selectOutlookFolder.Location = new Point(6, 166);
			this._selectOutlookFolder.Name = "_selectOutlookFolder";
			this._selectOutlookFolder.Size = new Size(305, 32);
			this._selectOutlookFolder.TabIndex = 21;
			this._selectOutlookFolder.Text = "Select an Outlook Folder";
			// 
			// _markAsPrivateLabel
			// 
			this._markAsPrivateLabel.Location = new Point(6, 129);
			this._markAsPrivateLabel.Name = "_markAsPrivateLabel";
			this._markAsPrivateLabel.Size = new Size(308, 37);
			this._markAsPrivateLabel.TabIndex = 20;
			this._markAsPrivateLabel.Text = "Mark as Private";
			// 
			// _markAsPrivateCheckBox
			// 
			this._markAsPrivateCheckBox.Location = new Point(320, 122);
			this._markAsPrivateCheckBox.Name = "_markAsPrivateCheckBox";
			this._markAsPrivateCheckBox.Size = new Size(88, 24);
			this._markAsPrivateCheckBox.TabIndex = 19;
			// 
			// _noTaskLabel
			// 
			this._noTaskLabel.Location = new Point(6, 95);
			this._noTaskLabel.Name = "_noTaskLabel";
			this._noTaskLabel.Size = new Size(308, 34);
			this._noTaskLabel.TabIndex = 18;
			this._noTaskLabel.Text = "Don\'t add any TaskItem found in this iCalendar";
			// 
			// _noRemindersLabel
			// 
			this._noRemindersLabel.Location = new Point(6, 58);
			this._noRemindersLabel.Name = "_noRemindersLabel";
			this._noRemindersLabel.Size = new Size(308, 37);
			this._noRemindersLabel.TabIndex = 17;
			this._noRemindersLabel.Text = "Don\'t add reminders for this calendar";
			// 
			// _noTasksCheckBox
			// 
			this._noTasksCheckBox.Location = new Point(320, 88);
			this._noTasksCheckBox.Name = "_noTasksCheckBox";
			this._noTasksCheckBox.Size = new Size(88, 24);
			this._noTasksCheckBox.TabIndex = 16;
			// 
			// _noRemindersCheckBox
			// 
			this._noRemindersCheckBox.Location = new Point(320, 58);
			this._noRemindersCheckBox.Name = "_noRemindersCheckBox";
			this._noRemindersCheckBox.Size = new Size(88, 24);
			this._noRemindersCheckBox.TabIndex = 15;
			// 
			// _changeCategoriesLabel
			// 
			this._changeCategoriesLabel.Location = new Point(6, 19);
			this._changeCategoriesLabel.Name = "_changeCategoriesLabel";
			this._changeCategoriesLabel.Size = new Size(305, 32);
			this._changeCategoriesLabel.TabIndex = 14;
			this._changeCategoriesLabel.Text = "Change the categories of this calendar";
			// 
			// _changeCategoriesButton
			// 
			this._changeCategoriesButton.AutoSize = true;
			this._changeCategoriesButton.Location = new Point(317, 19);
			this._changeCategoriesButton.Name = "_changeCategoriesButton";
			this._changeCategoriesButton.Size = new Size(210, 32);
			this._changeCategoriesButton.TabIndex = 13;
			this._changeCategoriesButton.Text = "Change the categories of this calendar";
			this._changeCategoriesButton.Click += new EventHandler(this._changeCategoriesButton_Click);
			// 
			// ReloadRemoteCalendars
			// 
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(665, 473);
			this.Controls.Add(this._additionalGroupBox);
			this.Controls.Add(this._ultimoAggiornamentoLabel);
			this.Controls.Add(this._dateLabel);
			this.Name = "ReloadRemoteCalendars";
			this.Text = "ReloadRemoteCalendars";
			this.Controls.SetChildIndex(this._panel, 0);
			this.Controls.SetChildIndex(this._chooseLabel, 0);
			this.Controls.SetChildIndex(this._dateLabel, 0);
			this.Controls.SetChildIndex(this._ultimoAggiornamentoLabel, 0);
			this.Controls.SetChildIndex(this._nameComboBox, 0);
			this.Controls.SetChildIndex(this._additionalGroupBox, 0);
			this._panel.ResumeLayout(false);
			this._additionalGroupBox.ResumeLayout(false);
			this._additionalGroupBox.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		#region event handlers
		/// <summary>
		/// Loads the chosen calendar's element into the controls, parsing each flag on its own so a
		/// bad attribute resets only that setting. For a missing attribute GetAttribute returns an
		/// empty string, and XmlConvert.ToBoolean throws on that. Unlike the DataSource setter,
		/// this handler also clears the checkbox and reselects the folder.
		/// </summary>
		private void _nameComboBox_SelectedIndexChanged(object sender, System.EventArgs e) 
		{
			int index = _nameComboBox.SelectedIndex;
			XmlElement calendarioSelezionato = (XmlElement)_listaCalendari.Item(index);
			// ultimoAggiornamento is parsed with no fallback, so every element must carry a valid
			// XML date-time; the label shows it in the current culture's format.
			DateTime ultimoAggiornamento = XmlConvert.ToDateTime(calendarioSelezionato.GetAttribute("ultimoAggiornamento"), XmlDateTimeSerializationMode.Unspecified);
			_ultimoAggiornamentoLabel.Text = ultimoAggiornamento.ToString();
			try
			{
				_categories = calendarioSelezionato.GetAttribute("categories");
			}
			catch
			{
				calendarioSelezionato.SetAttribute("categories", " ");
			}
			// A missing or invalid flag makes XmlConvert.ToBoolean throw. The handler then writes
			// "false" back into the element, so the settings gain the attribute, and clears the
			// checkbox to match.
			try
			{
				_noRemindersCheckBox.Checked = XmlConvert.ToBoolean(calendarioSelezionato.GetAttribute("noReminders"));
			}
			catch
			{
				_noRemindersCheckBox.Checked = false;
				calendarioSelezionato.SetAttribute("noReminders", XmlConvert.ToString(false));
			}
			try
			{
				_noTasksCheckBox.Checked = XmlConvert.ToBoolean(calendarioSelezionato.GetAttribute("noTasks"));
			}
			catch
			{
				_noTasksCheckBox.Checked = false;
				calendarioSelezionato.SetAttribute("noTasks", XmlConvert.ToString(false));
			}
			try
			{
				_markAsPrivateCheckBox.Checked = XmlConvert.ToBoolean(calendarioSelezionato.GetAttribute("markPrivate"));
			}
			catch
			{
				_markAsPrivateCheckBox.Checked = false;
				calendarioSelezionato.SetAttribute("markPrivate", XmlConvert.ToString(false));
			}
			// The stored entry and store IDs are matched against the folder list to preselect the
			// target folder. If no folder matches, the fallback below takes the default folder.
			try
			{
				_entryId = calendarioSelezionato.GetAttribute("entryId");
				_storeId = calendarioSelezionato.GetAttribute("storeId");
				bool found = false;
				for(int i = 0; i < _folders.Count; i++)
				{
					MAPIFolder folder = (MAPIFolder)_folders[i];
					if(folder.EntryID == _entryId && folder.StoreID == _storeId)
					{
						_calendarComboBox.SelectedIndex = i;
						found = true;
						break;
					}
				}
				if(!found)
				{
					throw new ArgumentException("No folder matches the stored entry and store IDs.");
				}
			}
			catch
			{
				calendarioSelezionato.SetAttribute("entryId", _defaultEntryId);
				calendarioSelezionato.SetAttribute("storeId", _defaultStoreId);
				_entryId = _defaultEntryId;
				_storeId = _defaultStoreId;
				// The last folder in the list is the fallback selection; with an empty list the
				// index is -1, which leaves the combo with nothing selected.
				_calendarComboBox.SelectedIndex = _folders.Count - 1;
			}
			try
			{
				_isGoogleCalendar = XmlConvert.ToBoolean(calendarioSelezionato.GetAttribute("isGoogleCalendar"));
			}
			catch
			{
				_isGoogleCalendar = false;
				calendarioSelezionato.SetAttribute("isGoogleCalendar", XmlConvert.ToString(false));
			}
		}

		/// <summary>
		/// Writes the dialog's choices back into the selected element and stamps the current local
		/// time as the last reload. The folder picked now goes into _newEntryId and _newStoreId,
		/// while _entryId and _storeId keep the loaded pair. For example, a calendar stored on
		/// folder 2 and moved to folder 0 reports folder 2's IDs as Old and folder 0's as New.
		/// </summary>
		private void _okButton_Click(object sender, System.EventArgs e) 
		{
			int index = _nameComboBox.SelectedIndex;
			XmlElement calendarioSelezionato = (XmlElement)_listaCalendari.Item(index);
			calendarioSelezionato.SetAttribute("ultimoAggiornamento", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Unspecified));
			calendarioSelezionato.SetAttribute("categories", _categories);
			calendarioSelezionato.SetAttribute("noReminders", XmlConvert.ToString(_noRemindersCheckBox.Checked));
			calendarioSelezionato.SetAttribute("noTasks", XmlConvert.ToString(_noTasksCheckBox.Checked));
			calendarioSelezionato.SetAttribute("markPrivate", XmlConvert.ToString(_markAsPrivateCheckBox.Checked));
			// Needs a folder to be selected; an index of -1 makes the ArrayList lookup throw.
			_newEntryId = ((MAPIFolder)_folders[_calendarComboBox.SelectedIndex]).EntryID;
			_newStoreId = ((MAPIFolder)_folders[_calendarComboBox.SelectedIndex]).StoreID;
			calendarioSelezionato.SetAttribute("entryId", _newEntryId);
			calendarioSelezionato.SetAttribute("storeId", _newStoreId);
			_tempAppointment.Categories = _categories;
		}
		#endregion

		#region proprietà

		/// <summary>
		/// Loads the first calendar into the controls when the list is assigned. Element 0 must
		/// exist: on an empty list Item(0) gives null and the attribute read fails. Here a bad flag
		/// only gets its attribute written and the checkbox stays as it was. The stored folder IDs
		/// are read without matching them against _folders; OnLoad does the preselection.
		/// </summary>
		public override XmlNodeList DataSource
		{
			set
			{
				base.DataSource = value;
				XmlElement calendarioSelezionato = (XmlElement)_listaCalendari.Item(0);
				DateTime ultimoAggiornamento = XmlConvert.ToDateTime(calendarioSelezionato.GetAttribute("ultimoAggiornamento"), XmlDateTimeSerializationMode.Unspecified);
				_ultimoAggiornamentoLabel.Text = ultimoAggiornamento.ToString();
				try
				{
					_categories = calendarioSelezionato.GetAttribute("categories");
				}
				catch
				{
					calendarioSelezionato.SetAttribute("categories", " ");
				}
				try
				{
					_noRemindersCheckBox.Checked = XmlConvert.ToBoolean(calendarioSelezionato.GetAttribute("noReminders"));
				}
				catch
				{
					calendarioSelezionato.SetAttribute("noReminders", XmlConvert.ToString(false));
				}
				try
				{
					_noTasksCheckBox.Checked = XmlConvert.ToBoolean(calendarioSelezionato.GetAttribute("noTasks"));
				}
				catch
				{
					calendarioSelezionato.SetAttribute("noTasks", XmlConvert.ToString(false));
				}
				try
				{
					_markAsPrivateCheckBox.Checked = XmlConvert.ToBoolean(calendarioSelezionato.GetAttribute("markPrivate"));
				}
				catch
				{
					calendarioSelezionato.SetAttribute("markPrivate", XmlConvert.ToString(false));
				}
				try
				{
					_entryId = calendarioSelezionato.GetAttribute("entryId");
					_storeId = calendarioSelezionato.GetAttribute("storeId");
				}
				catch
				{
					calendarioSelezionato.SetAttribute("entryId", _defaultEntryId);
					calendarioSelezionato.SetAttribute("storeId", _defaultStoreId);
					_entryId = _defaultEntryId;
					_storeId = _defaultStoreId;
				}
				try
				{
					_isGoogleCalendar = XmlConvert.ToBoolean(calendarioSelezionato.GetAttribute("isGoogleCalendar"));
				}
				catch
				{
					_isGoogleCalendar = false;
					calendarioSelezionato.SetAttribute("isGoogleCalendar", XmlConvert.ToString(false));
				}
			}
		}

		/// <summary>
		/// Always throws, with an Italian message under an Italian culture and an English one
		/// otherwise, so any request for a deleted element fails in this window.
		/// </summary>
		public override XmlElement ElementoCancellato
		{
			get
			{
				String errore;
				CultureInfo culture = CultureInfo.CurrentCulture;
				if(culture.TwoLetterISOLanguageName == "it")
				{
					errore = "In reload non si cancella nessun elemento!";
				}
				else
				{
					errore = "You cannot delete an element while reloading!";
				}
				throw new ApplicationException(errore);
			}
		}

		/// <summary>
		/// Localizes the texts, then preselects the folder whose entry and store IDs equal the pair
		/// loaded by DataSource, falling back to the last folder as the selection handler does.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			// SetNames has to run before the two labels are assigned, because it fills _chooseName
			// and _dateLabelName.
			SetNames();
			_chooseLabel.Text = _chooseName;
			_dateLabel.Text = _dateLabelName;
			bool found = false;
			for(int i = 0; i < _folders.Count; i++)
			{
				MAPIFolder folder = (MAPIFolder)_folders[i];
				if(folder.EntryID == _entryId && folder.StoreID == _storeId)
				{
					_calendarComboBox.SelectedIndex = i;
					found = true;
					break;
				}
			}
			if(!found)
			{
				_calendarComboBox.SelectedIndex = _folders.Count - 1;
			}
		}

		/// <summary>
		/// Builds a RemoteCalendar from the selected element's name, URL and credentials plus the
		/// current checkbox and category state, so it also reflects edits not yet saved by OK.
		/// </summary>
		public override RemoteCalendar RemoteCalendar
		{
			get
			{
				int index = _nameComboBox.SelectedIndex;
				XmlElement elementoSelezionato = (XmlElement)_listaCalendari.Item(index);
				String nome = elementoSelezionato.GetAttribute("nome");
				String url = elementoSelezionato.GetAttribute("url");
				// Literal "&amp;" sequences in the stored URL are turned back into "&" before the
				// Uri is built; a URL that is not absolute makes the Uri constructor throw.
				RemoteCalendar remoteCalendar = new RemoteCalendar(new Uri(url.Replace("&amp;", "&")), nome);
				remoteCalendar.NoTasks = _noTasksCheckBox.Checked;
				remoteCalendar.NoReminders = _noRemindersCheckBox.Checked;
				remoteCalendar.MarkAsPrivate = _markAsPrivateCheckBox.Checked;
				remoteCalendar.Categories = _categories;
				// usesCredentials has no fallback, so the element must hold a valid boolean here;
				// isGoogleCalendar below is written as false by the load code whenever it was
				// invalid.
				remoteCalendar.usesCredentials = XmlConvert.ToBoolean(elementoSelezionato.GetAttribute("usesCredentials"));
				remoteCalendar.UserName = elementoSelezionato.GetAttribute("userName");
				remoteCalendar.Password = elementoSelezionato.GetAttribute("password");
				remoteCalendar.IsGoogleCalendar = XmlConvert.ToBoolean(elementoSelezionato.GetAttribute("isGoogleCalendar"));
				return remoteCalendar;
			}
		}

		/// <summary>
		/// Seeds the appointment with the current categories, lets the user edit them in Outlook's
		/// dialog and reads the result back; nothing reaches the XML until OK.
		/// </summary>
		private void _changeCategoriesButton_Click(object sender, System.EventArgs e)
		{
			_tempAppointment.Categories = _categories;
			_tempAppointment.ShowCategoriesDialog();
			_categories = _tempAppointment.Categories;
		}

		/// <summary>
		/// Stores the list and appends each folder's name to the combo in the same order, keeping
		/// combo indexes aligned with _folders.
		/// </summary>
		public ArrayList CalendarFolders
		{
			set
			{
				_folders = value;
				foreach(MAPIFolder folder in _folders)
				{
					_calendarComboBox.Items.Add(folder.Name);
				}
			}
		}

		public String DefaultEntryId
		{
			set
			{
				_defaultEntryId = value;
			}
		}

		public String DefaultStoreId
		{
			set
			{
				_defaultStoreId = value;
			}
		}

		/// <summary>
		/// Folder IDs as loaded for the current calendar; OK does not change them.
		/// </summary>
		public String OldEntryId
		{
			get
			{
				return _entryId;
			}
		}

		public String OldStoreId
		{
			get
			{
				return _storeId;
			}
		}

		/// <summary>
		/// Set only by the OK handler, so this is null until OK runs.
		/// </summary>
		public String NewEntryId
		{
			get
			{
				return _newEntryId;
			}
		}

		public String NewStoreId
		{
			get
			{
				return _newStoreId;
			}
		}
		#endregion

		#region metodi

		/// <summary>
		/// Sets the localized strings for the current culture's two-letter language code. For sv,
		/// no, tr and da only the two label names change, and the option texts keep the English set
		/// by InitializeComponent. The other listed languages and the default also set the option
		/// texts, but only it, pt and de rename the group box.
		/// </summary>
		protected override void SetNames()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			switch(culture.TwoLetterISOLanguageName)
			{
				case "it":
					_chooseName = "Scegli il calendario";
					_dateLabelName = "Data dell'ultimo aggiornamento";
					this._changeCategoriesButton.Text = "Cambia le categorie associate a questo calendario";
					this._changeCategoriesLabel.Text = "Cambia le categorie associate a questo calendario";
					this._noRemindersLabel.Text = "Non aggiungere dei reminders a questo calendario";
					this._noTaskLabel.Text = "Non aggiungere nessun TaskItem trovato in questo iCalendar";
					this._markAsPrivateLabel.Text = "Marca come privato";
					this._additionalGroupBox.Text = "Ulteriori opzioni";
					break;
				case "sv":
					_chooseName = "Välj en kalender";
					_dateLabelName = "Senaste tillfälle kalendern blev laddad";
					break;
				case "no":
					_chooseName = "Velg en kalender";
					_dateLabelName = "Sist lastet";
					break;
				case "tr":
					_chooseName = "Bir takvim secin";
					_dateLabelName = "Son seferki yeniden yuklendi";
					break;
				case "pt":
					_chooseName = "Escolha um clanedário";
					_dateLabelName = "Data da última actualização";
					this._changeCategoriesButton.Text = "Alterar as categorias deste calendário";
					this._changeCategoriesLabel.Text = "Alterar as categorias deste calendário";
					this._noRemindersLabel.Text = "Não adicionar lembranças a este calendário";
					this._noTaskLabel.Text = "Não adicione nenhum TaskItem encontrado neste iCalendar";
					this._markAsPrivateLabel.Text = "Marcar como Privado";
					this._additionalGroupBox.Text = "Funções adicionais";
					break;
				case "da":
					_chooseName = "Vælg en kalender";
					_dateLabelName = "Sidst indlæst";
					break;
				case "de":
					_chooseName = "Wählen sie einen Kalender";
					_dateLabelName = "Zuletzt geladen";
					this._changeCategoriesButton.Text = "Kategorien dieses Kalenders veraendern";
					this._changeCategoriesLabel.Text = "Kategorien dieses Kalenders veraendern";
					this._noRemindersLabel.Text = "Keine Erinnerungen zu diesem Kalender hinzufuegen";
					this._noTaskLabel.Text = "Gar kein TaskItem zu diesem Kalender hinzufuegen";
					this._markAsPrivateLabel.Text = "Als Privat markieren";
					this._additionalGroupBox.Text = "Zusatzfunktionen";
					break;
				case "fr":
					_chooseName = "Choisir un calendrier";
					_dateLabelName = "Date du dernier chargement";
                    this._changeCategoriesButton.Text = "Changer les catégories de ce calendrier";
                    this._changeCategoriesLabel.Text = "Changer les catégories de ce calendrier";
                    this._noRemindersLabel.Text = "Ne pas ajouter de rappels pour ce calendrier";
                    this._noTaskLabel.Text = "N'ajouter aucune tâche pour ce iCalendrier";
					this._markAsPrivateLabel.Text = "Marquer comme privé";
					break;
                case "es":
                    _chooseName = "Elija un calendario";
                    _dateLabelName = "Ultima recarga";
                    this._changeCategoriesButton.Text = "Modificar las categorias de este calendario remoto";
                    this._changeCategoriesLabel.Text = "Modificar las categorias de este calendario remoto";
                    this._noRemindersLabel.Text = "No agregar recordatorios a este calendario remoto";
                    this._noTaskLabel.Text = "No agregar ninguna tarea encontrada en este calendario remoto";
                    this._markAsPrivateLabel.Text = "Marcar como privado";
                    break;
                case "nl":
                    _chooseName = "Kies een kalender.";
                    _dateLabelName = "Laatste keer ingelezen.";
                    this._changeCategoriesButton.Text = "Verander de categorieën van deze kalender.";
                    this._changeCategoriesLabel.Text = "Verander de categorieën van deze kalender.";
                    this._noRemindersLabel.Text = "Voeg geen herinneringen toe voor deze kalender.";
                    this._noTaskLabel.Text = "Voeg geen Taakitem toe, dat in deze iCalendar is gevonden.";
                    this._markAsPrivateLabel.Text = "Markeer als privé.";
                    break;
                case "cs":
                    _chooseName = "Vyber kalendář.";
                    _dateLabelName = "Naposledy obnoveno.";
                    this._changeCategoriesButton.Text = "Změň kategorie tohoto kalendáře.";
                    this._changeCategoriesLabel.Text = "Změň kategorie tohoto kalendáře.";
                    this._noRemindersLabel.Text = "Nepřidávej upomínky pro tento kalendář.";
                    this._noTaskLabel.Text = "Nepřidávej žádné úkoly nalezené v tomto kalendáři.";
                    this._markAsPrivateLabel.Text = "Označ jako soukromé.";
                    break;

                default:
					_chooseName = "Choose a calendar";
					_dateLabelName = "Last time reloaded";
					this._changeCategoriesButton.Text = "Change the categories of this calendar";
					this._changeCategoriesLabel.Text = "Change the categories of this calendar";
					this._noRemindersLabel.Text = "Don't add reminders for this calendar";
					this._noTaskLabel.Text = "Don't add any TaskItem found in this iCalendar";
					this._markAsPrivateLabel.Text = "Mark as private";
					break;
			}
		}

		#endregion
	}
}
