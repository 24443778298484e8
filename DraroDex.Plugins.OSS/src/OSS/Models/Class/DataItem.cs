/*
 * A selectable entry whose DisplayText and Models serialize through Json.NET as "brand" and
 * "model", while ValueText and ServerName keep their own names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class DataItem
    {
        [JsonProperty(PropertyName = "brand")]
        public string DisplayText
        { get; set; }
        [JsonProperty(PropertyName ="model")]
        public List<string> Models { get; set; }
        public string ValueText { get; set; }
        public string ServerName { get; set; }
    }
}
