namespace CentralServer
{
    /// <summary>
    /// Ids of the objects every central server has from the start (the seed of the stand-in
    /// carries the same ids): the central server itself, the system (root) folder, the
    /// administrators group, the admin user and the anonymous user.
    /// </summary>
    public static class BuiltInResources
    {
        public const int CenralServerId = 1;

        public const int SystemFolderId = SystemId.RootFolder;

        public const int AdminstratorsGroupId = 3;

        public const int AdminUserId = 4;

        public const int AnonymousUserId = 6;
    }
}
