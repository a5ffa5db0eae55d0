// A plain stand-in for the reporting library: exporters that write a document's pages, item by item
// in reading order, in the plainest valid form of each format.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using GrapeCity.ActiveReports.Core.Document;
using GrapeCity.ActiveReports.Document;

namespace GrapeCity.ActiveReports.Export.Html.Section
{
  public sealed class HtmlExport : IDisposable
  {
    public void Export(SectionDocument document, string filePath)
    {
      var html = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>")
        .Append(WebUtility.HtmlEncode(document.Name)).Append("</title></head><body>\n");
      foreach (var page in document.Pages)
      {
        html.AppendFormat(CultureInfo.InvariantCulture, "<div style=\"position:relative;width:{0}in;height:{1}in\">\n", page.Width, page.Height);
        foreach (var item in page.Lines().SelectMany(l => l))
        {
          html.AppendFormat(CultureInfo.InvariantCulture, "<div style=\"position:absolute;left:{0}in;top:{1}in;width:{2}in;height:{3}in\">",
            item.Left, item.Top, item.Width, item.Height);
          html.Append(item.Image != null
            ? "<img style=\"width:100%;height:100%\" src=\"data:image/png;base64," + Convert.ToBase64String(item.Image) + "\">"
            : WebUtility.HtmlEncode(item.Text)).Append("</div>\n");
        }
        html.Append("</div>\n");
      }
      File.WriteAllText(filePath, html.Append("</body></html>\n").ToString());
    }

    public void Dispose() { }
  }
}

