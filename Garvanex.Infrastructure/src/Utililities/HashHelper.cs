namespace Garvanex.Infrastructure.Utililities
{
    public static class HashHelper
    {
        /// <summary>
        /// Combines the hash codes of the values (null counts as 0) in order, so equal value lists
        /// give equal hashes and the order matters.
        /// </summary>
        public static int GetHashCode(params object[] values)
        {
            unchecked
            {
                var hash = 17;
                if (values != null)
                {
                    foreach (var value in values)
                        hash = hash * 31 + (value?.GetHashCode() ?? 0);
                }

                return hash;
            }
        }
    }
}
