/*
 * Edits the Trac connection and the ticket defaults (component, version, milestone, type, priority
 * and severity) in a two-column table of labelled text boxes. On OK, Confirm copies every box into
 * the shared Program._tracUser, creating it when null, saves it with ConfigService, closes, and
 * stores the save result in IsOK. Cancel or closing the window saves nothing and leaves IsOK
 * false. The string properties read and write the boxes, so values set before the form is shown
 * appear as its defaults.
 */
using System.Windows.Forms;

namespace TracIntegration.Core
{
    /// <summary>
    /// The "/c" settings window. OK writes the values into Program._tracUser and saves
    /// tracconfig.xml; IsOK tells whether that happened.
    /// </summary>
    internal class ConfigForm : Form
    {
        private readonly TableLayoutPanel _table = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
        /// <summary>
        /// These are set only in the constructor through AddField, whose call order fixes the order
        /// of the rows on screen.
        /// </summary>
        private readonly TextBox _user, _password, _endPoint, _project, _version, _milestone, _type, _priority, _severity;

        public bool IsOK { get; private set; }
        public string User { get { return _user.Text; } set { _user.Text = value; } }
        public string Password { get { return _password.Text; } set { _password.Text = value; } }
        public string EndPoint { get { return _endPoint.Text; } set { _endPoint.Text = value; } }
        public string Project { get { return _project.Text; } set { _project.Text = value; } }
        public string Version { get { return _version.Text; } set { _version.Text = value; } }
        public string Milestone { get { return _milestone.Text; } set { _milestone.Text = value; } }
        public string Type { get { return _type.Text; } set { _type.Text = value; } }
        public string Priority { get { return _priority.Text; } set { _priority.Text = value; } }
        public string Severity { get { return _severity.Text; } set { _severity.Text = value; } }

        public ConfigForm()
        {
            Text = "Trac Integration Settings";
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _user = AddField("User:");
            _password = AddField("Password:");
            // AddField makes plain boxes, so masking is switched on afterwards on the box it
            // returned.
            _password.UseSystemPasswordChar = true;
            _endPoint = AddField("End point:");
            _project = AddField("Project (component):");
            _version = AddField("Version:");
            _milestone = AddField("Milestone:");
            _type = AddField("Type:");
            _priority = AddField("Priority:");
            _severity = AddField("Severity:");

            Button ok = new Button() { Text = "OK" };
            Button cancel = new Button() { Text = "Cancel" };
            ok.Click += (s, e) => Confirm();
            cancel.Click += (s, e) => Close();
            AcceptButton = ok;
            CancelButton = cancel;
            _table.Controls.Add(ok);
            _table.Controls.Add(cancel);
            Controls.Add(_table);
        }

        /// <summary>
        /// Adds a label and a 320-wide box as the next two cells. With ColumnCount 2 each call
        /// fills one row, label on the left and box on the right, and the OK and Cancel buttons
        /// added later share the row after the last field.
        /// </summary>
        private TextBox AddField(string label)
        {
            TextBox box = new TextBox() { Width = 320 };
            _table.Controls.Add(new Label() { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            _table.Controls.Add(box);
            return box;
        }

        private void Confirm()
        {
            // Reuses the loaded object when there is one, so Program keeps the same instance; when
            // it is null, a new one is created and stored before being filled.
            TracUser user = Program._tracUser ?? (Program._tracUser = new TracUser());
            user.Name = User;
            user.Password = Password;
            user.EndPoint = EndPoint;
            user.Project = Project;
            user.Version = Version;
            user.Milestone = Milestone;
            user.Type = Type;
            user.Priority = Priority;
            user.Severity = Severity;

            // Every field is written, empty boxes included, so clearing a box stores an empty
            // value rather than keeping the old one.
            IsOK = ConfigService.Save(Program.c_tracConfigFile, user);
            Close();
        }
    }
}
