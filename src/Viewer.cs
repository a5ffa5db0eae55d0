/*
 * Wraps the ActiveReports viewer in a filling user control and exposes its document, report
 * viewer, table of contents, back colour and toolbar font through wrappers. Document reads cache
 * one SectionDocument wrapper and rebuild it only when the viewer's document has changed.
 */
using System.Windows.Forms;

namespace Autodesk.RenreDex.ReportControls
{
   public class Viewer : UserControl
   {
      private System.ComponentModel.IContainer components;
      internal GrapeCity.ActiveReports.Viewer.Win.Viewer arViewer;
      private SectionDocument _document;

      public Viewer()
      {
         InitializeComponent();
      }

      public SectionDocument Document
      {
         // One wrapper, and so one page-change subscription, until the document changes or the
         // wrapper is disposed.
         get
         {
            // If no wrapper exists and the viewer has no document, both sides are null, so this
            // returns null.
            if (_document?._document != arViewer.Document)
               _document = new SectionDocument(arViewer.Document);
            return _document;
         }
         // Only the inner document is stored, so the next read builds a fresh wrapper.
         set => arViewer.Document = value._document;
      }

      /// <summary>
      /// Each read builds a new wrapper, so two reads give distinct objects.
      /// </summary>
      public ReportViewer ReportViewer => new ReportViewer(arViewer.ReportViewer);

      public new System.Drawing.Color BackColor
      {
         get => base.BackColor;
         set
         {
            base.BackColor = value;
            // Sets the inner viewer's colour too, because it covers this control's surface.
            arViewer.BackColor = value;
         }
      }

      public TocPanel TableOfContents => new TocPanel(arViewer.TableOfContents);

      public System.Drawing.Font ToolbarFont
      {
         get => arViewer.Toolbar.Font;
         set => arViewer.Toolbar.Font = value;
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.arViewer = new GrapeCity.ActiveReports.Viewer.Win.Viewer();
         this.arViewer.Dock = DockStyle.Fill;
         this.arViewer.AnnotationDropDownVisible = true;
         this.SuspendLayout();
         this.Controls.Add(this.arViewer);
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   }
}
