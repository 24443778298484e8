/*
 * Builds the dewarp page: a check box and a lookup of every DewarpMounting value, stacked in one
 * column. They are bound to a DewarpConfigurationViewModel when the base view raises
 * ViewModelBinding. The lookup's list is filled once in the constructor and does not depend on the
 * model. The header text, the two values and the lookup's enabled state all come from the model
 * after binding.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Dewarp page: whether the fisheye picture is dewarped and how the camera is mounted; the
    /// mounting can be chosen only while dewarping is on. The header shows the view model's title.
    /// </summary>
    public class DewarpConfigurationView : DetailPageView
    {
        private readonly GarvanexCheckBox _enabled;
        private readonly GarvanexLookupEditBox2 _mounting;

        public DewarpConfigurationView()
        {
            Name = "DewarpConfigurationView";
            ViewModelType = typeof(DewarpConfigurationViewModel);

            _enabled = new GarvanexCheckBox { Name = "_enabled", Caption = Resources.DewarpConfigurationView_Enabled };
            _mounting = new GarvanexLookupEditBox2 { Name = "_mounting", Caption = Resources.DewarpConfigurationView_Mounting };
            _mounting.LookUpEdit.Properties.DefaultUi();
            _mounting.LookUpEdit.Properties.FormatForLookupEntry();
            // One lookup entry per enum value, its text produced by the shared enum display-name
            // formatter, wrapped in a BindingList for the editor.
            _mounting.LookUpEdit.Properties.DataSource = new BindingList<ILookupEntry>(EnumHelpers.GetEnumValues<DewarpMounting>()
                .Select(x => (ILookupEntry)new LookupEntry<DewarpMounting>(x, x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)))
                .ToList());

            var table = new GarvanexTableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1 };
            foreach (Control control in new Control[] { _enabled, _mounting })
            {
                control.Dock = DockStyle.Top;
                table.Controls.Add(control);
            }
            Panel.Controls.Add(table);

            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var model = (DewarpConfigurationViewModel)ViewModel;

            // One-way binding: the header follows Title, and nothing flows back to the model.
            ControlBindings.AddOneWayBinding(Header, x => x.Text, model, x => x.Title);
            ControlBindings.AddBinding(_enabled.CheckEdit, x => x.EditValue, model, x => x.IsDewarpEnabled, DataSourceUpdateMode.OnPropertyChanged);
            // EditValue carries the enum value of the chosen LookupEntry and is written to
            // Mounting as soon as it changes.
            ControlBindings.AddBinding(_mounting.LookUpEdit, x => x.EditValue, model, x => x.Mounting, DataSourceUpdateMode.OnPropertyChanged);
            // Turning dewarping off only disables the lookup; this view does not change Mounting
            // when that happens.
            ControlBindings.AddOneWayBinding(_mounting, x => x.Enabled, model, x => x.IsDewarpEnabled);
        }
    }
}
