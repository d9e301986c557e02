/*
 * Shows the subscribed calendars' names in a drop-down list and gives back the one picked, both as
 * its settings element and as a RemoteCalendar. The controller sets DataSource before ShowDialog
 * and reads the choice after OK.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace RemoteCalendars.Core
{
	/// <summary>
	/// Dialog that chooses one of the subscribed calendars, to be deleted; ReloadRemoteCalendars
	/// derives from it to choose one to reload.
	/// </summary>
	public class DeleteRemoteCalendars : Form
	{
		protected Panel _panel;
		protected Button _okButton;
		protected Button _cancelButton;
		protected ComboBox _nameComboBox;
		protected Label _chooseLabel;
		protected XmlNodeList _listaCalendari;
		protected String _chooseName;

		public DeleteRemoteCalendars()
		{
			InitializeComponent();
		}

		#region Codice generato da Progettazione Windows Form
		private void InitializeComponent()
		{
			this._panel = new Panel();
			this._okButton = new Button();
			this._cancelButton = new Button();
			this._nameComboBox = new ComboBox();
			this._chooseLabel = new Label();
			this._panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panel
			// 
			this._panel.Controls.Add(this._okButton);
			this._panel.Controls.Add(this._cancelButton);
			this._panel.Location = new Point(0, 80);
			this._panel.Name = "_panel";
			this._panel.Size = new Size(440, 80);
			// 
			// _okButton
			// 
			this._okButton.DialogResult = DialogResult.OK;
			this._okButton.Location = new Point(104, 40);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new Size(75, 23);
			this._okButton.Text = "OK";
			// 
			// _cancelButton
			// 
			this._cancelButton.DialogResult = DialogResult.Cancel;
			this._cancelButton.Location = new Point(260, 40);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new Size(75, 23);
			this._cancelButton.Text = "Cancel";
			// 
			// _nameComboBox
			// 
			this._nameComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this._nameComboBox.Location = new Point(200, 32);
			this._nameComboBox.Name = "_nameComboBox";
			this._nameComboBox.Size = new Size(216, 21);
			// 
			// _chooseLabel
			// 
			this._chooseLabel.Location = new Point(24, 32);
			this._chooseLabel.Name = "_chooseLabel";
			this._chooseLabel.Size = new Size(176, 23);
			// 
			// DeleteRemoteCalendars
			// 
			this.AcceptButton = this._okButton;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new Size(440, 160);
			this.Controls.Add(this._panel);
			this.Controls.Add(this._nameComboBox);
			this.Controls.Add(this._chooseLabel);
			this.Name = "DeleteRemoteCalendars";
			this.Text = "Remote Calendars";
			this._panel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region proprietà

		/// <summary>
		/// The calendar elements to choose from; each one's name is listed and the first is selected.
		/// </summary>
		public virtual XmlNodeList DataSource
		{
			// Names are added in list order, so a combo index is also an index into
			// _listaCalendari. The list must not be empty because index 0 is selected, and the
			// controller opens the dialog only when it has at least one calendar.
			set
			{
				_listaCalendari = value;
				foreach (XmlElement calendario in _listaCalendari)
				{
					_nameComboBox.Items.Add(calendario.GetAttribute("nome"));
				}
				_nameComboBox.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// The selected calendar element.
		/// </summary>
		public virtual XmlElement ElementoCancellato
		{
			get { return (XmlElement)_listaCalendari.Item(_nameComboBox.SelectedIndex); }
		}

		/// <summary>
		/// The selected calendar, from its address and name.
		/// </summary>
		public virtual RemoteCalendar RemoteCalendar
		{
			get
			{
				XmlElement elementoSelezionato = ElementoCancellato;
				// A url attribute holding &amp; is turned back into & before the Uri is built, so
				// a?x=1&amp;y=2 becomes a?x=1&y=2.
				return new RemoteCalendar(new Uri(elementoSelezionato.GetAttribute("url").Replace("&amp;", "&")), elementoSelezionato.GetAttribute("nome"));
			}
		}

		#endregion

		#region metodi

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// SetNames runs before the label is filled, so a derived dialog that overrides it
			// shows its own texts.
			SetNames();
			_chooseLabel.Text = _chooseName;
		}

		protected virtual void SetNames()
		{
			if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "it")
			{
				_chooseName = "Scegli il calendario da cancellare";
				this.Text = "Cancella un calendario remoto";
			}
			else
			{
				_chooseName = "Choose the calendar to delete";
				this.Text = "Delete a remote calendar";
			}
		}

		#endregion
	}
}
