using System.IO;
using System.Xml;

namespace DraroDex.Plugins.OSS.SampleApp.Model
{
    /// <summary>
    /// Reads SampleData\Cameras.xml, whose items are named Camera, into the plug-in's
    /// LocalModeCamera list: the item element name Camera is reported as LocalModeCamera. The
    /// name is taken from the reader's name table, because XmlSerializer compares atomized names.
    /// </summary>
    public class CustomXmlReader : XmlTextReader
    {
        private const string FileItemName = "Camera";
        private const string TypeItemName = "LocalModeCamera";

        public CustomXmlReader(Stream input) : base(input)
        {
        }

        public override string LocalName
        {
            get
            {
                string name = base.LocalName;
                return name == FileItemName ? NameTable.Add(TypeItemName) : name;
            }
        }

        public override string Name
        {
            get
            {
                string name = base.Name;
                return name == FileItemName ? NameTable.Add(TypeItemName) : name;
            }
        }
    }
}
