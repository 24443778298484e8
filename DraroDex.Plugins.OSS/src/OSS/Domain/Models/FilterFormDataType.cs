using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    /// <summary>
    /// Attribute-setting Type values per filter form (face attributes are stored with the Body
    /// type).
    /// </summary>
    public static class FilterFormDataType
    {
        public const int Face = (int)Constants.AttributeType.Body;
        public const int Person = (int)Constants.AttributeType.People;
        public const int Vehicle = (int)Constants.AttributeType.Vehicle;
        public const int LPR = (int)Constants.AttributeType.LPR;
    }
}
