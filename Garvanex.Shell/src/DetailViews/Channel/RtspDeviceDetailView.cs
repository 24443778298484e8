/*
 * Shows an RTSP channel's main path and substream path as two text boxes. It binds them to
 * RtspDeviceDetailViewModel once a view model is attached through the ViewModelBinding event, and
 * passes the box captions to that view model.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Helpers;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    public class RtspDeviceDetailView : DetailView
    {
        private IContainer components;
        private Controls.Layouts.GarvanexTableLayoutPanel _table;
        private Controls.UserControls.GarvanexTextBox _path;
        private Controls.UserControls.GarvanexTextBox _substreamPath;

        public RtspDeviceDetailView()
        {
            InitializeComponent();

            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, System.EventArgs e)
        {
            // The cast throws if any other view model type is bound.
            var viewModel = (RtspDeviceDetailViewModel)ViewModel;
            {
                // OnPropertyChanged pushes each edit into the view model as it is typed, not when
                // focus leaves the field.
                ControlBindings.AddBinding(_path.Edit, x => x.EditValue,
                                           viewModel, x => x.Path,
                                           DataSourceUpdateMode.OnPropertyChanged);
                ControlBindings.AddBinding(_substreamPath.Edit, x => x.EditValue,
                                           viewModel, x => x.SubstreamPath,
                                           DataSourceUpdateMode.OnPropertyChanged);

                // These entries are keyed by the view model's property names, so the keys must
                // match Path and SubstreamPath exactly. The captions come from the designer
                // resources.
                viewModel.FieldNames["Path"] = _path.Caption;
                viewModel.FieldNames["SubstreamPath"] = _substreamPath.Caption;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RtspDeviceDetailView));
            this._path = new Controls.UserControls.GarvanexTextBox();
            this._substreamPath = new Controls.UserControls.GarvanexTextBox();
            this._table = new Controls.Layouts.GarvanexTableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._path.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._substreamPath.TextEditProperties)).BeginInit();
            this._table.SuspendLayout();
            this.SuspendLayout();
            // 
            // _path
            // 
            resources.ApplyResources(this._path, "_path");
            this._path.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._path.Name ="_path";
            // 
            // _substreamPath
            // 
            resources.ApplyResources(this._substreamPath, "_substreamPath");
            this._substreamPath.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._substreamPath.Name ="_substreamPath";
            // 
            // _table
            // 
            resources.ApplyResources(this._table, "_table");
            this._table.Controls.Add(this._substreamPath, 0, 1);
            this._table.Controls.Add(this._path, 0, 0);
            this._table.LineColor =System.Drawing.Color.Empty;
            this._table.LineWidth =0F;
            this._table.Name ="_table";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(_table);
            this.Name ="RtspDeviceDetailView";
            ((System.ComponentModel.ISupportInitialize)(this._path.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._substreamPath.TextEditProperties)).EndInit();
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
