/*
 * Provides the pause dialog of an event-action rule. A view model holds the pause mode and two
 * durations, and a WinForms view edits them as spin boxes in seconds. The view copies the view
 * model's values into its controls when bound, then pushes every control change back into the view
 * model; only the spin box for the chosen mode is enabled. OK runs the view model's command, which
 * is enabled only while IsValid holds, and closes with true; Cancel closes with false.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.Wizards.EventActionRules
{
    /// <summary>
    /// How a rule holds back its actions: not at all, for <c>Delay</c> after each run, or to at most one run per
    /// <c>ExecutionInterval</c>.
    /// </summary>
    public enum EventActionRulePauseMode
    {
        None,
        Delay,
        Interval
    }

    /// <summary>
    /// Edits a rule's pause: the mode with its delay and execution interval. OK is refused while the time the mode
    /// uses is zero.
    /// </summary>
    [View(typeof(PauseTimerView))]
    public class PauseTimerViewModel : DialogViewModel
    {
        private TimeSpan _delay;
        private EventActionRulePauseMode _pauseMode;
        private TimeSpan _executionInterval;

        /// <summary>
        /// A new instance starts with mode None and both times zero, which counts as valid, so OK
        /// is enabled at once.
        /// </summary>
        public PauseTimerViewModel()
        {
            Caption = "Pause";
            OkCommand = new HardCommand(() => Close(true), () => IsValid);
            CancelCommand = new HardCommand(() => Close(false));
        }

        public TimeSpan Delay
        {
            get => _delay;
            set => SetField2(ref _delay, value);
        }

        public EventActionRulePauseMode PauseMode
        {
            get => _pauseMode;
            set => SetField2(ref _pauseMode, value);
        }

        public TimeSpan ExecutionInterval
        {
            get => _executionInterval;
            set => SetField2(ref _executionInterval, value);
        }

        /// <summary>
        /// Each clause only applies when its own mode is chosen. None is always valid, and Delay
        /// with a zero delay fails even if the interval is set. Interval with a 30-second interval
        /// and a zero delay passes.
        /// </summary>
        public bool IsValid =>
            (PauseMode != EventActionRulePauseMode.Delay || Delay > TimeSpan.Zero) &&
            (PauseMode != EventActionRulePauseMode.Interval || ExecutionInterval > TimeSpan.Zero);

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }
    }

    /// <summary>
    /// Shows a <see cref="PauseTimerViewModel"/>: the mode and the two times in seconds; only the time the mode uses
    /// is editable.
    /// </summary>
    public class PauseTimerView : GarvanexXtraView, IDialogView
    {
        /// <summary>
        /// Upper bound of both spin boxes: 7 days, which is 604800 seconds.
        /// </summary>
        private const int MaxSeconds = 7 * 24 * 3600;
        private readonly ComboBox _mode = new ComboBox { Name = "_mode", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly NumericUpDown _delay = new NumericUpDown { Name = "_delay", Maximum = MaxSeconds };
        private readonly NumericUpDown _interval = new NumericUpDown { Name = "_interval", Maximum = MaxSeconds };
        private readonly TableLayoutPanel _fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(12), Name = "_fields" };
        private readonly DialogViewFooterControl _footer = new DialogViewFooterControl { Dock = DockStyle.Bottom, Name = "_footer" };

        public PauseTimerView()
        {
            ViewModelType = typeof(PauseTimerViewModel);
            // The combo's items are the enum values themselves, so SelectedItem casts straight
            // back to EventActionRulePauseMode.
            _mode.Items.AddRange(Enum.GetValues(typeof(EventActionRulePauseMode)).Cast<object>().ToArray());
            // Captions take their natural width and the editors fill the rest of each row.
            _fields.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow("Pause mode", _mode);
            AddRow("Delay, s", _delay);
            AddRow("Execution interval, s", _interval);
            // OK closes through the view model once the times are valid, not by its dialog result.
            _footer.OkButton.DialogResult = DialogResult.None;
            // The footer is added last, so it is docked first and the Fill table takes the height
            // that remains above it.
            Controls.Add(_fields);
            Controls.Add(_footer);
            Size = new Size(380, 180);
            // Gives the view a working view model of its own; callers may replace it through
            // ViewModel.
            ViewModel = new PauseTimerViewModel();
        }

        public new PauseTimerViewModel ViewModel
        {
            // Hides the base property with a typed one; the cast throws if the base holds a
            // different view model type.
            get => (PauseTimerViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        public IButtonControl AcceptButton => _footer.OkButton;

        public IButtonControl CancelButton => _footer.CancelButton;

        public IDialogViewModel DialogViewModel => ViewModel;

        private void AddRow(string caption, Control editor)
        {
            editor.Dock = DockStyle.Fill;
            // The row count is raised first so that the new row's index is RowCount - 1: the first
            // call makes RowCount 1 and fills row 0.
            _fields.RowCount++;
            _fields.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _fields.Controls.Add(new GarvanexLabel { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, _fields.RowCount - 1);
            _fields.Controls.Add(editor, 1, _fields.RowCount - 1);
        }

        protected override void BindViewModel()
        {
            base.BindViewModel();

            var viewModel = ViewModel;
            _mode.SelectedItem = viewModel.PauseMode;
            // Times longer than MaxSeconds are shown as MaxSeconds, so a 10-day delay shows
            // 604800. The view model keeps its own longer value until the box is edited.
            _delay.Value = Math.Min(MaxSeconds, (decimal)viewModel.Delay.TotalSeconds);
            _interval.Value = Math.Min(MaxSeconds, (decimal)viewModel.ExecutionInterval.TotalSeconds);
            UpdateEnabled();
            // Handlers are attached only after the controls hold the view model's values, so
            // loading them does not write back into the view model.
            _mode.SelectedIndexChanged += OnModeChanged;
            _delay.ValueChanged += OnDelayChanged;
            _interval.ValueChanged += OnIntervalChanged;
            ControlBindings.AddCommandBinding(_footer.OkButton, viewModel.OkCommand);
            ControlBindings.AddCommandBinding(_footer.CancelButton, viewModel.CancelCommand);
        }

        protected override void UnbindViewModel()
        {
            // Detached so that binding again does not attach a second handler to each event.
            _mode.SelectedIndexChanged -= OnModeChanged;
            _delay.ValueChanged -= OnDelayChanged;
            _interval.ValueChanged -= OnIntervalChanged;
            base.UnbindViewModel();
        }

        private void OnModeChanged(object sender, EventArgs e)
        {
            // The mode is written before the enabled state is recomputed, because UpdateEnabled
            // reads it from the view model.
            ViewModel.PauseMode = (EventActionRulePauseMode)_mode.SelectedItem;
            UpdateEnabled();
        }

        private void OnDelayChanged(object sender, EventArgs e)
        {
            // The spin box value in seconds becomes the TimeSpan, so 90 becomes 1 minute 30
            // seconds.
            ViewModel.Delay = TimeSpan.FromSeconds((double)_delay.Value);
        }

        private void OnIntervalChanged(object sender, EventArgs e)
        {
            ViewModel.ExecutionInterval = TimeSpan.FromSeconds((double)_interval.Value);
        }

        private void UpdateEnabled()
        {
            // With mode None, both boxes are disabled.
            _delay.Enabled = ViewModel.PauseMode == EventActionRulePauseMode.Delay;
            _interval.Enabled = ViewModel.PauseMode == EventActionRulePauseMode.Interval;
        }
    }
}
