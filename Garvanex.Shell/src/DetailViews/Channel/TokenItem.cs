using System;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// One choice of a token list (for example an object class a detector can find): the value kept
    /// and the text shown. Two items with the same id are equal, so a choice read from a stored
    /// configuration matches the same choice offered by the detector.
    /// </summary>
    public class TokenItem : IEquatable<TokenItem>
    {
        public TokenItem(object id, string title, string description = null)
        {
            Id = id;
            Title = title;
            Description = description;
        }

        public object Id { get; }

        public string Title { get; }

        public string Description { get; }

        public bool Equals(TokenItem other)
        {
            return other != null && Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TokenItem);
        }

        public override int GetHashCode()
        {
            return Id?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return Title ?? Id?.ToString();
        }
    }
}
