using System;
using System.ComponentModel;
using System.Windows.Forms;

using GrapeCity.ActiveReports;

using GrapeCity.ActiveReports.Design;

namespace Autodesk.RenreDex.ReportControls
{
	public partial class Designer
	{
		/// <summary> 
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		internal GrapeCity.ActiveReports.Design.Designer arDesigner;

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			this.arDesigner = new GrapeCity.ActiveReports.Design.Designer();
			this.arDesigner.Dock = System.Windows.Forms.DockStyle.Fill;

			this.SuspendLayout();

			this.Controls.Add( this.arDesigner );

			this.arDesigner.ToolBoxItem = null;
			this.arDesigner.Load += new System.EventHandler( this.arDesigner_Load );
			this.arDesigner.SelectionChanged += new GrapeCity.ActiveReports.Design.SelectionChangedEventHandler( this.arDesigner_SelectionChanged );
			this.arDesigner.MouseDown += new System.Windows.Forms.MouseEventHandler( this.arDesigner_MouseDown );
			this.arDesigner.ContextMenuOpen += new GrapeCity.ActiveReports.Design.ContextMenuOpenEventHandler( this.arDesigner_ContextMenuOpen );
			this.arDesigner.LayoutChanged += new GrapeCity.ActiveReports.Design.LayoutChangedEventHandler( this.arDesigner_LayoutChanged );
			this.arDesigner.EditModeExit += new GrapeCity.ActiveReports.Design.EditModeExitEventHandler( this.arDesigner_EditModeExit );

			this.ResumeLayout( false );
			this.PerformLayout();
		}

		#endregion
	}
}
