// A plain stand-in for the reporting library: the run document, its pages, its file form and images.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GrapeCity.ActiveReports.Core.Document;

namespace GrapeCity.ActiveReports.Interfaces.Export
{
  public enum RdfFormat { AR20 = 0, ARNet = 1 }
}

namespace GrapeCity.ActiveReports.Printing
{
  /// <summary>Width and height in hundredths of an inch.</summary>
  public sealed class PaperSize
  {
    public PaperSize(string name, int width, int height)
    {
      PaperName = name;
      Width = width;
      Height = height;
    }

    public string PaperName { get; }
    public int Width { get; }
    public int Height { get; }
  }

  /// <summary>Keeps the printer settings; there is no printing device.</summary>
  public sealed class Printer
  {
    public string PrinterName { get; set; } = "";
    public PaperKind PaperKind { get; set; } = PaperKind.Letter;
    public PaperSize PaperSize { get; set; } = new PaperSize("Letter", 850, 1100);
  }
}

namespace GrapeCity.ActiveReports.Document.Drawing
{
  public sealed class Image
  {
    /// <summary>The picture as PNG.</summary>
    internal byte[] Data { get; private set; }

    /// <summary>Reads the stream from where it stands; throws ArgumentException when no image is there.</summary>
    public static Image FromStream(Stream stream)
    {
      var rest = new MemoryStream();
      stream.CopyTo(rest);
      rest.Position = 0;
      using var bitmap = System.Drawing.Image.FromStream(rest);
      var png = new MemoryStream();
      bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
      return new Image { Data = png.ToArray() };
    }
  }
}

namespace GrapeCity.ActiveReports.Core.Document
{
  /// <summary>A text or an image on a page; place and size in inches.</summary>
  internal sealed class PageItem
  {
    public float Left, Top, Width, Height;
    public string Text;
    public byte[] Image;
  }

  public sealed class Page
  {
    internal Page(float width, float height)
    {
      Width = width;
      Height = height;
    }

    /// <summary>In inches.</summary>
    public float Width { get; }
    public float Height { get; }
    internal List<PageItem> Items { get; } = new List<PageItem>();

    /// <summary>The items by lines, top to bottom, each line left to right.</summary>
    internal IEnumerable<List<PageItem>> Lines()
    {
      return Items.OrderBy(i => i.Top).ThenBy(i => i.Left).GroupBy(i => Math.Round(i.Top, 2)).Select(g => g.ToList());
    }

    /// <summary>Paints the items scaled into bounds on a white page.</summary>
    public void Draw(Graphics graphics, RectangleF bounds)
    {
      float sx = bounds.Width / Width, sy = bounds.Height / Height;
      graphics.FillRectangle(Brushes.White, bounds);
      using var font = new Font(FontFamily.GenericSansSerif, Math.Max(1f, sy * 10f / 72f), GraphicsUnit.Pixel);
      foreach (var item in Items)
      {
        var rect = new RectangleF(bounds.X + item.Left * sx, bounds.Y + item.Top * sy, item.Width * sx, item.Height * sy);
        if (item.Image != null)
          using (var image = System.Drawing.Image.FromStream(new MemoryStream(item.Image)))
            graphics.DrawImage(image, rect);
        else
          graphics.DrawString(item.Text ?? "", font, Brushes.Black, rect);
      }
    }
  }
}

namespace GrapeCity.ActiveReports.Document
{
  public sealed class SectionDocument : IDisposable
  {
    public SectionDocument(string name)
    {
      Name = name;
    }

    public string Name { get; set; }
    public ChangeList<Page> Pages { get; } = new ChangeList<Page>();
    public Printing.Printer Printer { get; } = new Printing.Printer();

    /// <summary>Writes the pages in the stand-in's own plain XML form.</summary>
    public void Save(string fileName, Interfaces.Export.RdfFormat format)
    {
      new XElement("Document", new XAttribute("Name", Name ?? ""), new XAttribute("Format", format),
        Pages.Select(p => new XElement("Page", Number("Width", p.Width), Number("Height", p.Height),
          p.Items.Select(i => new XElement("Item", Number("Left", i.Left), Number("Top", i.Top),
            Number("Width", i.Width), Number("Height", i.Height),
            i.Text == null ? null : new XAttribute("Text", i.Text),
            i.Image == null ? null : new XAttribute("Image", Convert.ToBase64String(i.Image))))))).Save(fileName);
    }

    /// <summary>Replaces the pages with those of a file that Save wrote.</summary>
    public void Load(string fileName)
    {
      XElement root;
      try
      {
        root = XElement.Load(fileName);
      }
      catch (System.Xml.XmlException e)
      {
        throw new ReportException("The document file cannot be read: " + e.Message, e);
      }
      Pages.Clear();
      foreach (var p in root.Elements("Page"))
      {
        var page = new Page(Number(p, "Width"), Number(p, "Height"));
        page.Items.AddRange(p.Elements("Item").Select(i => new PageItem
        {
          Left = Number(i, "Left"), Top = Number(i, "Top"), Width = Number(i, "Width"), Height = Number(i, "Height"),
          Text = (string)i.Attribute("Text"),
          Image = i.Attribute("Image") == null ? null : Convert.FromBase64String((string)i.Attribute("Image"))
        }));
        Pages.Add(page);
      }
    }

    private static XAttribute Number(string name, float value)
    {
      return new XAttribute(name, value.ToString("R", CultureInfo.InvariantCulture));
    }

    private static float Number(XElement element, string name)
    {
      return float.Parse((string)element.Attribute(name), CultureInfo.InvariantCulture);
    }

    public void Dispose()
    {
      Pages.Clear();
    }
  }
}
