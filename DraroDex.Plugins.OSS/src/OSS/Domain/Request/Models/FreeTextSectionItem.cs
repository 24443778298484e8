using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.Models
{
    /// <summary>
    /// A free-text (vlm) search condition: the prompt to match, one to exclude, its language and
    /// the similarity threshold.
    /// </summary>
    public class FreeTextSectionItem
    {
        [JsonProperty(PropertyName = "match_prompt")]
        public string MatchPrompt { get; set; }

        [JsonProperty(PropertyName = "without_prompt")]
        public string WithoutPrompt { get; set; }

        [JsonProperty(PropertyName = "language")]
        public string Language { get; set; }

        [JsonProperty(PropertyName = "similarity")]
        public string Similarity { get; set; }
    }
}
