/*
 * Represents one server found by network search as a grid row, together with the Server object it
 * would become. The constructor draws a new id from the session's id generator and copies the
 * found name, host, port and key into that Server. The version is kept only on the item. Title and
 * Port read from and write straight to the Server, so edits in the grid land in the object handed
 * on. One static validator is shared by every item. Its rules fire only while the row is selected.
 */
using CentralServer;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Validation;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.ServerAutoDiscovery.Grids
{
    /// <summary>
    /// A server the search found, as the server it becomes when it is selected: its title (the machine's name at
    /// first) must be given and must not be another server's.
    /// </summary>
    public class FoundServerGridItem : ValidatableGridItem
    {
        private static readonly Validator<FoundServerGridItem> FoundServerGridItemValidator;
        private bool _isSelected;

        /// <summary>
        /// Both rules check Title, but only when IsSelected is true. An unselected row passes even
        /// with a blank or repeated title.
        /// </summary>
        static FoundServerGridItem()
        {
            FoundServerGridItemValidator = new Validator<FoundServerGridItem>();
            FoundServerGridItemValidator.AddRule(
                x => x.Title,
                x => !x.IsSelected || !string.IsNullOrWhiteSpace(x.Title),
                x => Properties.Resources.FoundServerGridItem_TitleField_Error,
                ValidationSeverity.Error);
            // The duplicate rule asks the parent view model. Its result therefore depends on the
            // other rows, and it can change when another row's title or selection changes.
            FoundServerGridItemValidator.AddRule(
                x => x.Title,
                x => !x.IsSelected || !x.Parent.IsTitleTaken(x),
                x => Properties.Resources.FoundServerGridItem_TitleField_Duplicated_Error,
                ValidationSeverity.Error);
        }

        /// <summary>
        /// An id is taken from the generator for every found server as soon as its row is built,
        /// whether or not the row is ever selected.
        /// </summary>
        public FoundServerGridItem(NetworkServersSearchServer found, ServerAutoDiscoveryViewModel parent) : base(FoundServerGridItemValidator)
        {
            Parent = parent;
            Server = new Server
            {
                Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                Title = found.Name,
                Host = found.Host,
                Port = found.Port,
                Key = found.Key,
            };
            // The version stays on the item and is not copied into Server.
            Version = found.Version;
        }

        public ServerAutoDiscoveryViewModel Parent { get; }

        /// <summary>
        /// The server that is created for the found one.
        /// </summary>
        public Server Server { get; }

        public bool IsSelected
        {
            get => _isSelected;
            // The setter is marked as used so the code analyzer does not report it as unused;
            // nothing in this class calls it.
            [UsedImplicitly]
            set => SetField2(ref _isSelected, value);
        }

        public string Title
        {
            get => Server.Title;
            // The new value goes into Server.Title itself. The first title is the found machine's
            // name until the user edits it.
            set => SetProperty(() => Server.Title, x => Server.Title = x, value);
        }

        /// <summary>
        /// Host cannot be edited; it always shows the host the search found.
        /// </summary>
        public string Host => Server.Host;

        public int Port
        {
            get => Server.Port;
            set => SetProperty(() => Server.Port, x => Server.Port = x, value);
        }

        public string Version { get; }
    }
}
