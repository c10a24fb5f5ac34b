/*
 * Gives the byte width of each recording value type: 4 for Int32 and Single, 8 for Int64 and
 * Double.
 */
using System;
using MelriNo.Io;
namespace MelriNo.Recording.Data {
  public static class DataTypeExtension {
    /// <summary>値データ型のバイト単位でのサイズ</summary>
    /// <returns>サイズバイト</returns>
    public static int Size(this RecordingDataTypeEnum dataType) {
      // An enum value outside the four cases keeps this initial 0 and is returned without an
      // error.
      int size = 0;
      switch (dataType) {
        case RecordingDataTypeEnum.Int32:
          size = 4;
          break;
        case RecordingDataTypeEnum.Int64:
          size = 8;
          break;
        case RecordingDataTypeEnum.Single:
          size = 4;
          break;
        case RecordingDataTypeEnum.Double:
          size = 8;
          break;
      }
      return size;
    }
  }
}
