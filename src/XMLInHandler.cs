/*
 * Opens an existing XML file for reading and accepts it only if its root element has the expected
 * name. Create returns null when the file is missing or the root name differs, closing the reader
 * in the second case. On success the reader stays open until Close.
 */
using System.Xml;
using UnityEngine;

public class XMLInHandler : XMLHandler
{
    public XMLInHandler(XmlReader R, XmlDocument D, XmlElement RN)
    {
        Reader = R;
        Document = D;
        RootNode = RN;
    }

    /** Creation Method. Return Value will be NULL if there is an issue. Otherwise valid */
    static public XMLInHandler Create(string FN, string RootName)
    {
        if (!System.IO.File.Exists(FN))
            return null;
        XmlReader Reader = XmlReader.Create(FN);
        XmlDocument XmlData = new XmlDocument();
        XmlData.Load(Reader);

        XmlElement RootNode = XmlData.DocumentElement;
        if (RootNode.Name == RootName)
        {
            return new XMLInHandler(Reader, XmlData, RootNode);
        }
        Reader.Close();
        return null;
    }

    public override void Close()
    {
        Document = null;
        RootNode = null;
        if(Reader != null)
            Reader.Close();
        Reader = null;
    }
}
