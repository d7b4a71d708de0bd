/*
 * Base for XML save and load helpers: it holds a reader or writer, the document and its root
 * element. It also converts Vector3 and Quaternion values to and from child elements that carry X,
 * Y, Z and, for quaternions, W attributes.
 */
using System.Xml;
using UnityEngine;

public abstract class XMLHandler
{
    protected XmlReader Reader;
    protected XmlWriter Writer;
    protected XmlDocument Document;
    protected XmlElement RootNode;

    public abstract void Close();

    public XmlElement CreateElement(string N)
    {
        return Document.CreateElement(N);
    }

    public XmlElement GetRoot() {
        return RootNode;
    }

    public XmlDocument GetDocument() {
        return Document;
    }

    public Vector3 DeserializeVector3(XmlElement E, string ElemName)
    {
        // SelectSingleNode treats ElemName as an XPath relative to E, so a plain name matches the
        // first child element with that tag. When none exists, a warning is logged and zero is
        // returned.
        XmlElement Elem = E.SelectSingleNode(ElemName) as XmlElement;
        if (Elem != null)
        {
            return new Vector3(float.Parse(Elem.GetAttribute("X")), float.Parse(Elem.GetAttribute("Y")), float.Parse(Elem.GetAttribute("Z")));
        }
        Debug.LogWarning("Unable to Deserialize Vector3 : " + ElemName);
        return Vector3.zero;
    }

    public Quaternion DeserializeQuaternion(XmlElement E, string ElemName)
    {
        XmlElement Elem = E.SelectSingleNode(ElemName) as XmlElement;
        if (Elem != null)
        {
            return new Quaternion(float.Parse(Elem.GetAttribute("X")), float.Parse(Elem.GetAttribute("Y")), float.Parse(Elem.GetAttribute("Z")), float.Parse(Elem.GetAttribute("W")));
        }
        Debug.LogWarning("Unable to Deserialize Quaternion : " + ElemName);
        return Quaternion.identity;
    }

    public void SerializeVector3(XmlElement E, string ElemName, Vector3 V)
    {
        XmlElement NewElem = Document.CreateElement(ElemName);
        // For example, position (1.5, 0, -2) saved under "Pos" becomes a child Pos element with X
        // 1.5, Y 0 and Z -2. DeserializeVector3 with the same name reads it back.
        NewElem.SetAttribute("X", V.x.ToString());
        NewElem.SetAttribute("Y", V.y.ToString());
        NewElem.SetAttribute("Z", V.z.ToString());

        E.AppendChild(NewElem);
    }

    public void SerializeQuaternion(XmlElement E, string ElemName, Quaternion Q)
    {
        XmlElement NewElem = Document.CreateElement(ElemName);
        NewElem.SetAttribute("X", Q.x.ToString());
        NewElem.SetAttribute("Y", Q.y.ToString());
        NewElem.SetAttribute("Z", Q.z.ToString());
        NewElem.SetAttribute("W", Q.w.ToString());

        E.AppendChild(NewElem);
    }
}
