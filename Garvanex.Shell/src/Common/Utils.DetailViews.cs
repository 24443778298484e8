using System;
using Garvanex.Data.Localization;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.DetailViews;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Lets the user pick one of the built-in icons; true when a different icon was taken,
        /// which is then in <paramref name="iconId"/>.
        /// </summary>
        public static bool SelectBuiltInIcon(ref string iconId)
        {
            using (var view = new BuiltInIconSelectorView(iconId))
            {
                var result = DialogUtils.ShowDialogView(view);
                var selected = view.SelectedIconId;
                if (result == null || !result.IsSuccess || selected == null || selected == iconId)
                {
                    return false;
                }

                iconId = selected;
                return true;
            }
        }

        /// <summary>
        /// The shown name of an enum value (an action or event kind, for example).
        /// </summary>
        public static string GetDisplayName(Enum value)
        {
            return value.GetDisplayName();
        }
    }
}
