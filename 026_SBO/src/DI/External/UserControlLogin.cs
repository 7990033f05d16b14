/*
 * Windows Forms login panel that builds its own four-column grid of fields, connects through
 * Connection.Connect when OK is clicked, and raises LoginOk only after a successful connect. Saved
 * logins are read from an XML file in the user's application data: the constructor lists their
 * names, and choosing one fills the fields through SelectFavorite. After a successful connect the
 * entered values, never the password, are written back under the "Save as" name, replacing any
 * favorite of the same name. Cancel just raises LoginCancel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using SAPbobsCOM;
using SBO.DI.External.Model;

namespace SBO.DI.External
{
    /// <summary>
    /// Login panel for tools that run outside the client (LoginForm): server, company database,
    /// user, password, licence server and database type. OK connects the DI API through
    /// DI.Connection; on success the login (without the password) is saved as a favorite under the
    /// "save as" name, and LoginOk is raised. Favorites are kept in LoginFavorites.xml under the
    /// user's application data.
    /// </summary>
    public class UserControlLogin : UserControl
    {
        public delegate void LoginOkDelegate(object sender, EventArgs e);

        public delegate void LoginCancelDelegate(object sender, EventArgs e);

        public event LoginOkDelegate LoginOk;

        public event LoginCancelDelegate LoginCancel;

        public readonly Button buttonOK;
        public readonly Button buttonCancel;

        private readonly ComboBox _favorites;
        private readonly TextBox _server;
        private readonly TextBox _companyDb;
        private readonly TextBox _userName;
        private readonly TextBox _password;
        private readonly TextBox _licenseServer;
        private readonly ComboBox _serverType;
        private readonly TextBox _storeAs;

        public UserControlLogin()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 4, RowCount = 5 };
            _favorites = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
            _server = new TextBox { Dock = DockStyle.Fill };
            _companyDb = new TextBox { Dock = DockStyle.Fill };
            _userName = new TextBox { Dock = DockStyle.Fill };
            _password = new TextBox { Dock = DockStyle.Fill, UseSystemPasswordChar = true };
            _licenseServer = new TextBox { Dock = DockStyle.Fill };
            _serverType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
            _storeAs = new TextBox { Dock = DockStyle.Fill };
            buttonOK = new Button { Text = "OK" };
            buttonCancel = new Button { Text = "Cancel" };

            // Every BoDataServerTypes value is offered in enum order and the first is preselected,
            // so OkClick's cast of SelectedItem has a value to work with.
            foreach (object serverType in Enum.GetValues(typeof(BoDataServerTypes)))
            {
                _serverType.Items.Add(serverType);
            }
            if (_serverType.Items.Count > 0) _serverType.SelectedIndex = 0;

            AddRow(layout, 0, "Favorite", _favorites, "Save as", _storeAs);
            AddRow(layout, 1, "Server", _server, "Licence server", _licenseServer);
            AddRow(layout, 2, "Company database", _companyDb, "Database type", _serverType);
            AddRow(layout, 3, "User", _userName, "Password", _password);
            layout.Controls.Add(buttonOK, 2, 4);
            layout.Controls.Add(buttonCancel, 3, 4);
            Controls.Add(layout);

            // The names are read once here, so a favorite saved later by OkClick appears in the
            // drop-down only in a newly built control.
            foreach (LoginFavorite favorite in ReadFavorites())
            {
                _favorites.Items.Add(favorite.Name);
            }
            // Choosing a name reloads that favorite from the file rather than from the list, since
            // the combo box holds only the names.
            _favorites.SelectedIndexChanged += (sender, e) => SelectFavorite((string)_favorites.SelectedItem);
            buttonOK.Click += OkClick;
            buttonCancel.Click += (sender, e) => LoginCancel?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The name the login is saved under when nothing else is typed in "Save as".
        /// </summary>
        public string DefaultStoreAsThisName
        {
            get { return _storeAs.Text; }
            // A null value is stored as an empty string, which OkClick treats as no name to save
            // under.
            set { _storeAs.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Fills the fields from the saved favorite of that name; an unknown name changes nothing.
        /// </summary>
        public void SelectFavorite(string name)
        {
            // Names are matched exactly, case included; SaveFavorite keeps them unique, so at most
            // one can match.
            LoginFavorite favorite = ReadFavorites().FirstOrDefault(x => x.Name == name);
            if (favorite == null) return;

            _server.Text = favorite.Server;
            _companyDb.Text = favorite.CompanyDb;
            _userName.Text = favorite.UserName;
            _licenseServer.Text = favorite.LicenseServer;
            BoDataServerTypes serverType;
            // The type is saved as the enum member's name, and a name that no longer parses leaves
            // the current selection unchanged.
            if (Enum.TryParse(favorite.ServerType, out serverType)) _serverType.SelectedItem = serverType;
            // Setting SelectedItem only when it differs keeps the SelectedIndexChanged handler
            // from calling back into this method again.
            if (!Equals(_favorites.SelectedItem, name)) _favorites.SelectedItem = name;
        }

        private void OkClick(object sender, EventArgs e)
        {
            try
            {
                // The language is fixed to English. Any exception shows its message and returns,
                // so nothing is saved and LoginOk is not raised.
                Connection.Connect(_server.Text, _userName.Text, _password.Text, _companyDb.Text, _licenseServer.Text,
                    BoSuppLangs.ln_English, (BoDataServerTypes)_serverType.SelectedItem);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Login failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A blank or whitespace-only "Save as" skips saving. Otherwise the name is trimmed, so
            // " Test " and "Test" are the same favorite.
            if (!string.IsNullOrWhiteSpace(_storeAs.Text))
            {
                SaveFavorite(new LoginFavorite
                {
                    Name = _storeAs.Text.Trim(),
                    Server = _server.Text,
                    CompanyDb = _companyDb.Text,
                    UserName = _userName.Text,
                    LicenseServer = _licenseServer.Text,
                    ServerType = _serverType.SelectedItem.ToString()
                });
            }
            LoginOk?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each row puts labels in columns 0 and 2 and their controls in columns 1 and 3.
        /// </summary>
        private static void AddRow(TableLayoutPanel layout, int row, string label1, Control control1, string label2, Control control2)
        {
            layout.Controls.Add(new Label { Text = label1, AutoSize = true }, 0, row);
            layout.Controls.Add(control1, 1, row);
            layout.Controls.Add(new Label { Text = label2, AutoSize = true }, 2, row);
            layout.Controls.Add(control2, 3, row);
        }

        private static string FavoritesFile
        {
            get
            {
                // The folder is created on each access, so SaveFavorite's File.Create always has a
                // directory to write into.
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SBO");
                Directory.CreateDirectory(folder);
                return Path.Combine(folder, "LoginFavorites.xml");
            }
        }

        private static List<LoginFavorite> ReadFavorites()
        {
            // No file yet means no favorites.
            if (!File.Exists(FavoritesFile)) return new List<LoginFavorite>();
            using (var stream = File.OpenRead(FavoritesFile))
            {
                return (List<LoginFavorite>)new XmlSerializer(typeof(List<LoginFavorite>)).Deserialize(stream);
            }
        }

        private static void SaveFavorite(LoginFavorite favorite)
        {
            List<LoginFavorite> favorites = ReadFavorites();
            // Dropping the old entry before adding keeps names unique, and an updated favorite
            // moves to the end of the list.
            favorites.RemoveAll(x => x.Name == favorite.Name);
            favorites.Add(favorite);
            // File.Create truncates the file, so the whole list is rewritten each time.
            using (var stream = File.Create(FavoritesFile))
            {
                new XmlSerializer(typeof(List<LoginFavorite>)).Serialize(stream, favorites);
            }
        }
    }
}
