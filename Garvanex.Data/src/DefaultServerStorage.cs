/*
 * Server storage entry with two extra flags. It counts as a system object when its Id is at or
 * below the last system id. Clone copies only Id, IsDefault, ServerId, ShowIcon and Title.
 */
using CentralServer;

namespace Garvanex.Data
{
    public class DefaultServerStorage : ServerStorage, ICsObjectSurrogate
    {
        public bool IsDefault { get; set; }
        public bool ShowIcon { get; set; }

        public override bool IsSystemObject => Id <= SystemId.LastSystemObjectId;

        public override object Clone()
        {
            return new DefaultServerStorage
            {
                Id = Id,
                IsDefault = IsDefault,
                ServerId = ServerId,
                ShowIcon = ShowIcon,
                Title = Title
            };
        }

    }
}
