using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    ///     What a table or page shows: a title and a text.
    /// </summary>
    public class InformationViewModel : ViewModel
    {
        public InformationViewModel(string title, string content)
        {
            Title = title;
            Content = content;
        }

        public string Title { get; }

        public string Content { get; }
    }

    /// <summary>
    ///     What limits a table or page (for example the licence): a title and a text.
    /// </summary>
    public class LimitiationViewModel : ViewModel
    {
        public LimitiationViewModel(string title, string content)
        {
            Title = title;
            Content = content;
        }

        public string Title { get; }

        public string Content { get; }
    }

    /// <summary>
    ///     The banner above a table or page: its information and its limitation.
    /// </summary>
    public class TableViewBannerViewModel : ViewModel
    {
        public TableViewBannerViewModel(InformationViewModel information, LimitiationViewModel limitation)
        {
            Information = information;
            Limitation = limitation;
        }

        public InformationViewModel Information { get; }

        public LimitiationViewModel Limitation { get; }
    }

    /// <summary>
    ///     Shows a <see cref="TableViewBannerViewModel" />: the information's title and text, then the limitation's text.
    /// </summary>
    public class TableViewBannerView : GarvanexXtraView
    {
        private readonly GarvanexLabel _title = new GarvanexLabel { Dock = DockStyle.Top, AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical, Name = "_title" };
        private readonly GarvanexLabel _information = new GarvanexLabel { Dock = DockStyle.Top, AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical, AllowHtmlString = true, Name = "_information" };
        private readonly GarvanexLabel _limitation = new GarvanexLabel { Dock = DockStyle.Top, AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical, AllowHtmlString = true, Name = "_limitation" };

        public TableViewBannerView()
        {
            _title.Font = new Font(Font.FontFamily, Font.Size + 2, FontStyle.Bold);
            _limitation.ForeColor = UiGlobals.DisabledTextColor;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(8);
            Controls.Add(_limitation);
            Controls.Add(_information);
            Controls.Add(_title);
            ViewModelType = typeof(TableViewBannerViewModel);
            ViewModelBinding += (sender, e) =>
            {
                var viewModel = (TableViewBannerViewModel)ViewModel;
                _title.Text = viewModel.Information?.Title;
                _information.Text = viewModel.Information?.Content;
                _limitation.Text = viewModel.Limitation?.Content;
                _limitation.Visible = !string.IsNullOrEmpty(_limitation.Text);
            };
        }
    }
}
