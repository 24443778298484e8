/*
 * Lays out a date-and-time switch, a title switch and a free-text box in a single-column table
 * inside the page panel, then ties them to a VideoOverlaysViewModel on binding. The header text
 * follows the model's Title one way. Both switches push each change to the model at once, while
 * the text box binding passes no update mode.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Video overlay page: date and time, channel title and a free text drawn over the video. The
    /// header shows the view model's title.
    /// </summary>
    public class VideoOverlaysView : DetailPageView
    {
        private readonly GarvanexCheckBox _dateTime;
        private readonly GarvanexCheckBox _title;
        private readonly GarvanexTextBox _text;

        public VideoOverlaysView()
        {
            Name = "VideoOverlaysView";
            ViewModelType = typeof(VideoOverlaysViewModel);

            _dateTime = new GarvanexCheckBox { Name = "_dateTime", Caption = Resources.VideoOverlaysView_DateTime };
            _title = new GarvanexCheckBox { Name = "_title", Caption = Resources.VideoOverlaysView_Title };
            _text = new GarvanexTextBox { Name = "_text", Caption = Resources.VideoOverlaysView_Text };

            var table = new GarvanexTableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1 };
            foreach (Control control in new Control[] { _dateTime, _title, _text })
            {
                control.Dock = DockStyle.Top;
                table.Controls.Add(control);
            }
            // The table goes into the page's Panel rather than into Controls directly.
            Panel.Controls.Add(table);

            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // Throws InvalidCastException if a view model of another type is attached.
            var model = (VideoOverlaysViewModel)ViewModel;

            // Only the header is one-way, so editing on this page never writes Title back.
            ControlBindings.AddOneWayBinding(Header, x => x.Text, model, x => x.Title);
            ControlBindings.AddBinding(_dateTime.CheckEdit, x => x.EditValue, model, x => x.IsDateTimeOverlayEnabled, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_title.CheckEdit, x => x.EditValue, model, x => x.IsTitleOverlayEnabled, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_text.TextEdit, x => x.EditValue, model, x => x.OverlayText);
        }
    }
}
