using System;

using MelriNo.Io;


namespace MelriNo.Hsi.Device.Sections
{
  /// <summary>
  /// Enthält ListItems, die in eine Liste einsortiert werden
  /// </summary>
  public sealed class ListItemElementClass : NoDataElementClass
  {
    /// <returns>return value</returns>
    public override String ToString()
    {
      return this.Caption;
    }


    /// <summary>
    /// List items are printed through their list, never as their own rows.
    /// </summary>
    public override Boolean HiddenInGroup
    {
      get { return true; }
    }

  }
}
