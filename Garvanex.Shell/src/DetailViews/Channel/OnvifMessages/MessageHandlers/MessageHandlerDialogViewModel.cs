/*
 * Keeps the dialog caption in step with the edited handler. On every Updating event it formats the
 * handler type's display name and the title into either a changed or an unchanged caption.
 */
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;
using Garvanex.Views;
using System;
using System.Drawing;

namespace Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages.MessageHandlers
{
    public class MessageHandlerDialogViewModel : MultiPageDialogViewModel
    {
        public MessageHandlerDialogViewModel()
        {
            Updating += OnUpdating;
        }

        public override Bitmap IconBitmap => Images.icon_16_table_settings;

        private void OnUpdating(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if MultiPageViewModel is not a
            // MessageHandlerViewModel, and viewModel.Title can be null when no page was built.
            var viewModel = (MessageHandlerViewModel)MultiPageViewModel;
            var caption = IsChanged ? Resources.GarvanexObjectViewModel_Caption_Changed_Format : Resources.GarvanexObjectViewModel_Caption_NotChanged_Format;
            Caption = string.Format(caption, viewModel.Item.Type.FormatWith(Globals.Formatters.EnumDisplayNameFormatter, null), viewModel.Title);
        }
    }
}
