namespace Garvanex.Infrastructure.Validation
{
    /// <summary>
    /// How serious a validation message is. Members are ordered: a result is invalid as soon as
    /// it holds a message of <see cref="Error"/> or above.
    /// </summary>
    public enum ValidationSeverity
    {
        None = 0,
        Info = 1,
        /// <summary>Shown, but does not block.</summary>
        Warning = 2,
        /// <summary>A warning that the user has to confirm before going on.</summary>
        BlockingWarning = 3,
        /// <summary>A precondition of another field is missing; shown like a warning.</summary>
        Prerequisite = 4,
        /// <summary>A problem that clears itself when the user goes on; shown like a warning.</summary>
        Resume = 6,
        Error = 10,
        /// <summary>An error whose failure also ends the rule list of the property.</summary>
        Bail = 11,
        Critical = 12
    }
}
