/*
 * Holds one message handler being edited and rebuilds its navigation items and pages each time it
 * loads. The pages get this object as their parent and read and write its Item, so they all work
 * on the same handler. Pages are registered as sub-models keyed by their navigation value, and the
 * Title that the dialog caption uses comes from the first page.
 */
using Garvanex.Controls.NavBar;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Views;
using System;
using System.Linq;

namespace Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages.MessageHandlers
{
    public class MessageHandlerViewModel : MultiPageViewModel, ITitleProvider
    {
        public MessageHandlerViewModel(VMSManagedDevices.Serialization.Data.MessageHandler item, OnvifMessages.Messages.MessagesContextViewModel messagesContext)
        {
            Item = item;
            MessagesContext = messagesContext;

            // Every NavBarItem built in OnLoading is placed in Groups[0].
            Groups.Add(new NavBarGroup
            {
                ImageType = ImageType.Group,
                Text = "Item",
            });

            Loading += OnLoading;

            // The delegate returns true when Item is null or its Uid is null or empty, without
            // looking at the pages.
            RegisterGetIsChangedDelegate(() =>
            {
                return string.IsNullOrEmpty(Item?.Uid);
            });
        }

        public VMSManagedDevices.Serialization.Data.MessageHandler Item { get; }

        public OnvifMessages.Messages.MessagesContextViewModel MessagesContext { get; }

        [NotifyPropertyChanged(false)]
        public string Title => (Pages.FirstOrDefault() as ITitleProvider)?.Title;

        private void OnLoading(object sender, EventArgs e)
        {
            // Unregistering must run before Pages.Clear, since each key is read from the page
            // being removed.
            foreach (var page in Pages)
            {
                UnregisterSubModel(page.NavBarItem.Value.ToString());
            }

            Pages.Clear();
            Items.Clear();

            // Items[0] and Items[1] below rely on Items having just been cleared. Only SetVariable
            // gets the variable details page; a type not listed adds no pages.
            switch (Item.Type)
            {
                case VMSManagedDevices.Serialization.Data.MessageHandlerType.SetVariable:

                    // The details item is added first so that the details page becomes Pages[0],
                    // which Title reads; it is also the only item with IsNotificationVisible set.
                    Items.Add(new NavBarItem { Text = Resources.Caption_Details, ImageType = ImageType.Details, Group = Groups[0], Value = PageType.Details, IsNotificationVisible = true });
                    Pages.Add(new VariableDetailPageViewModel(this) { NavBarItem = Items[0] });

                    Items.Add(new NavBarItem { Text = "Mapping", ImageType = ImageType.Mapping, Group = Groups[0], Value = PageType.Mapping });
                    Pages.Add(new MappingPageViewModel(this) { NavBarItem = Items[1] });
                    break;
                // SetMatrix, SetInput and SetAlarm build identical pages: an
                // EventDetailPageViewModel for the details plus a MappingPageViewModel.
                case VMSManagedDevices.Serialization.Data.MessageHandlerType.SetMatrix:

                    Items.Add(new NavBarItem { Text = Resources.Caption_Details, ImageType = ImageType.Details, Group = Groups[0], Value = PageType.Details, IsNotificationVisible = true });
                    Pages.Add(new EventDetailPageViewModel(this) { NavBarItem = Items[0] });

                    Items.Add(new NavBarItem { Text = "Mapping", ImageType = ImageType.Mapping, Group = Groups[0], Value = PageType.Mapping });
                    Pages.Add(new MappingPageViewModel(this) { NavBarItem = Items[1] });
                    break;

                case VMSManagedDevices.Serialization.Data.MessageHandlerType.SetInput:

                    Items.Add(new NavBarItem { Text = Resources.Caption_Details, ImageType = ImageType.Details, Group = Groups[0], Value = PageType.Details, IsNotificationVisible = true });
                    Pages.Add(new EventDetailPageViewModel(this) { NavBarItem = Items[0] });

                    Items.Add(new NavBarItem { Text = "Mapping", ImageType = ImageType.Mapping, Group = Groups[0], Value = PageType.Mapping });
                    Pages.Add(new MappingPageViewModel(this) { NavBarItem = Items[1] });
                    break;
                case VMSManagedDevices.Serialization.Data.MessageHandlerType.SetAlarm:
                    Items.Add(new NavBarItem { Text = Resources.Caption_Details, ImageType = ImageType.Details, Group = Groups[0], Value = PageType.Details, IsNotificationVisible = true });
                    Pages.Add(new EventDetailPageViewModel(this) { NavBarItem = Items[0] });

                    Items.Add(new NavBarItem { Text = "Mapping", ImageType = ImageType.Mapping, Group = Groups[0], Value = PageType.Mapping });
                    Pages.Add(new MappingPageViewModel(this) { NavBarItem = Items[1] });
                    break;
            }

            foreach (var page in Pages)
            {
                // Each page is registered under the same key that the next load uses to unregister
                // it.
                RegisterSubModel(page.NavBarItem.Value.ToString(), page);
            }
        }
    }
}
