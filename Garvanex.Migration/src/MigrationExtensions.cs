namespace Garvanex.Migration
{
    using System.Text.RegularExpressions;
    using CentralServer;

    public static class MigrationExtensions
    {
        /// <summary>
        /// The name a kind of object is listed under: its name in words ("UserGroup" gives "User group").
        /// </summary>
        public static string GetTableName(this CSObjectTypes csObjectType)
        {
            var words = Regex.Replace(csObjectType.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
            return words.Substring(0, 1) + words.Substring(1).ToLowerInvariant();
        }
    }
}
