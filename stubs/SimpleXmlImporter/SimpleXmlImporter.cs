// Stand-in for the SimpleXmlImporter plug-in: reads XML into the Hashtable/ArrayList shape LoadConfig walks.
using System.Collections;
using System.Xml.Linq;

public class SimpleXmlImporter
{
    // The root element becomes a Hashtable: attributes and text-only child elements as strings,
    // other child elements as an ArrayList of Hashtables under their element name.
    public static Hashtable Import(string xml)
    {
        return ToTable(XDocument.Parse(xml).Root);
    }

    static Hashtable ToTable(XElement element)
    {
        Hashtable table = new Hashtable();
        foreach (XAttribute attribute in element.Attributes())
        {
            table[attribute.Name.LocalName] = attribute.Value;
        }
        foreach (XElement child in element.Elements())
        {
            string name = child.Name.LocalName;
            if (!child.HasAttributes && !child.HasElements)
            {
                table[name] = child.Value;
                continue;
            }
            ArrayList list = table[name] as ArrayList;
            if (list == null)
            {
                list = new ArrayList();
                table[name] = list;
            }
            list.Add(ToTable(child));
        }
        return table;
    }
}
