/*
 * A video taken from a topic feed. It reads the shared video fields through BaseVideoData, adds
 * "title_ID", and keeps the parent topic name it was given at construction.
 */
using Newtonsoft.Json.Linq;

namespace SeldaRel.Models
{
    public class TopicVideoData : BaseVideoData
    {
        public string TitleId { get; private set; }
        public string ParentTopicName { get; private set; }

        #region Overrides

        public TopicVideoData(string parentTopicName) { this.ParentTopicName = parentTopicName; }

        public override void ReadFromJsonToken(JToken token)
        {
            // base implementation first
            base.ReadFromJsonToken(token);

            TitleId = TokenValueAsString(token, "title_ID");
        }

        #endregion
    }
}
