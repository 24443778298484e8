/*
 * Holds a pair of string keys, both set by the constructor and still publicly settable.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class FeatureKey
    {
        public string Key1 { get; set; }

        public string Key2 { get; set; }

        public FeatureKey(string pKey1, string pKey2)
        {
            this.Key1 = pKey1;
            this.Key2 = pKey2;
        }
    }
}
