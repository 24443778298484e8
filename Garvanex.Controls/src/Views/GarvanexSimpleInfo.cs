/*
 * Pairs a read-only view model, which holds the parts of an explanation, with the view that lays
 * them out. The question runs across the top, the icon sits on the left, and the heading, text and
 * footnote stack to the icon's right. The view builds its labels once in the constructor.
 * BindViewModel copies the model's values into them each time a model is bound, hiding the
 * optional lines when they are empty.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Views
{
    /// <summary>
    /// An explanation shown inside a message box: a question line, icon, heading, text and a footnote.
    /// </summary>
    [View(typeof(GarvanexSimpleInfoView))]
    public class GarvanexSimpleInfoViewModel : ViewModel
    {
        public GarvanexSimpleInfoViewModel(string question, ImageType imageType, string heading, string text, string footnote)
        {
            Question = question;
            ImageType = imageType;
            Heading = heading;
            Text = text;
            Footnote = footnote;
        }

        public string Question { get; }

        public ImageType ImageType { get; }

        public string Heading { get; }

        public string Text { get; }

        public string Footnote { get; }
    }

    /// <summary>
    /// Shows a <see cref="GarvanexSimpleInfoViewModel"/>.
    /// </summary>
    public class GarvanexSimpleInfoView : GarvanexXtraView
    {
        private readonly PictureBox _icon = new PictureBox { Dock = DockStyle.Left, Width = 40, SizeMode = PictureBoxSizeMode.CenterImage };
        private readonly GarvanexLabel _question = new GarvanexLabel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(0, 0, 0, 6) };
        private readonly GarvanexLabel _heading = new GarvanexLabel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(0, 4, 0, 4) };
        private readonly GarvanexLabel _text = new GarvanexLabel { Dock = DockStyle.Top, AutoSize = true };
        /// <summary>
        /// The footnote uses the disabled text colour to set it apart from the body text.
        /// </summary>
        private readonly GarvanexLabel _footnote = new GarvanexLabel { Dock = DockStyle.Top, AutoSize = true, ForeColor = UiGlobals.DisabledTextColor };

        public GarvanexSimpleInfoView()
        {
            ViewModelType = typeof(GarvanexSimpleInfoViewModel);
            // Derived from the control's font at construction, so later Font changes do not reach
            // the heading.
            _heading.Font = new Font(Font, FontStyle.Bold);
            // Docking lays out from the last added child to the first. The question takes the top
            // edge across the full width, and the icon takes the left of what remains. Heading,
            // text and footnote then stack top-down beside the icon, so changing the add order
            // moves them.
            Controls.Add(_footnote);
            Controls.Add(_text);
            Controls.Add(_heading);
            Controls.Add(_icon);
            Controls.Add(_question);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        protected override void BindViewModel()
        {
            base.BindViewModel();

            // A model of any other type makes this cast throw.
            var viewModel = (GarvanexSimpleInfoViewModel)ViewModel;
            _icon.Image = UiGlobals.ImageStore32.GetImage(viewModel.ImageType);
            _question.Text = viewModel.Question;
            // Question and footnote are hidden when null or empty, so their docked space and
            // padding collapse; heading and text stay visible even when empty.
            _question.Visible = !string.IsNullOrEmpty(viewModel.Question);
            _heading.Text = viewModel.Heading;
            _text.Text = viewModel.Text;
            _footnote.Text = viewModel.Footnote;
            _footnote.Visible = !string.IsNullOrEmpty(viewModel.Footnote);
        }
    }
}
