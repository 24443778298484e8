/*
 * Groups four lists of attribute setting items (people, face, vehicle and LPR). Each list starts
 * empty, so callers can add to it without checking for null.
 */
using DraroDex.Plugins.OSS.Domain.Models;
using System.Collections.Generic;


namespace DraroDex.Plugins.OSS.Models
{
    public class AttributeSetting
    {
        public List<AttributeSettingItem> PeopleAttributeSettings { get; set; } = new List<AttributeSettingItem>();
        public List<AttributeSettingItem> FaceAttributeSettings { get; set; } = new List<AttributeSettingItem>();
        public List<AttributeSettingItem> VehicleAttributeSettings { get; set; } = new List<AttributeSettingItem>();
        public List<AttributeSettingItem> LPRAttributeSettings { get; set; } = new List<AttributeSettingItem> ();
    }
}
