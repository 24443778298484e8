namespace Garvanex.Shell.Views.DetailViews.Action
{
	partial class ActivateRecordingProfileActionDetailView
	{
		private System.ComponentModel.IContainer components = null;

		private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _table;
		private Garvanex.Controls.UserControls.GarvanexIconEditBox _recordingProfile;
		private Garvanex.Controls.UserControls.GarvanexIconEditBox _target;
		private Garvanex.Controls.UserControls.GarvanexTextBox _title;
		protected Garvanex.Controls.UserControls.GarvanexIconEditBox _actionType;

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(
				typeof( Garvanex.Shell.Views.DetailViews.Action.ActivateRecordingProfileActionDetailView ) );
			_table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
			_actionType = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
			_recordingProfile = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
			_target = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
			_title = new Garvanex.Controls.UserControls.GarvanexTextBox();
			_table.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( _actionType.IconTextEditProperties ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( _recordingProfile.IconTextEditProperties ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( _target.IconTextEditProperties ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( _title.TextEditProperties ) ).BeginInit();
			SuspendLayout();
			// 
			// _table
			// 
			resources.ApplyResources( _table, "_table" );
			_table.Controls.Add( _actionType, 0, 0 );
			_table.Controls.Add( _recordingProfile, 0, 3 );
			_table.Controls.Add( _target, 0, 2 );
			_table.Controls.Add( _title, 0, 1 );
			_table.LineColor = System.Drawing.Color.Empty;
			_table.LineWidth = 0F;
			_table.Name = "_table";
			// 
			// _actionType
			// 
			resources.ApplyResources( _actionType, "_actionType" );
			_actionType.EditMaximumSize = new System.Drawing.Size( 380, 0 );
			_actionType.IconTextEditButtonMaximumSize = new System.Drawing.Size( 0, 0 );
			_actionType.IconTextEditProperties.Image = null;
			_actionType.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
			_actionType.IconTextEditProperties.ReadOnly = true;
			_actionType.IsButtonVisible = true;
			_actionType.Name = "_actionType";
			// 
			// _recordingProfile
			// 
			resources.ApplyResources( _recordingProfile, "_recordingProfile" );
			_recordingProfile.EditMaximumSize = new System.Drawing.Size( 380, 0 );
			_recordingProfile.IconTextEditButtonMaximumSize = new System.Drawing.Size( 0, 0 );
			_recordingProfile.IconTextEditProperties.Image = null;
			_recordingProfile.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
			_recordingProfile.IconTextEditProperties.ReadOnly = true;
			_recordingProfile.IsButtonVisible = true;
			_recordingProfile.Name = "_recordingProfile";
			// 
			// _target
			// 
			resources.ApplyResources( _target, "_target" );
			_target.EditMaximumSize = new System.Drawing.Size( 380, 0 );
			_target.IconTextEditButtonMaximumSize = new System.Drawing.Size( 0, 0 );
			_target.IconTextEditProperties.Image = null;
			_target.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
			_target.IconTextEditProperties.ReadOnly = true;
			_target.IsButtonVisible = true;
			_target.Name = "_target";
			// 
			// _title
			// 
			resources.ApplyResources( _title, "_title" );
			_title.EditMaximumSize = new System.Drawing.Size( 380, 0 );
			_title.Name = "_title";
			// 
			// ActivateRecordingProfileActionDetailView
			// 
			resources.ApplyResources( this, "$this" );
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add( _table );
			Name = "ActivateRecordingProfileActionDetailView";
			_table.ResumeLayout( false );
			_table.PerformLayout();
			( (System.ComponentModel.ISupportInitialize)( _actionType.IconTextEditProperties ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( _recordingProfile.IconTextEditProperties ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( _target.IconTextEditProperties ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( _title.TextEditProperties ) ).EndInit();
			ResumeLayout( false );
			PerformLayout();
		}

		#endregion
	}
}
