/*
 * Builds a one-column table with an enable check box above a source lookup and binds both to an
 * AudioConfigurationViewModel. IsAudioEnabled drives the check box both ways and the lookup's
 * Enabled state one way. AudioSourceId follows the lookup's selection at every change, and the
 * header text follows Title.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Audio page: whether the channel's audio is used and which channel it comes from; the source
    /// can be chosen only while audio is on. The header shows the view model's title.
    /// </summary>
    public class AudioConfigurationView : DetailPageView
    {
        private readonly GarvanexCheckBox _enabled;
        private readonly GarvanexLookupEditBox2 _source;

        public AudioConfigurationView()
        {
            Name = "AudioConfigurationView";
            ViewModelType = typeof(AudioConfigurationViewModel);

            _enabled = new GarvanexCheckBox { Name = "_enabled", Caption = Resources.AudioConfigurationView_Enabled };
            _source = new GarvanexLookupEditBox2 { Name = "_source", Caption = Resources.AudioConfigurationView_Source };
            // Both setup calls run once here, before any view model exists; the entries themselves
            // come from AudioSources at binding time.
            _source.LookUpEdit.Properties.DefaultUi();
            _source.LookUpEdit.Properties.FormatForLookupEntry();

            var table = new GarvanexTableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1 };
            foreach (Control control in new Control[] { _enabled, _source })
            {
                // The controls are docked to the top in the order listed, so the check box sits
                // above the lookup.
                control.Dock = DockStyle.Top;
                table.Controls.Add(control);
            }
            Panel.Controls.Add(table);

            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var model = (AudioConfigurationViewModel)ViewModel;

            _source.LookUpEdit.Properties.BindLookupEditSource(model.AudioSources);

            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = model });
            ControlBindings.AddOneWayBinding(Header, x => x.Text, model, x => x.Title);
            ControlBindings.AddBinding(_enabled.CheckEdit, x => x.EditValue, model, x => x.IsAudioEnabled, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_source.LookUpEdit, x => x.EditValue, model, x => x.AudioSourceId, DataSourceUpdateMode.OnPropertyChanged);
            // Only the lookup's Enabled state follows the flag; this view does not clear
            // AudioSourceId when audio is turned off.
            ControlBindings.AddOneWayBinding(_source, x => x.Enabled, model, x => x.IsAudioEnabled);

            // Registers the lookup caption under the AudioSourceId property name in FieldNames.
            model.FieldNames[nameof(AudioConfigurationViewModel.AudioSourceId)] = _source.Caption;
        }
    }
}
