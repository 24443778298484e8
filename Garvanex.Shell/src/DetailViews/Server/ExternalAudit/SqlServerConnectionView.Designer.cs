using DevExpress.XtraEditors.Repository;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;

namespace Garvanex.Shell.Views.DetailViews.Server.ExternalAudit
{
	partial class SqlServerConnectionView
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose( );
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent( )
		{
			this._table = new GarvanexTableLayoutPanel( );
			this._password = new GarvanexTextBox( );
			this._database = new GarvanexTextBox( );
			this._host = new GarvanexTextBox( );
			this._port = new GarvanexTextBox( );
			this._username = new GarvanexTextBox( );
			this._table.SuspendLayout( );
			this._password.TextEditProperties.BeginInit( );
			this._database.TextEditProperties.BeginInit( );
			this._host.TextEditProperties.BeginInit( );
			this._port.TextEditProperties.BeginInit( );
			this._username.TextEditProperties.BeginInit( );
			this.SuspendLayout( );
			// 
			// _table
			// 
			this._table.AutoSize = true;
			this._table.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._table.ColumnCount = 1;
			this._table.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 100F ) );
			this._table.Controls.Add( this._password, 0, 4 );
			this._table.Controls.Add( this._database, 0, 2 );
			this._table.Controls.Add( this._host, 0, 0 );
			this._table.Controls.Add( this._port, 0, 1 );
			this._table.Controls.Add( this._username, 0, 3 );
			this._table.Dock = DockStyle.Top;
			this._table.Location = new System.Drawing.Point( 0, 0 );
			this._table.Margin = new Padding( 0 );
			this._table.Name = "_table";
			this._table.Padding = new Padding( 5 );
			this._table.RowCount = 5;
			this._table.RowStyles.Add( new RowStyle( ) );
			this._table.RowStyles.Add( new RowStyle( ) );
			this._table.RowStyles.Add( new RowStyle( ) );
			this._table.RowStyles.Add( new RowStyle( ) );
			this._table.RowStyles.Add( new RowStyle( ) );
			this._table.RowStyles.Add( new RowStyle( SizeType.Absolute, 20F ) );
			this._table.Size = new System.Drawing.Size( 748, 435 );
			this._table.TabIndex = 0;
			// 
			// _password
			// 
			this._password.AutoSize = true;
			this._password.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._password.Caption = "Password";
			this._password.Description = "Password to access the database";
			this._password.Dock = DockStyle.Top;
			this._password.EditMaximumSize = new System.Drawing.Size( 380, 0 );
			this._password.Location = new System.Drawing.Point( 10, 350 );
			this._password.Margin = new Padding( 5 );
			this._password.Name = "_password";
			this._password.Size = new System.Drawing.Size( 728, 75 );
			this._password.TabIndex = 4;
			this._password.TextEditProperties.UseSystemPasswordChar = true;
			// 
			// _database
			// 
			this._database.AutoSize = true;
			this._database.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._database.Caption = "Database";
			this._database.Description = "Database name";
			this._database.Dock = DockStyle.Top;
			this._database.EditMaximumSize = new System.Drawing.Size( 380, 0 );
			this._database.Location = new System.Drawing.Point( 10, 180 );
			this._database.Margin = new Padding( 5 );
			this._database.Name = "_database";
			this._database.Size = new System.Drawing.Size( 728, 75 );
			this._database.TabIndex = 2;
			// 
			// _host
			// 
			this._host.AutoSize = true;
			this._host.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._host.Caption = "Server";
			this._host.Description = "SQL Server host\\instance";
			this._host.Dock = DockStyle.Top;
			this._host.EditMaximumSize = new System.Drawing.Size( 380, 0 );
			this._host.Location = new System.Drawing.Point( 10, 10 );
			this._host.Margin = new Padding( 5 );
			this._host.Name = "_host";
			this._host.Size = new System.Drawing.Size( 728, 75 );
			this._host.TabIndex = 0;
			// 
			// _port
			// 
			this._port.AutoSize = true;
			this._port.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._port.Caption = "Port";
			this._port.Description = "Port number";
			this._port.Dock = DockStyle.Top;
			this._port.EditMaximumSize = new System.Drawing.Size( 380, 0 );
			this._port.Location = new System.Drawing.Point( 10, 95 );
			this._port.Margin = new Padding( 5 );
			this._port.Name = "_port";
			this._port.Size = new System.Drawing.Size( 728, 75 );
			this._port.TabIndex = 1;
			this._port.TextEditProperties.ShowNullValuePromptWhenFocused = true;
			// 
			// _username
			// 
			this._username.AutoSize = true;
			this._username.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._username.Caption = "Username";
			this._username.Description = "Username to access the database";
			this._username.Dock = DockStyle.Top;
			this._username.EditMaximumSize = new System.Drawing.Size( 380, 0 );
			this._username.Location = new System.Drawing.Point( 10, 265 );
			this._username.Margin = new Padding( 5 );
			this._username.Name = "_username";
			this._username.Size = new System.Drawing.Size( 728, 75 );
			this._username.TabIndex = 3;
			this._username.TextEditProperties.ShowNullValuePromptWhenFocused = true;
			// 
			// SqlServerConnectionView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add( this._table );
			this.Name = "SqlServerConnectionView";
			this.Size = new System.Drawing.Size( 748, 514 );
			this._table.ResumeLayout( false );
			this._table.PerformLayout( );
			this._password.TextEditProperties.EndInit( );
			this._database.TextEditProperties.EndInit( );
			this._host.TextEditProperties.EndInit( );
			this._port.TextEditProperties.EndInit( );
			this._username.TextEditProperties.EndInit( );
			this.ResumeLayout( false );
			this.PerformLayout( );
		}

		#endregion

		private GarvanexTableLayoutPanel _table;
		private GarvanexTextBox _database;
		private GarvanexTextBox _host;
		private GarvanexTextBox _port;
		private GarvanexTextBox _username;
		private GarvanexTextBox _password;
	}
}
