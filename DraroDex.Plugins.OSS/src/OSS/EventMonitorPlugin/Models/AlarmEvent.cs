using System;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Models
{
    /// <summary>
    /// Alarm Event class
    /// </summary>
    public class AlarmEvent
    {
        /// <summary>
        /// Each new instance gets a fresh GUID in its default text form, 36 characters with
        /// hyphens, such as 8-4-4-4-12 hex groups. A deserialiser or caller that sets Id replaces
        /// it, so two events share an Id only when it is copied.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString();

        /// <summary>
        /// Gets or sets the alert activated time.
        /// </summary>
        /// <value>The alert time.</value>
        public DateTime EventTime { get; set; }

        /// <summary>
        /// Gets or sets the alert triggered camera identifier.
        /// </summary>
        /// <value>The alert camera identifier.</value>
        public string CameraID { get; set; }

        /// <summary>
        /// Gets or sets the alert name.
        /// </summary>
        /// <value>The alert name.</value>
        public string AlertName { get; set; }

        /// <summary>
        /// Gets or sets the name of the image1.
        /// </summary>
        /// <value>The name of the image1.</value>
        public string Image1Name { get; set; }

        /// <summary>
        /// Gets or sets the image1 data.
        /// </summary>
        /// <value>The image1 data.</value>
        public string Image1Data { get; set; }

        /// <summary>
        /// Gets or sets the name of the image2.
        /// </summary>
        /// <value>The name of the image2.</value>
        public string Image2Name { get; set; }

        /// <summary>
        /// Gets or sets the image2 data.
        /// </summary>
        /// <value>The image2 data.</value>
        public string Image2Data { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the area.
        /// </summary>
        /// <value>The area.</value>
        public string Area { get; set; }

        /// <summary>
        /// Gets or sets the other1.
        /// </summary>
        /// <value>The other1.</value>
        public string Other1 { get; set; }

        /// <summary>
        /// Gets or sets the other2.
        /// </summary>
        /// <value>The other2.</value>
        public string Other2 { get; set; }
    }
}
