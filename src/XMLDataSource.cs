/*
 * Wraps the library's XML data source, forwarding every member to it. The public constructor makes
 * a new source. The explicit conversion wraps an existing one, and a null source gives a null
 * wrapper. FileURL and RecordsetPattern are write-only, while position, node list, document and
 * Field only read from the wrapped source.
 */
using GrapeCity.ActiveReports.Data;
using System;
using System.Xml;

namespace Autodesk.RenreDex.ReportControls
{
    public sealed class XMLDataSource
    {
        internal GrapeCity.ActiveReports.Data.XMLDataSource _xlds;
        public XMLDataSource()
        {
            _xlds = new GrapeCity.ActiveReports.Data.XMLDataSource();
        }
        private XMLDataSource(GrapeCity.ActiveReports.Data.XMLDataSource xlds)
        {
            _xlds = xlds;
        }

        public static explicit operator XMLDataSource(GrapeCity.ActiveReports.Data.XMLDataSource xlds)
        {
            if (xlds == null)
            { return null; }

            return new XMLDataSource(xlds);
        }

        public string FileURL { set { _xlds.FileURL = value; } }
        public string RecordsetPattern { set { _xlds.RecordsetPattern = value; } }
        public Int32 CurrentPosition { get { return _xlds.CurrentPosition; } }
        public XmlNodeList NodeList { get { return _xlds.NodeList; } }
        public XmlDocument Document { get { return _xlds.Document; } }
        public object Field(string name, bool asNodeList)
        {
            return _xlds.Field(name, asNodeList);
        }
    }
}
