/*
 * Collects the JIRA login, end point and project in a two-column table of labels and boxes. On OK
 * it copies them into the shared Program._jiraUser, creating that object when it is null, saves it
 * through ConfigService and closes. The User, Password and EndPoint properties read and write the
 * boxes directly, so values set before the form is shown appear as its defaults. Cancel or closing
 * the window saves nothing and leaves IsOK false.
 */
#region Namespace.

using System.Windows.Forms;
using JiraConsoleApplication.Core;
using VelriTor;

#endregion

namespace JiraConsoleApplication
  {
  /// <summary>
  /// The "/c" settings window. OK writes the values into Program._jiraUser and saves
  /// jiraconfig.xml; IsOK tells whether that happened.
  /// </summary>
  internal class ConfigForm : Form
    {
    private readonly TableLayoutPanel _table = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
    private readonly TextBox _user = new TextBox();
    private readonly TextBox _password = new TextBox() { UseSystemPasswordChar = true };
    private readonly TextBox _endPoint = new TextBox();
    // Lists the projects added by AddProject and also takes a typed project key.
    private readonly ComboBox _project = new ComboBox() { DisplayMember = "Key" };

    /// <summary>
    /// False until Confirm runs, and then true only if ConfigService.Save reported success, so
    /// Cancel and a failed save both read false.
    /// </summary>
    public bool IsOK { get; private set; }
    public string User { get { return _user.Text; } set { _user.Text = value; } }
    public string Password { get { return _password.Text; } set { _password.Text = value; } }
    public string EndPoint { get { return _endPoint.Text; } set { _endPoint.Text = value; } }

    public ConfigForm()
      {
      Text = "JIRA Integration Settings";
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      AddRow( "User:", _user );
      AddRow( "Password:", _password );
      AddRow( "End point:", _endPoint );
      AddRow( "Project:", _project );

      Button ok = new Button() { Text = "OK" };
      Button cancel = new Button() { Text = "Cancel" };
      ok.Click += ( s, e ) => Confirm();
      cancel.Click += ( s, e ) => Close();
      AcceptButton = ok;
      CancelButton = cancel;
      _table.Controls.Add( ok );
      _table.Controls.Add( cancel );
      Controls.Add( _table );
      }

    public void AddProject( string key, string name )
      {
      if( string.IsNullOrEmpty( key ) )
        return;
      // Each added project becomes the selection, so after several calls the last one is shown; a
      // null or empty key adds nothing.
      _project.SelectedIndex = _project.Items.Add( new RemoteProject() { Key = key, Name = name } );
      }

    private void AddRow( string label, Control box )
      {
      box.Width = 320;
      _table.Controls.Add( new Label() { Text = label, AutoSize = true, Anchor = AnchorStyles.Left } );
      _table.Controls.Add( box );
      }

    private void Confirm()
      {
      // A listed project keeps its name; a typed key has none.
      RemoteProject rp = _project.SelectedItem as RemoteProject;
      // The key is compared as well as the selection, so text that differs from the selected
      // item's key wins. With TST listed and XYZ in the box, XYZ is saved with a null ProjectName.
      if( (rp == null) || (rp.Key != _project.Text) )
        rp = new RemoteProject() { Key = _project.Text };

      if( Program._jiraUser == null )
        Program._jiraUser = new JiraUser();
      Program._jiraUser.Name = User;
      Program._jiraUser.Password = Password;
      Program._jiraUser.EndPoint = EndPoint;
      Program._jiraUser.Project = rp.Key;
      Program._jiraUser.ProjectName = rp.Name;

      // Program._jiraUser is updated before saving, so a failed save still leaves the new values
      // in memory while IsOK is false.
      IsOK = ConfigService.Save( Program.c_jiraConfigFile, Program._jiraUser );
      Close();
      }
    } // CLASS
  } // NS
