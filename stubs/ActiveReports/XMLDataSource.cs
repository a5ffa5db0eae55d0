// A plain stand-in for the reporting library: a data source that reads records from an XML file.
using System;
using System.Xml;

namespace GrapeCity.ActiveReports.Data
{
  public sealed class XMLDataSource
  {
    public string FileURL { get; set; }
    /// <summary>The XPath that selects the records.</summary>
    public string RecordsetPattern { get; set; }
    public int CurrentPosition { get; private set; } = -1;
    public XmlNodeList NodeList { get; private set; }
    public XmlDocument Document { get; private set; }

    /// <summary>
    /// The current record's child element or attribute of that name: its text, or with asNodeList
    /// the matching child elements.
    /// </summary>
    public object Field(string name, bool asNodeList)
    {
      var record = NodeList[CurrentPosition];
      if (asNodeList)
        return record.SelectNodes(name);
      var node = (XmlNode)record[name] ?? record.Attributes?[name];
      return node?.InnerText;
    }

    internal void Open()
    {
      try
      {
        var document = new XmlDocument();
        document.Load(FileURL);
        Document = document;
        NodeList = document.SelectNodes(RecordsetPattern);
        CurrentPosition = -1;
      }
      catch (Exception e) when (e is XmlException || e is System.IO.IOException || e is ArgumentException
        || e is UnauthorizedAccessException || e is System.Xml.XPath.XPathException || e is NotSupportedException)
      {
        throw new ReportException("The data file '" + FileURL + "' cannot be read: " + e.Message, e);
      }
    }

    /// <summary>Moves to the next record; false past the last one.</summary>
    internal bool MoveNext()
    {
      if (CurrentPosition + 1 >= NodeList.Count)
        return false;
      CurrentPosition++;
      return true;
    }
  }
}
