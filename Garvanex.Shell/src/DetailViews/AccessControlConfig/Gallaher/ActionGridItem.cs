using CentralServer;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Gallaher
{
    /// <summary>
    /// A row of the Gallagher actions table: one action the system offers.
    /// </summary>
    public class ActionGridItem : ValidatableGridItem
    {
        public ActionGridItem(TitleIdPair action) : base(null)
        {
            Id = action.Id;
            Title = action.Title;
        }

        public string Id { get; }

        public string Title { get; }

        /// <summary>
        /// The text the table's search looks in.
        /// </summary>
        public override string ToString()
        {
            return Title + " " + Id;
        }
    }
}
