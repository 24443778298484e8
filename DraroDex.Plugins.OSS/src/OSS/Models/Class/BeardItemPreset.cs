/*
 * FeaturePreset subclass with no members; it inherits everything, including disposal.
 */
namespace DraroDex.Plugins.OSS.Models.Class
{
    public class BeardItemPreset : FeaturePreset
    {       
        public BeardItemPreset()
        {           
        }    
        
    }
}