namespace GrapeCity.ActiveReports.Export.Pdf.Section
{
  public sealed class PdfExport : IDisposable
  {
    /// <summary>Texts in Helvetica, images as RGB pictures; Latin-1 text.</summary>
    public void Export(SectionDocument document, string filePath)
    {
      var objects = new System.Collections.Generic.List<byte[]>();
      // Text is always Helvetica at a fixed 10 points, and characters outside Latin-1 come out as
      // question marks, unlike the library, which uses each control's font and can embed fonts for
      // other scripts.
      var latin1 = Encoding.GetEncoding("ISO-8859-1");
      int Add(string head, byte[] stream = null)
      {
        var bytes = latin1.GetBytes(head);
        if (stream != null)
          bytes = bytes.Concat(latin1.GetBytes("\nstream\n")).Concat(stream).Concat(latin1.GetBytes("\nendstream")).ToArray();
        objects.Add(bytes);
        return objects.Count;
      }
      Add("<< /Type /Catalog /Pages 2 0 R >>");
      Add("");
      Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
      var kids = new StringBuilder();
      foreach (var page in document.Pages)
      {
        var content = new StringBuilder();
        var images = new StringBuilder();
        foreach (var item in page.Lines().SelectMany(l => l))
        {
          float x = item.Left * 72, y = (page.Height - item.Top) * 72;
          if (item.Image != null)
          {
            int image = Add(Picture(item.Image, out byte[] rgb), rgb);
            images.Append(" /Im").Append(image).Append(' ').Append(image).Append(" 0 R");
            content.AppendFormat(CultureInfo.InvariantCulture, "q {0} 0 0 {1} {2} {3} cm /Im{4} Do Q\n",
              item.Width * 72, item.Height * 72, x, y - item.Height * 72, image);
          }
          else if (!string.IsNullOrEmpty(item.Text))
            content.AppendFormat(CultureInfo.InvariantCulture, "BT /F1 10 Tf {0} {1} Td ({2}) Tj ET\n", x, y - 10,
              item.Text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\r", "").Replace("\n", " "));
        }
        var body = latin1.GetBytes(content.ToString());
        int stream = Add("<< /Length " + body.Length + " >>", body);
        int pageObject = Add(string.Format(CultureInfo.InvariantCulture,
          "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources << /Font << /F1 3 0 R >> /XObject <<{2} >> >> /Contents {3} 0 R >>",
          page.Width * 72, page.Height * 72, images, stream));
        kids.Append(pageObject).Append(" 0 R ");
      }
      objects[1] = latin1.GetBytes("<< /Type /Pages /Kids [" + kids + "] /Count " + document.Pages.Count + " >>");

      using var file = File.Create(filePath);
      void Write(string s) { var b = latin1.GetBytes(s); file.Write(b, 0, b.Length); }
      Write("%PDF-1.4\n");
      var offsets = new long[objects.Count];
      for (int i = 0; i < objects.Count; i++)
      {
        offsets[i] = file.Position;
        Write((i + 1) + " 0 obj\n");
        file.Write(objects[i], 0, objects[i].Length);
        Write("\nendobj\n");
      }
      long xref = file.Position;
      Write("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
      foreach (var offset in offsets)
        Write(offset.ToString("D10") + " 00000 n \n");
      Write("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
    }

    private static string Picture(byte[] png, out byte[] rgb)
    {
      using var bitmap = new Bitmap(new MemoryStream(png));
      rgb = new byte[bitmap.Width * bitmap.Height * 3];
      for (int y = 0, i = 0; y < bitmap.Height; y++)
        for (int x = 0; x < bitmap.Width; x++)
        {
          var c = bitmap.GetPixel(x, y);
          rgb[i++] = c.R; rgb[i++] = c.G; rgb[i++] = c.B;
        }
      return "<< /Type /XObject /Subtype /Image /Width " + bitmap.Width + " /Height " + bitmap.Height
        + " /ColorSpace /DeviceRGB /BitsPerComponent 8 /Length " + rgb.Length + " >>";
    }

    public void Dispose() { }
  }
}

namespace GrapeCity.ActiveReports.Export.Word.Section
{
  public sealed class RtfExport : IDisposable
  {
    /// <summary>A line of items a paragraph, items apart by tabs, \page between pages.</summary>
    public void Export(SectionDocument document, string filePath)
    {
      var rtf = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\\f0\\fs20\n");
      rtf.Append(string.Join("\\page\n", document.Pages.Select(page => string.Concat(page.Lines().Select(line =>
        string.Join("\\tab ", line.Select(item => item.Image != null
          ? "{\\pict\\pngblip\\picwgoal" + (int)(item.Width * 1440) + "\\pichgoal" + (int)(item.Height * 1440) + " "
            + BitConverter.ToString(item.Image).Replace("-", "") + "}"
          : Escape(item.Text))) + "\\par\n")))));
      File.WriteAllText(filePath, rtf.Append("}\n").ToString(), Encoding.ASCII);
    }

    private static string Escape(string text)
    {
      var s = new StringBuilder();
      foreach (char c in text ?? "")
        s.Append(c == '\\' || c == '{' || c == '}' ? "\\" + c : c > 127 ? "\\u" + (short)c + "?" : c.ToString());
      return s.ToString();
    }

    public void Dispose() { }
  }
}

namespace GrapeCity.ActiveReports.Export.Image.Tiff.Section
{
  public sealed class TiffExport : IDisposable
  {
    /// <summary>Each page drawn through Page.Draw at 96 dots an inch, an uncompressed RGB frame a page.</summary>
    public void Export(SectionDocument document, string filePath)
    {
      using var file = new BinaryWriter(File.Create(filePath));
      file.Write(new byte[] { (byte)'I', (byte)'I', 42, 0 });
      long next = file.BaseStream.Position;
      file.Write(0u);
      foreach (var page in document.Pages)
      {
        int width = (int)(page.Width * 96), height = (int)(page.Height * 96);
        var rgb = new byte[width * height * 3];
        using (var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb))
        {
          using (var g = Graphics.FromImage(bitmap))
            page.Draw(g, new RectangleF(0, 0, width, height));
          var bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
          for (int y = 0; y < height; y++)
          {
            System.Runtime.InteropServices.Marshal.Copy(bits.Scan0 + y * bits.Stride, rgb, y * width * 3, width * 3);
            for (int x = y * width * 3; x < (y + 1) * width * 3; x += 3)
              (rgb[x], rgb[x + 2]) = (rgb[x + 2], rgb[x]);
          }
          bitmap.UnlockBits(bits);
        }
        uint strip = (uint)file.BaseStream.Position, bitsPerSample = strip + (uint)rgb.Length;
        file.Write(rgb);
        file.Write(new ushort[] { 8, 8, 8 }.SelectMany(BitConverter.GetBytes).ToArray());
        uint ifd = (uint)file.BaseStream.Position;
        file.BaseStream.Position = next;
        file.Write(ifd);
        file.BaseStream.Position = ifd;
        var entries = new (ushort Tag, ushort Type, uint Count, uint Value)[]
        {
          (256, 4, 1, (uint)width), (257, 4, 1, (uint)height), (258, 3, 3, bitsPerSample), (259, 3, 1, 1), (262, 3, 1, 2),
          (273, 4, 1, strip), (277, 3, 1, 3), (278, 4, 1, (uint)height), (279, 4, 1, (uint)rgb.Length)
        };
        file.Write((ushort)entries.Length);
        foreach (var e in entries)
        {
          file.Write(e.Tag); file.Write(e.Type); file.Write(e.Count); file.Write(e.Value);
        }
        next = file.BaseStream.Position;
        file.Write(0u);
      }
    }

    public void Dispose() { }
  }
}

namespace GrapeCity.ActiveReports.Export.Excel.Section
{
  public enum FileFormat { Xls97Plus = 0, Xls95 = 1, Xlsx = 2 }

