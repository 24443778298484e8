using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.MatchingRequest
{
    /// <summary>
    /// Section of a matchinglist/list query. SearchType "list" lists the entries; Cond narrows them,
    /// and Result_From/Result_Count page them.
    /// </summary>
    public class SectionFaceGetRequest
    {
        [JsonProperty(PropertyName = "search_type")]
        public string SearchType { get; set; } = "list";

        [JsonProperty(PropertyName = "cond")]
        public List<SectionFaceItemGetRequest> Cond { get; set; }

        [JsonProperty(PropertyName = "result_from")]
        public string Result_From { get; set; }

        [JsonProperty(PropertyName = "result_count")]
        public string Result_Count { get; set; }
    }

    /// <summary>
    /// One condition of a list query: column_search compared by comp ("equal", "like") with value,
    /// joined to the other conditions by option_search ("and", "or").
    /// </summary>
    public class SectionFaceItemGetRequest
    {
        [JsonProperty(PropertyName = "column_search")]
        public string ColumnSearch { get; set; }

        [JsonProperty(PropertyName = "comp")]
        public string Comp { get; set; }

        [JsonProperty(PropertyName = "option_search")]
        public string OptionSearch { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
    }

    public class SectionPeopleGetRequest : SectionFaceGetRequest
    {
    }

    public class SectionVehicleGetRequest : SectionFaceGetRequest
    {
    }

    public class SectionLPRGetRequest : SectionFaceGetRequest
    {
    }

    public class SectionOCRGetRequest : SectionFaceGetRequest
    {
    }

    public class SectionContainerGetRequest : SectionFaceGetRequest
    {
    }
}
