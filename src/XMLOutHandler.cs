/*
 * Builds a save document in memory under a named root and writes it to the persistent data folder;
 * for example, slot 2 becomes Save2.xml. Init must run before Save. Each Save creates, writes and
 * closes a fresh writer, overwriting the file.
 */
using System.Xml;
using UnityEngine;

public class XMLOutHandler : XMLHandler
{
    protected string FN;

    public XMLOutHandler()
    {
    }

    public virtual void Init(int iSave, string RootName)
    {
        Debug.Log("XMLOutHandler Created");
        FN = Application.persistentDataPath + "/Save" + iSave + ".xml";
        Document = new XmlDocument();
        RootNode = Document.CreateElement(RootName);
        Document.AppendChild(RootNode);
    }

    public virtual void Save()
    {
        Writer = XmlWriter.Create(FN);
        Document.Save(Writer);
        Writer.Close();
    }

    public override void Close()
    {
        Document = null;
        RootNode = null;
        if (Writer != null)
            Writer.Close();
        Writer = null;
    }
}
