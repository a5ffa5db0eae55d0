/*
 * Wraps an ActiveReports section-report designer in a user control. Almost every property and
 * method forwards to the inner designer created in the partial's InitializeComponent, and the
 * wrapper's own enums are cast to the library's enums by numeric value. Events from the inner
 * designer reach callers through public delegate fields, and a context-menu cancel flows back the
 * other way. Selection data is exposed both live, through the selection view, and as a list of
 * names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Design;
using System.Xml;

using GrapeCity.ActiveReports;

using GrapeCity.ActiveReports.Export.Excel;
using GrapeCity.ActiveReports.Export.Html;
using GrapeCity.ActiveReports.Export.Image;
using GrapeCity.ActiveReports.Export.Pdf;
using GrapeCity.ActiveReports.Export.Word;
using GrapeCity.ActiveReports.Export.Xml;

using GrapeCity.ActiveReports.Design;

namespace Autodesk.RenreDex.ReportControls
{
	#region Designer control

	public partial class Designer : UserControl
	{
		public Designer()
		{
			InitializeComponent();
			// This must come after InitializeComponent, because arDesigner is null until that call
			// creates it.
			Selection = new _InternalSelection( arDesigner );
		}

		#region Properties

		#region NonBrowsable

		public new string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
				// Keeps the inner designer's name distinct from the wrapper's own name.
				arDesigner.Name = value + "Wrapped";
			}
		}

		/// <summary>
		/// A read-only view whose indexer and Count read the inner designer's selection at each
		/// call, so it reflects later selection changes and is not a snapshot.
		/// </summary>
		[Obsolete( "Internal class, use the Designer.Selection field to access designer selection data instead" )]
		public sealed class _InternalSelection
		{
			private readonly GrapeCity.ActiveReports.Design.Designer _design;

			/// <summary>
			/// Keeps code outside the class from creating a view with no designer; the internal
			/// constructor below is the one in use.
			/// </summary>
			private _InternalSelection() {}
			internal _InternalSelection( GrapeCity.ActiveReports.Design.Designer design )
			{
				_design = design;
			}

			public object this[ int index ]
			{
				get
				{
					return _design.Selection[ index ];
				}
			}

			public int Count
			{
				get
				{
					return _design.Selection.Count;
				}
			}
		}

		public new Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
				arDesigner.Size = value;
			}
		}

		#endregion

		#region Other

		public bool DrawGrid
		{
			get
			{
				return arDesigner.DrawGrid;
			}
			set
			{
				arDesigner.DrawGrid = value;
			}
		}

		public bool EnableScripting
		{
			get
			{
				return arDesigner.EnableScripting;
			}
			set
			{
				arDesigner.EnableScripting = value;
			}
		}

		public bool LockControls
		{
			get
			{
				return arDesigner.LockControls;
			}
			set
			{
				arDesigner.LockControls = value;
			}
		}

		public bool ReportTabsVisible
		{
			get
			{
				return arDesigner.ReportTabsVisible;
			}
			set
			{
				arDesigner.ReportTabsVisible = value;
			}
		}

		public bool ShowDataSourceIcon
		{
			get
			{
				return arDesigner.ShowDataSourceIcon;
			}
			set
			{
				arDesigner.ShowDataSourceIcon = value;
			}
		}

		/// <summary>
		/// Write-only. Null is passed through as null, which clears the inner designer's toolbox.
		/// </summary>
		public Toolbox Toolbox
		{
			set
			{
				this.arDesigner.Toolbox = value?.arToolbox;
			}
		}

		public PropertyGrid PropertyGrid
		{
			get
			{
				return arDesigner.PropertyGrid;
			}
			set
			{
				arDesigner.PropertyGrid = value;
			}
		}

		/// <summary>
		/// The cast is by underlying value, so each member of this enum must equal the library
		/// member of the same meaning.
		/// </summary>
		public MeasurementUnits DesignerUnits
		{
			set
			{
				this.arDesigner.DesignerUnits = (GrapeCity.ActiveReports.Design.MeasurementUnits)value;
			}
		}

		/// <summary>
		/// Read-only; a report is put in place through LoadReport or NewReport.
		/// </summary>
		public SectionReport Report
		{
			get
			{
				// The cast throws if the loaded report is not a section report. Reads of the same
				// report share one wrapper.
				return SectionReport.TryCast((GrapeCity.ActiveReports.SectionReport)this.arDesigner.Report);
			}
		}

		#endregion

		#endregion

		#region Main Methods

		public void ExecuteAction(DesignerAction action)
		{
			this.arDesigner.ExecuteAction((GrapeCity.ActiveReports.Design.DesignerAction)action);
		}

		/// <summary>
		/// Each requested strip is cast by value and the arrays come back from the library. Calling
		/// with no arguments passes an empty array, and a null array makes Select throw
		/// ArgumentNullException.
		/// </summary>
		public ToolStrip[] CreateToolStrips(params DesignerToolStrips[] strips)
		{
			var list = strips.Select<DesignerToolStrips, GrapeCity.ActiveReports.Design.DesignerToolStrips>(e => (GrapeCity.ActiveReports.Design.DesignerToolStrips)e).ToArray();
			return this.arDesigner.CreateToolStrips(list);
		}

		public void LoadReport(XmlReader reader, DesignerReportType type)
		{
			this.arDesigner.LoadReport(reader, (GrapeCity.ActiveReports.Design.DesignerReportType)type);
		}

		public bool QueryActionEnabled(DesignerAction action)
		{
			return this.arDesigner.QueryActionEnabled((GrapeCity.ActiveReports.Design.DesignerAction)action);
		}

		public void SaveReport(XmlWriter writer)
		{
			this.arDesigner.SaveReport(writer);
		}

		#endregion

		#region Events Methods

		/// <summary>
		/// These are fields rather than events, so a caller adds a handler with +=, while =
		/// replaces every handler already attached.
		/// </summary>
		public EventHandler DesignerLoad;
		public EventHandler SelectionChanged;

		public System.EventHandler LayoutChanged;
		public System.EventHandler EditModeExit;

		public System.Windows.Forms.MouseEventHandler DesignerMouseDown;
		public ContextMenuOpenEventHandler ContextMenuOpen;

		public bool EnablePreview
		{
			get
			{
				return this.arDesigner.EnablePreview;
			}
			set
			{
				this.arDesigner.EnablePreview = value;
			}
		}

		public bool IsDirty
		{
			get
			{
				return this.arDesigner.IsDirty;
			}
			set
			{
				this.arDesigner.IsDirty = value;
			}
		}

		/// <summary>
		/// Drops the inner designer's undo history, so edits made before this call can no longer be
		/// undone.
		/// </summary>
		public void UndoManagerClear()
		{
			this.arDesigner.UndoManager.Clear();
		}

		public _InternalSelection Selection;

		/// <summary>
		/// Builds a new list on each read, in selection order. Sections, controls and fields give
		/// their Name, parameters give their Key, and a report gives its Document.Name. Items of
		/// any other type are skipped, so the count can be less than Selection.Count.
		/// </summary>
		public List<string> SelectionItems
		{
			get
			{
				List<string> items = new List<string>();

				foreach( var item in this.arDesigner.Selection )
				{
					if( item is GrapeCity.ActiveReports.SectionReportModel.Section section )
					{
						items.Add( section.Name );
					}
					else
					if( item is GrapeCity.ActiveReports.SectionReportModel.ARControl control )
					{
						items.Add( control.Name );
					}
					else
					if( item is GrapeCity.ActiveReports.Data.Field field )
					{
						items.Add( field.Name );
					}
					else
					if( item is GrapeCity.ActiveReports.SectionReportModel.Parameter parameter )
					{
						items.Add( parameter.Key );
					}
					else
					if( item is GrapeCity.ActiveReports.SectionReport sectionReport )
					{
						items.Add( sectionReport.Document.Name );
					}
				}

				return items;
			}
		}

		private void arDesigner_Load( object sender, EventArgs e )
		{
			DesignerLoad?.Invoke( sender, e );
		}

		/// <summary>
		/// The library handler has no parameters, so the inner designer is sent as the sender along
		/// with empty args.
		/// </summary>
		private void arDesigner_SelectionChanged()
		{
			SelectionChanged?.Invoke( this.arDesigner, new EventArgs() );
		}

		private void arDesigner_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			DesignerMouseDown?.Invoke( sender, e );
		}

		/// <summary>
		/// Subscribers get fresh args rather than the library's, and only Cancel is copied back.
		/// With no subscriber, e.Cancel takes whatever a new ContextMenuOpenArgs holds.
		/// </summary>
		private void arDesigner_ContextMenuOpen( object sender, GrapeCity.ActiveReports.Design.ContextMenuOpenArgs e )
		{
			var args = new ContextMenuOpenArgs();
			ContextMenuOpen?.Invoke( sender, args );

			e.Cancel = args.Cancel;
		}

		/// <summary>
		/// The library args are passed unchanged as plain EventArgs, so a subscriber must cast them
		/// to read layout details.
		/// </summary>
		public void arDesigner_LayoutChanged( object sender, GrapeCity.ActiveReports.Design.LayoutChangedArgs e )
		{
			this.LayoutChanged?.Invoke( sender, e );
		}

		public void arDesigner_EditModeExit( object sender, GrapeCity.ActiveReports.Design.EditModeExitEventArgs e )
		{
			this.EditModeExit?.Invoke( sender, e );
		}

		public void NewReport()
		{
			this.arDesigner.NewReport();
		}

		#endregion
	}

	#endregion
}
