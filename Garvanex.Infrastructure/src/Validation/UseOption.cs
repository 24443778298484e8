namespace Garvanex.Infrastructure.Validation
{
    /// <summary>
    /// How a detail page uses the resource it is attached to (the target of an action, the source
    /// of an event): Ignore leaves it unchecked, Required makes a page without one invalid. The
    /// pages name the same two uses under several names, which stand for the same values.
    /// </summary>
    public enum UseOption
    {
        Ignore = 0,
        Optional = Ignore,
        TimePeriodRestriction = Ignore,

        Required = 1,
        Enforced = Required,
        Mandatory = Required,
        Tracked = Required,
        Device = Required,
        Hide = Required,
        Hidden = Required,
        COMMAND_ENABLE_DISABLE = Required,
    }
}
