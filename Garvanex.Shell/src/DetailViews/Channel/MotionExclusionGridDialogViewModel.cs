using System.Drawing;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Диалоговое окно выбора исключенных зон детектора.
    /// </summary>
    public class MotionExclusionGridDialogViewModel : WrappedDialogViewModel<MotionExclusionGridViewModel>
    {
        /// <summary>
        /// Создает объект <see cref="MotionExclusionGridDialogViewModel"/>.
        /// </summary>
        /// <param name="viewModel">View-модель выбора исключенных зон.</param>
        public MotionExclusionGridDialogViewModel(MotionExclusionGridViewModel viewModel)
            : base(viewModel)
        {
            // The caption is set once when the dialog is built; the wrapped view model supplies
            // the content.
            Caption = Properties.Resources.MotionExclusionGridDialogViewModel_Caption;
        }

        /// <summary>
        /// Возвращает иконку.
        /// </summary>
        public override Bitmap IconBitmap
        {
            // Always returns the same motion-detector icon, regardless of the wrapped model's
            // state.
            get { return Images.icon_16_motion_detector; }
        }
    }
}
