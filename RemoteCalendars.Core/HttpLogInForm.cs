/*
 * Shows a dialog that collects a username and password for HTTP authentication and hands them back
 * as a NetworkCredential. On load the OK button is disabled and the prompt is chosen from the
 * current culture's language. After that, each text box's TextChanged handler turns OK on only
 * while both fields hold text. OK and Cancel carry DialogResult values and are the form's
 * AcceptButton and CancelButton, so a caller shows the form, checks the result, then reads
 * Credentials.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace RemoteCalendars.Core {
    public class HttpLogInForm : System.Windows.Forms.Form {
        #region Component Designer generated code
        private System.Windows.Forms.Label _insertLabel;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Label _usernameLabel;
        private System.Windows.Forms.Label _passwordLabel;
        private System.Windows.Forms.TextBox _usernameTextbox;
        private System.Windows.Forms.TextBox _passwordTextbox;
        /// <summary>
        /// InitializeComponent never creates this container, so it stays null and Dispose has to
        /// check for null before using it.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Tab order runs username, password, OK, Cancel, and the password box masks input with
        /// '*'; ControlBox is false, so there is no title-bar close box and Cancel or Escape
        /// dismisses the form.
        /// </summary>
        private void InitializeComponent() {
            _usernameTextbox = new System.Windows.Forms.TextBox();
            _passwordTextbox = new System.Windows.Forms.TextBox();
            _okButton = new System.Windows.Forms.Button();
            _cancelButton = new System.Windows.Forms.Button();
            _insertLabel = new System.Windows.Forms.Label();
            _usernameLabel = new System.Windows.Forms.Label();
            _passwordLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _usernameTextbox
            // 
            _usernameTextbox.Location = new System.Drawing.Point(336, 64);
            _usernameTextbox.Name = "_usernameTextbox";
            _usernameTextbox.Size = new System.Drawing.Size(152, 20);
            _usernameTextbox.TabIndex = 0;
            _usernameTextbox.TextChanged += new System.EventHandler(_usernameTextbox_TextChanged);
            // 
            // _passwordTextbox
            // 
            _passwordTextbox.Location = new System.Drawing.Point(336, 104);
            _passwordTextbox.Name = "_passwordTextbox";
            _passwordTextbox.PasswordChar = '*';
            _passwordTextbox.Size = new System.Drawing.Size(152, 20);
            _passwordTextbox.TabIndex = 1;
            _passwordTextbox.TextChanged += new System.EventHandler(_passwordTextbox_TextChanged);
            // 
            // _okButton
            // 
            _okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            _okButton.Location = new System.Drawing.Point(120, 160);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(75, 23);
            _okButton.TabIndex = 2;
            _okButton.Text = "OK";
            // 
            // _cancelButton
            // 
            _cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _cancelButton.Location = new System.Drawing.Point(328, 160);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(75, 23);
            _cancelButton.TabIndex = 3;
            _cancelButton.Text = "Cancel";
            // 
            // _insertLabel
            // 
            _insertLabel.Location = new System.Drawing.Point(32, 8);
            _insertLabel.Name = "_insertLabel";
            _insertLabel.Size = new System.Drawing.Size(464, 40);
            _insertLabel.TabIndex = 4;
            // 
            // _usernameLabel
            // 
            _usernameLabel.Location = new System.Drawing.Point(72, 64);
            _usernameLabel.Name = "_usernameLabel";
            _usernameLabel.Size = new System.Drawing.Size(100, 23);
            _usernameLabel.TabIndex = 5;
            _usernameLabel.Text = "Username";
            // 
            // _passwordLabel
            // 
            _passwordLabel.Location = new System.Drawing.Point(72, 104);
            _passwordLabel.Name = "_passwordLabel";
            _passwordLabel.Size = new System.Drawing.Size(100, 23);
            _passwordLabel.TabIndex = 6;
            _passwordLabel.Text = "Password";
            // 
            // HttpLogInForm
            // 
            this.AcceptButton = _okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = _cancelButton;
            this.ClientSize = new System.Drawing.Size(528, 206);
            this.ControlBox = false;
            this.Controls.Add(_passwordLabel);
            this.Controls.Add(_usernameLabel);
            this.Controls.Add(_insertLabel);
            this.Controls.Add(_cancelButton);
            this.Controls.Add(_okButton);
            this.Controls.Add(_passwordTextbox);
            this.Controls.Add(_usernameTextbox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HttpLogInForm";
            this.Text = "Http Authentication";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// Disposes the designer container only on explicit disposal, then lets the base form
        /// release its child controls.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }	
		#endregion

        /// <summary>
        /// Builds a new credential from the live text on every read, so it should be read after the
        /// dialog closes and before the form is disposed.
        /// </summary>
        public System.Net.NetworkCredential Credentials {
            get { return new System.Net.NetworkCredential( _usernameTextbox.Text, _passwordTextbox.Text ); }
        }
        #region Constructors
        public HttpLogInForm() {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad (e);
            // The text boxes start empty and no TextChanged has fired yet, so without this the
            // dialog could be accepted with blank fields.
            _okButton.Enabled = false;
            SetNames();
        }

        /// <summary>
        /// Uses the neutral two-letter code, so for example "pt-BR" gets the "pt" text; any
        /// language without a case, including the invariant culture's "iv", falls to English. Only
        /// the prompt label is localized.
        /// </summary>
        private void SetNames() {
            CultureInfo ci = CultureInfo.CurrentCulture;
            switch( ci.TwoLetterISOLanguageName ) {
                case "it":
                    _insertLabel.Text = "La risorsa a cui stai cercando di connetterti richiede un'autorizzazione HTTP. Inserisci username e password.";
                    break;
                case "sv":
                    _insertLabel.Text = "Du försöker ansluta till en kalender som kräver HTTP auktorisering. Var vänlig och ange användarnamn och lösenord";
                    break;
                case "tr":
                    _insertLabel.Text = "HTTP otorizasyonu gerektiren bir uzak kaynaga baglanmaya calisiyorsunuz. Lutfen kullanici adi ve sifrenizi girin.";
                    break;
                case "pt":
                    _insertLabel.Text = "Está a tentar ligar-se a um servidor remoto que necessita deautenticação HTTP. Por favor insira o nome de utilizador e apalavra-chave.";
                    break;
                case "de":
					_insertLabel.Text = "Sie versuchen sich mit einer Quelle zu verbinden, die eine Authentifizierung erfordert. Bitte geben sie Benutzername und Passwort ein!";
                    break;
                case "fr":
					_insertLabel.Text = "Vous tentez de vous connecter à une ressource à distance qui nécessite une autorisation HTTP. Veuillez inscrire un nom d'utilisateur et un mot de passe.";
                    break;
                case "es":
					_insertLabel.Text = "Usted esta intentando conectarse a un recurso remoto que requiere autenticación HTTP. Por favor teclee su nombre de usuario y contraseña";
                    break;
                case "nl":
					_insertLabel.Text = "Je probeert een verbinding te maken met een bron op afstand, die een HTTP-authorisatie vereist. Vul gebruikersnaam en wachtwoord in.";
                    break;
                case "cs":
					_insertLabel.Text = "Znašíte se připojit ke vzdálenému zdroji který vyžaduje HTTP autorizaci. Prosím, vložte uživatelské jméno a heslo.";
                    break;
                default:
					_insertLabel.Text = "You're trying to connect to a remote resource which requires an HTTP authorization. Please insert username and password.";
                    break;
            }
        }
		#endregion

        /// <summary>
        /// Both fields must hold at least one character, and whitespace counts; with username "a"
        /// and an empty password, OK stays disabled.
        /// </summary>
        private void _usernameTextbox_TextChanged(object sender, System.EventArgs e) {
            if( _usernameTextbox.Text != null && _usernameTextbox.Text.Length > 0 && 
                _passwordTextbox.Text != null && _passwordTextbox.Text.Length > 0 ) {
                _okButton.Enabled = true;
            } else {
                _okButton.Enabled = false;
            }
        }

        /// <summary>
        /// Runs the same check as the username handler, so editing either box keeps OK in step.
        /// </summary>
        private void _passwordTextbox_TextChanged(object sender, System.EventArgs e) {
            if( _usernameTextbox.Text != null && _usernameTextbox.Text.Length > 0 && 
                _passwordTextbox.Text != null && _passwordTextbox.Text.Length > 0 ) {
                _okButton.Enabled = true;
            } else {
                _okButton.Enabled = false;
            }
        }
    }
}
