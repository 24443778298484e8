/*
 * Converts between the VMSManagedDatabases.Serialization database type enum and the DatabaseType
 * enum seen from this namespace, in both directions, through two ToDatabaseType extension
 * overloads chosen by the type of the receiver.
 */
using System;
using VMSManagedDatabases.Serialization;
using VisitorDbType = VMSManagedDatabases.Serialization.DatabaseType;

namespace Garvanex.Shell.Views.DetailViews.Server
{
    public static class AuditSerializationHelpers
    {
        /// <summary>
        /// Values without a matching case fall back to DatabaseType.None instead of failing.
        /// </summary>
        public static DatabaseType ToDatabaseType(this VisitorDbType databaseType)
        {
            switch (databaseType)
            {
                case VisitorDbType.PostgreSql:
                    return DatabaseType.PostgreSql;

                case VisitorDbType.MySql:
                    return DatabaseType.MySql;

                case VisitorDbType.SqlServer:
                    return DatabaseType.SqlServer;

                case VisitorDbType.Sqlite:
                    return DatabaseType.Sqlite;
            }
            return DatabaseType.None;
        }

        /// <summary>
        /// This direction has no None target, so DatabaseType.None or any other unmatched value
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static VisitorDbType ToDatabaseType(this DatabaseType databaseType)
        {
            switch (databaseType)
            {
                case DatabaseType.PostgreSql:
                    return VisitorDbType.PostgreSql;

                case DatabaseType.MySql:
                    return VisitorDbType.MySql;

                case DatabaseType.SqlServer:
                    return VisitorDbType.SqlServer;

                case DatabaseType.Sqlite:
                    return VisitorDbType.Sqlite;
            }

            throw new ArgumentOutOfRangeException("databaseType", databaseType, null);
        }


    }
}
