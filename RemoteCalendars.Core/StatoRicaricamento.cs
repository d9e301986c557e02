/*
 * A Windows Forms dialog that shows which calendar is being reloaded, with a progress bar. The
 * caller sets the bar's maximum and the calendar name, then calls Progresso to advance the bar.
 * When the form loads, it sets the step size to 1 and fills in the caption and explanation text
 * from the current culture's language.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace RemoteCalendars.Core
{
    /// <summary>
    /// Summary description for StatoRicaricamento.
    /// </summary>
    public class StatoRicaricamento : System.Windows.Forms.Form
    {
		private System.Windows.Forms.Label _calendarNameLabel;
		private System.Windows.Forms.Label _explainLabel;
		private System.Windows.Forms.ProgressBar _progressBar;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public StatoRicaricamento()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never assigns components, so it stays null here unless set
			// elsewhere, and the null check keeps Dispose from failing.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
	
		/// <summary>
		/// Reads and writes the label's text directly, so the name appears in its own label,
		/// separate from the explanation prefix.
		/// </summary>
		public string CalendarName
		{
			get { return _calendarNameLabel.Text; }
			set { _calendarNameLabel.Text=value; }
		}

		/// <summary>
		/// Write-only. Minimum stays at the ProgressBar default of 0, so with Maximum 5 and Step 1,
		/// five Progresso calls fill the bar.
		/// </summary>
		public int MaximumProgressBar
		{
			set { _progressBar.Maximum = value; }
		}

		/// <summary>
		/// PerformStep adds Step to Value but stops at Maximum. With Maximum 3, successive calls
		/// give 1, 2, 3, 3.
		/// </summary>
		public void Progresso()
		{
			_progressBar.PerformStep();
		}
		
		#region Designer
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._calendarNameLabel = new System.Windows.Forms.Label();
			this._explainLabel = new System.Windows.Forms.Label();
			this._progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();

			// 
			// _calendarNameLabel
			// 
			this._calendarNameLabel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this._calendarNameLabel.Location = new System.Drawing.Point(116, 105);
			this._calendarNameLabel.Name = "_calendarNameLabel";
			this._calendarNameLabel.Size = new System.Drawing.Size(200, 24);
			this._calendarNameLabel.TabIndex = 5;

			// 
			// _explainLabel
			// 
			this._explainLabel.Location = new System.Drawing.Point(116, 33);
			this._explainLabel.Name = "_explainLabel";
			this._explainLabel.Size = new System.Drawing.Size(200, 32);
			this._explainLabel.TabIndex = 4;
			// 
			// progressBar
			// 
			this._progressBar.Location = new System.Drawing.Point(20, 209);
			this._progressBar.Name = "_progressBar";
			this._progressBar.Size = new System.Drawing.Size(392, 24);
			this._progressBar.TabIndex = 3;
			// 
			// StatoRicaricamento
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(432, 266);
			this.Controls.Add(this._calendarNameLabel);
			this.Controls.Add(this._explainLabel);
			this.Controls.Add(this._progressBar);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StatoRicaricamento";
			this.Text = "StatoRicaricamento";
			this.ResumeLayout(false);

		}
		#endregion Designer

        /// <summary>
        /// Step keeps the ProgressBar default of 10 until this runs, so Progresso calls made before
        /// the form loads advance the bar by 10 each.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad (e);

            // The texts are chosen once, at load, so a culture change after that is not reflected.
            SetNames();

            _progressBar.Step = 1;
        }

        private void SetNames()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Matching on the two-letter code lets regional variants such as de-AT and de-CH share
            // one branch.
            switch (culture.TwoLetterISOLanguageName)
            {
                case "it":
                    _explainLabel.Text = "Sto ricaricando il calendario: ";
                    this.Text = "Stato ricarimento degli iCalendar remoti";
                    break;
                case "sv":
                    _explainLabel.Text = "Jag laddar om kalendern: ";
                    this.Text = "Remote iCalendar omladdnings-status";
                    break;
                case "no":
                    _explainLabel.Text = "Jeg laster kalenderen: ";
                    this.Text = "Remote iCalendar lastnings-status";
                    break;
                case "tr":
                    _explainLabel.Text = "Takvimi yeniden yukluyorum: ";
                    this.Text = "Remote iCalendar yeniden yukleme durumu";
                    break;
                case "pt":
                    _explainLabel.Text = "Estou a actualizar o calendário: ";
                    this.Text = "Estado de actualização do Remote iCalendar";
                    break;
                case "da":
                    _explainLabel.Text = "Henter kalenderen: ";
                    this.Text = "Remote iCalendar opdaterings-status";
                    break;
                case "de":
                    _explainLabel.Text = "Ich aktualisiere den Kalender: ";
                    this.Text = "Remote iCalendar Aktualisierungsstatus";
                    break;
                case "fr":
                    _explainLabel.Text = "Rechargement du calendrier: ";
                    this.Text = "Statut dur rechargement du calendrier à distance";
                    break;
                case "es":
                    _explainLabel.Text = "Recargando calendario remoto: ";
                    this.Text = "Estado de la recarga del calendario remoto";
                    break;
                case "nl":
                    _explainLabel.Text = "Ik lees de kalender opnieuw in: ";
                    this.Text = "Inleesstatus van de iCalendar op afstand";
                    break;
                case "cs":
                    _explainLabel.Text = "Obnovuji kalenář: ";
                    this.Text = "Stav obnovení kalendáře";
                    break;
                // Every language code not listed above falls back to English.
                default:
                    _explainLabel.Text = "I'm reloading the calendar: ";
                    this.Text = "Remote iCalendar reloading state";
                    break;
            }
        }
    }
}
