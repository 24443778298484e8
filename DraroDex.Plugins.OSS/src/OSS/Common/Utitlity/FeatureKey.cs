/*
 * Holds two string keys, both set by the constructor and still changeable afterwards.
 */
namespace DraroDex.Plugins.OSS.Common.Utitlity
{
    public class FeatureKey
    {
        public string Key1 { get; set; }

        public string Key2 { get; set; }

        public FeatureKey(string pKey1, string pKey2)
        {
            Key1 = pKey1;
            Key2 = pKey2;
        }
    }
}
