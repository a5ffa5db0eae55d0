/*
 * Wraps the ActiveReports designer toolbox in a user control that it fills, and forwards naming,
 * category selection, reordering, refresh and batch initialisation to it.
 */
using System.Windows.Forms;

namespace Autodesk.RenreDex.ReportControls
{
   public class Toolbox : UserControl, System.ComponentModel.ISupportInitialize
   {
      private System.ComponentModel.IContainer components;
      internal GrapeCity.ActiveReports.Design.Toolbox.Toolbox arToolbox;

      public Toolbox()
      {
         InitializeComponent();
      }

      // Name getter & setter
      new public string Name
      {
         get => base.Name;
         set
         {
            base.Name = value;
            // The inner toolbox gets the outer name plus "Wrapped", so setting "Main" names it
            // "MainWrapped".
            arToolbox.Name = value + "Wrapped";
         }
      }

      public string SelectedCategory
      {
         set => arToolbox.SelectedCategory = value;
      }

      /// <summary>
      /// Passes the inner designer held by the Designer wrapper, so a null designer throws a
      /// NullReferenceException.
      /// </summary>
      public void Reorder(Designer designer) => arToolbox.Reorder(designer.arDesigner);

      public void EnsureCategories() => arToolbox.EnsureCategories();

      public override void Refresh()
      {
         arToolbox.Refresh();
         base.Refresh();
      }

      /// <summary>
      /// Forwards ISupportInitialize so the inner toolbox sees the same BeginInit/EndInit
      /// bracketing as this control.
      /// </summary>
      public void BeginInit() => ((System.ComponentModel.ISupportInitialize)arToolbox).BeginInit();
      public void EndInit() => ((System.ComponentModel.ISupportInitialize)arToolbox).EndInit();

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
         this.arToolbox = new GrapeCity.ActiveReports.Design.Toolbox.Toolbox();
         this.arToolbox.Dock = DockStyle.Fill;
         this.SuspendLayout();
         this.Controls.Add(this.arToolbox);
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   }
}
