using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
    /// <summary>
    /// A recording directory as the storage dialog edits it: a working copy of the directory, the
    /// directory as the server holds it (null for a new one) and the kind of drive it is on.
    /// </summary>
    public class StorageDirectoryData : IEquatable<StorageDirectoryData>
    {
        private const int SaltSize = 16;
        private const int HashIterations = 10000;

        private StorageDirectoryData(StorageDriveType storageDriveType, StorageDirectory directory, StorageDirectory originalDirectory)
        {
            StorageDriveType = storageDriveType;
            Directory = directory;
            OriginalDirectory = originalDirectory;
        }

        /// <summary>
        /// A directory the server already has; a UNC path is a shared drive.
        /// </summary>
        public StorageDirectoryData(StorageDirectory directory)
            : this(directory.Path != null && directory.Path.StartsWith(@"\\") ? StorageDriveType.Shared : StorageDriveType.Local,
                (StorageDirectory)directory.Clone(), directory)
        {
        }

        public static StorageDirectoryData CreateNew(StorageDriveType storageDriveType, StorageDirectory directory)
        {
            return new StorageDirectoryData(storageDriveType, directory, null);
        }

        public StorageDriveType StorageDriveType { get; }

        /// <summary>
        /// The working copy, written back on save.
        /// </summary>
        public StorageDirectory Directory { get; }

        /// <summary>
        /// The directory as loaded from the server; null for a new one.
        /// </summary>
        public StorageDirectory OriginalDirectory { get; }

        public EncryptionCipher EncryptionCipher => Directory.EncryptionCipher;

        /// <summary>
        /// The quota in GB; the directory keeps it in MB.
        /// </summary>
        public double QuotaGB
        {
            get => Math.Round(Directory.QuotaSpace / 1024.0, 2, MidpointRounding.AwayFromZero);
            set => Directory.QuotaSpace = (long)Math.Round(value * 1024, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A copy with its own working copy of the directory.
        /// </summary>
        public StorageDirectoryData Clone()
        {
            return new StorageDirectoryData(StorageDriveType, (StorageDirectory)Directory.Clone(), OriginalDirectory);
        }

        public IEnumerable<DirectoryKey> GetDirectoryKeys()
        {
            return Directory.Keys ?? Enumerable.Empty<DirectoryKey>();
        }

        /// <summary>
        /// Encrypts the recordings from now on with a key made from the password; earlier keys stay
        /// for the recordings they encrypted.
        /// </summary>
        public void EnableEncryption(EncryptionCipher cipher, string password, string hint)
        {
            var salt = new byte[SaltSize];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            byte[] hash;
            using (var derive = new Rfc2898DeriveBytes(password ?? string.Empty, salt, HashIterations))
                hash = derive.GetBytes(32);

            Directory.EncryptionCipher = cipher;
            Directory.Keys = GetDirectoryKeys().ToList();
            Directory.Keys.Add(new DirectoryKey
            {
                Cipher = cipher,
                Salt = Convert.ToBase64String(salt),
                PasswordHash = Convert.ToBase64String(hash),
                Hint = hint
            });
        }

        /// <summary>
        /// Records unencrypted from now on; the keys stay for the recordings already encrypted.
        /// </summary>
        public void DisableEncryption()
        {
            Directory.EncryptionCipher = EncryptionCipher.Null;
        }

        /// <summary>
        /// Takes on what the recording server found in a new directory: an encrypted archive keeps
        /// the directory encrypted.
        /// </summary>
        public void ImportDirectory(DirectoryInfoResult info)
        {
            if (info.IsPasswordReqired && Directory.EncryptionCipher == EncryptionCipher.Null)
                Directory.EncryptionCipher = GetDirectoryKeys().LastOrDefault()?.Cipher ?? EncryptionCipher.Aes256;
        }

        /// <summary>
        /// Equal when the working copies hold the same settings.
        /// </summary>
        public bool Equals(StorageDirectoryData other)
        {
            if (other == null)
                return false;
            var a = Directory;
            var b = other.Directory;
            return a.Id == b.Id && a.Path == b.Path && a.QuotaSpace == b.QuotaSpace && a.StorageId == b.StorageId
                   && a.PriorityIndex == b.PriorityIndex && a.UserName == b.UserName && a.Password == b.Password
                   && a.WritingMode == b.WritingMode && a.EncryptionCipher == b.EncryptionCipher
                   && GetDirectoryKeys().Select(x => x.PasswordHash).SequenceEqual(other.GetDirectoryKeys().Select(x => x.PasswordHash));
        }

        public override bool Equals(object obj) => Equals(obj as StorageDirectoryData);

        public override int GetHashCode() => Directory.Id;
    }
}
