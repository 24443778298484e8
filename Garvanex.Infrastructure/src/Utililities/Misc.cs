/*
 * Builds random text from a given alphabet with the cryptographic random number generator.
 */
using System;
using System.Security.Cryptography;

namespace Garvanex.Infrastructure.Utililities
{
    public static class Misc
    {
        /// <summary>
        /// A random text of <paramref name="length"/> characters drawn from <paramref name="chars"/>.
        /// </summary>
        public static string RandomString(int length, char[] chars)
        {
            // An empty alphabet is refused here, since the modulo below would divide by zero.
            if (chars == null || chars.Length == 0)
                throw new ArgumentException("No characters to draw from.", nameof(chars));

            // Four random bytes per character, read as one unsigned 32-bit number; a length of 0
            // gives an empty string.
            var bytes = new byte[length * 4];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);

            var result = new char[length];
            for (var i = 0; i < length; i++)
                result[i] = chars[BitConverter.ToUInt32(bytes, i * 4) % (uint)chars.Length];

            return new string(result);
        }
    }
}
