// A plain stand-in for the reporting library: the layout reader and writer, in the stand-in's own XML.
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using GrapeCity.ActiveReports.Document.Section;
using GrapeCity.ActiveReports.SectionReportModel;

namespace GrapeCity.ActiveReports.IO
{
  /// <summary>
  /// A Report element (Name, PrintWidth, page settings) holding Field, Parameter and Section
  /// elements, each section holding TextBox and Picture elements; sizes in inches.
  /// </summary>
  public static class Layout
  {
    public static void Read(XmlReader reader, SectionReport report)
    {
      try
      {
        var root = XElement.Load(reader);
        // This stub accepts only its own Report root; the library's section layouts are RPX files
        // whose root element is ActiveReportsLayout.
        if (root.Name != "Report")
          throw new ReportException("Not a section report layout: " + root.Name);
        var settings = report.PageSettings;
        report.Document.Name = (string)root.Attribute("Name") ?? report.Document.Name;
        // Sizes are read here as plain inches, while RPX files store them in twips, so a
        // PrintWidth of 6.5 inches appears there as 9360.
        report.PrintWidth = Number(root, "PrintWidth", report.PrintWidth);
        settings.Orientation = Enum(root, "Orientation", settings.Orientation);
        settings.PaperWidth = Number(root, "PaperWidth", settings.PaperWidth);
        settings.PaperHeight = Number(root, "PaperHeight", settings.PaperHeight);
        settings.Margins.Left = Number(root, "MarginLeft", settings.Margins.Left);
        settings.Margins.Right = Number(root, "MarginRight", settings.Margins.Right);
        report.Sections.Clear();
        report.Fields.Clear();
        report.Parameters.Clear();
        foreach (var element in root.Elements())
        {
          switch (element.Name.LocalName)
          {
            case "Field": report.Fields.Add((string)element.Attribute("Name")); break;
            case "Parameter": report.Parameters.Add(new Parameter { Key = (string)element.Attribute("Key") }); break;
            case "Section": report.Sections.Add(ReadSection(element)); break;
            default: throw new ReportException("Unknown layout element: " + element.Name);
          }
        }
      }
      catch (XmlException e)
      {
        throw new ReportException("The layout cannot be read: " + e.Message, e);
      }
    }

    private static Section ReadSection(XElement element)
    {
      var type = Enum(element, "Type", SectionType.Detail);
      var section = type == SectionType.GroupHeader
        ? new GroupHeader { DataField = (string)element.Attribute("DataField") } : new Section(type);
      section.Name = (string)element.Attribute("Name");
      section.Height = Number(element, "Height", section.Height);
      foreach (var c in element.Elements())
        section.Controls.Add(ReadControl(c));
      return section;
    }

    public static ARControl ReadControl(XElement element)
    {
      ARControl ctrl;
      if (element.Name == "TextBox")
        ctrl = new TextBox
        {
          Text = (string)element.Attribute("Text"), OutputFormat = (string)element.Attribute("OutputFormat"),
          SummaryType = Enum(element, "SummaryType", SummaryType.None),
          SummaryRunning = Enum(element, "SummaryRunning", SummaryRunning.None)
        };
      else if (element.Name == "Picture")
        ctrl = new Picture();
      else
        throw new ReportException("Unknown layout element: " + element.Name);
      ctrl.Name = (string)element.Attribute("Name");
      ctrl.DataField = (string)element.Attribute("DataField");
      ctrl.Left = Number(element, "Left", ctrl.Left);
      ctrl.Top = Number(element, "Top", ctrl.Top);
      ctrl.Width = Number(element, "Width", ctrl.Width);
      ctrl.Height = Number(element, "Height", ctrl.Height);
      return ctrl;
    }

    public static void Write(XmlWriter writer, SectionReport report)
    {
      var settings = report.PageSettings;
      new XElement("Report", Attr("Name", report.Document.Name), Attr("PrintWidth", report.PrintWidth),
        Attr("Orientation", settings.Orientation), Attr("PaperWidth", settings.PaperWidth), Attr("PaperHeight", settings.PaperHeight),
        Attr("MarginLeft", settings.Margins.Left), Attr("MarginRight", settings.Margins.Right),
        report.Fields.Select(f => new XElement("Field", Attr("Name", f.Name))),
        report.Parameters.Select(p => new XElement("Parameter", Attr("Key", p.Key))),
        report.Sections.Select(s => new XElement("Section", Attr("Type", s.Type), Attr("Name", s.Name), Attr("Height", s.Height),
          Attr("DataField", (s as GroupHeader)?.DataField), s.Controls.Select(WriteControl)))).WriteTo(writer);
      writer.Flush();
    }

    public static XElement WriteControl(ARControl c)
    {
      var t = c as TextBox;
      return new XElement(c is TextBox ? "TextBox" : "Picture", Attr("Name", c.Name), Attr("DataField", c.DataField),
        Attr("Left", c.Left), Attr("Top", c.Top), Attr("Width", c.Width), Attr("Height", c.Height),
        Attr("Text", t?.Text), Attr("OutputFormat", t?.OutputFormat),
        t == null || t.SummaryType == SummaryType.None ? null : Attr("SummaryType", t.SummaryType),
        t == null || t.SummaryRunning == SummaryRunning.None ? null : Attr("SummaryRunning", t.SummaryRunning));
    }

    private static XAttribute Attr(string name, object value)
    {
      return value == null ? null : new XAttribute(name, Convert.ToString(value, CultureInfo.InvariantCulture));
    }

    private static float Number(XElement element, string name, float fallback)
    {
      var text = (string)element.Attribute(name);
      if (text == null)
        return fallback;
      if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
        throw new ReportException("Not a number: " + name + "=" + text);
      return value;
    }

    private static T Enum<T>(XElement element, string name, T fallback) where T : struct
    {
      var text = (string)element.Attribute(name);
      if (text == null)
        return fallback;
      if (!System.Enum.TryParse(text, out T value) || !System.Enum.IsDefined(typeof(T), value))
        throw new ReportException("Unknown " + name + ": " + text);
      return value;
    }
  }
}