  public sealed class XlsExport : IDisposable
  {
    /// <summary>Drops the empty rows that gaps between lines leave.</summary>
    public bool RemoveVerticalSpace { get; set; }
    /// <summary>
    /// FileFormat, AutoRowHeight and UseCellMerging are only stored in this stub, which always
    /// writes a SpreadsheetML sheet of string cells and leaves out images, unlike the library,
    /// which writes binary .xls for Xls97Plus and .xlsx for Xlsx and applies the other settings.
    /// </summary>
    public bool AutoRowHeight { get; set; }
    public bool UseCellMerging { get; set; }
    public FileFormat FileFormat { get; set; } = FileFormat.Xls97Plus;

    /// <summary>A SpreadsheetML sheet: a row a line, a cell an item, an empty row for a gap.</summary>
    public void Export(SectionDocument document, string filePath)
    {
      XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
      var rows = new System.Collections.Generic.List<XElement>();
      foreach (var page in document.Pages)
      {
        float bottom = -1;
        foreach (var line in page.Lines())
        {
          if (!RemoveVerticalSpace && bottom >= 0 && line[0].Top > bottom + 0.01f)
            rows.Add(new XElement(ss + "Row"));
          rows.Add(new XElement(ss + "Row", line.Select(item => new XElement(ss + "Cell",
            new XElement(ss + "Data", new XAttribute(ss + "Type", "String"), item.Text ?? "")))));
          bottom = line.Max(i => i.Top + i.Height);
        }
      }
      new XDocument(new XProcessingInstruction("mso-application", "progid=\"Excel.Sheet\""),
        new XElement(ss + "Workbook", new XAttribute("xmlns", ss.NamespaceName), new XAttribute(XNamespace.Xmlns + "ss", ss.NamespaceName),
          new XElement(ss + "Worksheet", new XAttribute(ss + "Name", "Sheet1"), new XElement(ss + "Table", rows)))).Save(filePath);
    }

    public void Dispose() { }
  }
}

namespace GrapeCity.ActiveReports.Export.Text.Page
{
  public enum QuotationMode { AutoQuote = 0 }
}

namespace GrapeCity.ActiveReports.Export.Xml.Section
{
  using GrapeCity.ActiveReports.Export.Text.Page;

  public sealed class TextExport : IDisposable
  {
    /// <summary>AutoQuote, the only mode, quotes a field that is empty or holds the separator, the symbol or a line break.</summary>
    public QuotationMode QuotationMode { get; set; }
    public char QuotationSymbol { get; set; } = '"';
    public Encoding Encoding { get; set; } = new UTF8Encoding(false);

    /// <summary>A line a line of items, fields apart by commas, lines ending in CR LF.</summary>
    public void Export(SectionDocument document, Stream stream)
    {
      var text = new StringBuilder();
      // The separator is fixed to a comma in this stub, while the library's text export takes it
      // from its TextDelimiter setting.
      foreach (var line in document.Pages.SelectMany(p => p.Lines()))
        text.Append(string.Join(",", line.Select(item => Quote(item.Text ?? "")))).Append("\r\n");
      var bytes = Encoding.GetBytes(text.ToString());
      stream.Write(bytes, 0, bytes.Length);
    }

    private string Quote(string field)
    {
      bool quote = field.Length == 0 || field.IndexOfAny(new[] { ',', QuotationSymbol, '\r', '\n' }) >= 0;
      var symbol = QuotationSymbol.ToString();
      return quote ? symbol + field.Replace(symbol, symbol + symbol) + symbol : field;
    }

    public void Dispose() { }
  }
}
