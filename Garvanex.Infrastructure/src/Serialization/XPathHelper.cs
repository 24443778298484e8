using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Garvanex.Infrastructure.Serialization
{
    /// <summary>
    /// An XML document with a namespace resolver that knows every prefix the document declares,
    /// so XPath queries can use the document's own prefixes.
    /// </summary>
    public class XPathHelper
    {
        public XPathHelper(XDocument document)
        {
            XDocument = document;
            var manager = new XmlNamespaceManager(new NameTable());
            foreach (var attribute in document.Descendants().Attributes().Where(x => x.IsNamespaceDeclaration))
            {
                var prefix = attribute.Name.Namespace == XNamespace.None ? string.Empty : attribute.Name.LocalName;
                if (manager.LookupNamespace(prefix) == null || prefix.Length == 0)
                    manager.AddNamespace(prefix, attribute.Value);
            }

            XmlNamespaceResolver = manager;
        }

        public XDocument XDocument { get; }

        public XmlNamespaceManager XmlNamespaceResolver { get; }
    }
}
