// Stand-in for WMI (System.Management), which is a Windows service. It serves the
// instances kept in the XML file named by the environment variable WMI_REPOSITORY:
// each element is an instance of the WMI class that is its name, its attributes are
// the properties, and its child elements are the related instances.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace System.Management
{
    public class ManagementBaseObject
    {
        internal readonly XmlElement Element;

        internal ManagementBaseObject(XmlElement element)
        {
            Element = element;
        }

        // WMI property names are not case-sensitive.
        public object this[string propertyName]
        {
            get
            {
                foreach (XmlAttribute attribute in Element.Attributes)
                    if (string.Equals(attribute.Name, propertyName, StringComparison.OrdinalIgnoreCase))
                        return attribute.Value;
                return null;
            }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(XmlElement element) : base(element)
        {
        }

        public ManagementObjectCollection GetRelated(string relatedClass)
        {
            return new ManagementObjectCollection(Element, relatedClass);
        }
    }

    public class ManagementClass
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            string repository = Environment.GetEnvironmentVariable("WMI_REPOSITORY");
            if (string.IsNullOrEmpty(repository) || !File.Exists(repository))
                return new ManagementObjectCollection(null, className);
            XmlDocument document = new XmlDocument();
            document.Load(repository);
            return new ManagementObjectCollection(document.DocumentElement, className);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> instances = new List<ManagementObject>();

        internal ManagementObjectCollection(XmlElement parent, string className)
        {
            if (parent == null)
                return;
            foreach (XmlNode node in parent.ChildNodes)
                if (node is XmlElement element && string.Equals(element.Name, className, StringComparison.OrdinalIgnoreCase))
                    instances.Add(new ManagementObject(element));
        }

        public IEnumerator GetEnumerator()
        {
            return instances.GetEnumerator();
        }
    }
}
