/*
 * Event data with a Cancel flag that handlers may set.
 */
using System;

namespace Autodesk.RenreDex.ReportControls
{
  public sealed class ContextMenuOpenArgs : EventArgs
  {
    public bool Cancel { get; set; }
  }
}
