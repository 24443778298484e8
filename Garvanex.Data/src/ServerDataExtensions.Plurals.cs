using Garvanex.Data.Properties;

namespace Garvanex.Data
{
    public partial class CsObjectInfo
    {
        /// <summary>
        /// Caption of a list of objects of this kind (resource "Plurals_" and the kind's name), the
        /// kind's name where the client has none.
        /// </summary>
        public string TableName => Resources.ResourceManager.GetString("Plurals_" + Name, Resources.Culture) ?? Name;
    }
}
