using System.ComponentModel;

namespace Garvanex.Shell.Views.DetailViews.EventCondition
{
	partial class EventConditionView
	{
		#region Fields

		private IContainer components = null;

		#endregion

		#region Methods

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventConditionView));
			this.SuspendLayout();
			// 
			// EventConditionView
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "EventConditionView";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		#endregion
	}
}
