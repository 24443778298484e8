/*
 * Gives each test a fresh temporary folder as its current directory, where it writes vocab.txt
 * before calling MakeData. The result is decoded as Base64 MessagePack holding a list of strings.
 * xUnit builds a new instance per test, so the constructor and Dispose run around every test,
 * restoring the old directory and deleting the folder recursively.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MessagePack;
using Xunit;

namespace DraroDex.Tests
{
    // MakeData reads vocab.txt from the current directory, so these tests share it one at a time.
    [Collection("CurrentDirectory")]
    public class PackedDataProviderTests : IDisposable
    {
        private readonly string _oldDir = Environment.CurrentDirectory;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public PackedDataProviderTests()
        {
            Directory.CreateDirectory(_dir);
            Environment.CurrentDirectory = _dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldDir;
            Directory.Delete(_dir, true);
        }

        private static List<string> Decode(string data) =>
            MessagePackSerializer.Deserialize<List<string>>(Convert.FromBase64String(data));

        [Fact]
        public void MakeData_PacksEveryLineOfTheVocabulary()
        {
            // The empty line and the line containing a space both come back as their own entries,
            // unchanged.
            File.WriteAllLines("vocab.txt", new[] { "alpha", "beta", "", "gamma delta" });
            Assert.Equal(new[] { "alpha", "beta", "", "gamma delta" }, Decode(PackedDataProvider.MakeData()));
        }

        [Fact]
        public void MakeData_EmptyFileGivesEmptyList()
        {
            File.WriteAllText("vocab.txt", "");
            Assert.Empty(Decode(PackedDataProvider.MakeData()));
        }

        [Fact]
        public void MakeData_MissingFileThrows()
        {
            // Nothing is written here, so vocab.txt is absent from the fresh folder.
            Assert.Throws<FileNotFoundException>(() => PackedDataProvider.MakeData());
        }
    }
}
