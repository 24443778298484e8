/*
 * Links five text editors for server, port, username, password and database to a
 * SqlServerConnectionViewModel each time a view model is bound. Binding connects each editor's
 * value to its view model property and pushes changes as they happen. It also registers an error
 * manager over the view model and records each editor's caption under its property name in
 * FieldNames. Unbinding clears the control bindings.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Shell.Views.DetailViews.Server.ExternalAudit
{
	/// <summary>
	/// Provides UI for the SqlServerConnectionViewModel ViewModel.
	/// </summary>
	public partial class SqlServerConnectionView : GarvanexXtraView
	{
		public SqlServerConnectionView()
		{
			InitializeComponent( );

			ViewModelBinding += GenericDatabaseSetupView_ViewModelBinding;
			ViewModelUnbinding += GenericDatabaseSetupView_ViewModelUnbinding;
		}

		private void GenericDatabaseSetupView_ViewModelBinding( object sender, EventArgs e )
		{
			// The cast throws InvalidCastException if the bound view model is of another type.
			var viewModel = (SqlServerConnectionViewModel) ViewModel;

			ControlBindings.AddBinding( _host.TextEdit, x => x.EditValue, viewModel, x => x.Server, DataSourceUpdateMode.OnPropertyChanged );
			// The extra lambdas convert between the editor value and the int? Port property, and
			// ParseInt is passed -1 as its second argument.
			ControlBindings.AddBinding( _port.TextEdit, x => x.EditValue, viewModel, x => x.Port, x => x, x => Garvanex.Infrastructure.Bindings.Helpers.ParseInt( x, -1 ), DataSourceUpdateMode.OnPropertyChanged );
			ControlBindings.AddBinding( _username.TextEdit, x => x.EditValue, viewModel, x => x.Username, DataSourceUpdateMode.OnPropertyChanged );
			ControlBindings.AddBinding( _password.TextEdit, x => x.EditValue, viewModel, x => x.Password, DataSourceUpdateMode.OnPropertyChanged );
			ControlBindings.AddBinding( _database.TextEdit, x => x.EditValue, viewModel, x => x.Database, DataSourceUpdateMode.OnPropertyChanged );
			ControlBindings.Register( new DxPropertyErrorManager( this )
			{
				DataSource = ViewModel
			} );

			// Maps each property name to its editor's caption, so the Server property maps to the
			// designer caption "Server" from _host.
			viewModel.FieldNames[ ReflectionHelpers.GetPropertyName<SqlServerConnectionViewModel, string>( x => x.Server ) ] = _host.Caption;
			viewModel.FieldNames[ ReflectionHelpers.GetPropertyName<SqlServerConnectionViewModel, int?>( x => x.Port ) ] = _port.Caption;
			viewModel.FieldNames[ ReflectionHelpers.GetPropertyName<SqlServerConnectionViewModel, string>( x => x.Username ) ] = _username.Caption;
			viewModel.FieldNames[ ReflectionHelpers.GetPropertyName<SqlServerConnectionViewModel, string>( x => x.Database ) ] = _database.Caption;
			viewModel.FieldNames[ ReflectionHelpers.GetPropertyName<SqlServerConnectionViewModel, string>( x => x.Password ) ] = _password.Caption;
		}

		private void GenericDatabaseSetupView_ViewModelUnbinding( object sender, EventArgs e )
		{
			// Drops the bindings added during binding, so a later bind does not stack duplicates
			// on the same editors.
			ControlBindings.Clear( );
		}
	}
}
