/*
 * Data-less element whose linked section id is its AdditionalInfo; never shown in group output.
 */
using System;

using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
  public class LinkElementClass : NoDataElementClass
  {
    public Int32 LinkedSectionId
    {
      get { return this.AdditionalInfo; }
    }

    public override Boolean HiddenInGroup
    {
      get { return true; }
    }
  }
}
