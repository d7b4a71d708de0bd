using System.Xml;
using UnityEngine;

public class XMLOutHandler : XMLHandler
{
    public XMLOutHandler()
    {
    }

    public virtual void Init(int iSave, string RootName)
    {
        Debug.Log("XMLOutHandler Created");
        string FN = Application.persistentDataPath + "/Save" + iSave + ".xml";
        Writer = XmlWriter.Create(FN);
        Document = new XmlDocument();
        RootNode = Document.CreateElement(RootName);
        Document.AppendChild(RootNode);
    }

    public virtual void Save()
    {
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
