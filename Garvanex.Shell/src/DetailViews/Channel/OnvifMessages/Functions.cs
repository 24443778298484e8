/*
 * Helpers that work on an XML file on disk. Convert loads the file into an XmlDocument and writes
 * it to the second path as indented JSON produced by Json.NET. Test loads the same file into both
 * an XmlDocument and an XDocument, and runs an XPath select for tt:Track elements.
 */
using System.Linq.Expressions;
using Garvanex.Data.Localization;
using System.Xml;
using System.Xml.XPath;
using CentralServer.OnvifMessages;
using Garvanex.Data;
using Garvanex.Infrastructure;
using Garvanex.Shell.Views.DetailViews.Common;
using Newtonsoft.Json;
using Garvanex.Shell.Properties;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Xsl;
using Garvanex.Infrastructure.Utililities;
using Newtonsoft.Json.Converters;
using System.Linq;
using System;

namespace Garvanex.Shell.Views.DetailViews.Channel.OnvifMessages
{
    public static class Functions
    {
        public static void Convert(string xml, string json)
        {
            var xmlDoc = new XmlDocument();
            // With no resolver, external resources such as DTDs are not fetched while the file
            // loads.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xml);

            string serializedXml = JsonConvert.SerializeXmlNode(xmlDoc, Newtonsoft.Json.Formatting.Indented);

            File.WriteAllText(json, serializedXml);

        }
        public static void Test(string xml)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xml);


            string serializedXml = JsonConvert.SerializeXmlNode(xmlDoc, Newtonsoft.Json.Formatting.Indented);



            var document = System.Xml.Linq.XDocument.Load(xml);
            var navigator = document.CreateNavigator();
            var nameTable = new NameTable();

            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(xmlDoc.NameTable);
            string defaultNamespace = xmlnsManager.LookupPrefix("");

            // Binds the wsnt and tt prefixes to their namespace URIs, so the XPath prefixes below
            // resolve.
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(nameTable);
            nsMgr.AddNamespace("wsnt", "http://docs.oasis-open.org/wsn/b-2");
            nsMgr.AddNamespace("tt", "http://www.onvif.org/ver10/schema");



            // Matches Track elements at any depth in the ONVIF schema namespace.
            var reader = navigator.Select("//tt:Track", nsMgr);
        }
    }

}
