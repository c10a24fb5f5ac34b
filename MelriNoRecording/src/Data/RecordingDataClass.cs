/*
 * Holds all data arrays of one recording, sized from the owning RecordingClass metadata: a time
 * axis, a state array and one value container per channel. CreateDataElements must run before
 * time, state or channels are used, since they start null; ReadFromXml calls it itself.
 * WriteToXml, ReadFromXml and ExtractToXml each walk time, state and channels in that order inside
 * a Data element. For overlay recordings, channels past BaseChannelCount get their own record
 * count, and FinishOverlay trims everything to a shared length. Extraction reads the range set by
 * SetExtractRange.
 */
using System;
using System.Collections.Generic;
using MelriNo.Io;

namespace MelriNo.Recording.Data  {
  /// <summary>記録データ</summary>
  public class RecordingDataClass {

    /// <summary>時刻データ</summary>
    protected TimeDataClass time;

    /// <summary>ステートデータ</summary>
    protected StateDataClass state;

    /// <summary>チャネルごとの記録データ</summary>
    protected List<ChannelDataClass> channels;

    public readonly RecordingClass Recording;

    /// <summary>コンストラクタ</summary>
    /// <param name="recording">記録クラス</param>
    public RecordingDataClass(RecordingClass recording) {
      this.Recording = recording;
    }

    public TimeDataClass Time {
      get { return this.time; }
    }

    public StateDataClass State {
      get { return this.state; }
    }

    public ChannelDataClass GetChannel(int index) {
      return this.channels[index];
    }

    public void AddChannel() {
      // Uses the metadata at index ChannelCount - 1, so the new channel's metadata must already be
      // added to MetaData. The new channel is sized with RecordCount.
      ChannelMetaDataClass chMeta = this.Recording.MetaData.GetChannel(this.Recording.MetaData.Common.ChannelCount - 1);
      ChannelDataClass ch =new ChannelDataClass(chMeta.DataType, this.Recording.MetaData.Common.RecordCount, chMeta.Decimals, this.Recording.MetaData.Common.HasMinMaxValues);
      this.channels.Add(ch);
    }

    public void DeleteChannel(int channelNumber) {
      // Later channels move down one index, which changes which flag in an extract array refers to
      // them.
      this.channels.RemoveAt(channelNumber);
    }
    /// <summary>データ格納場所を確保する</summary>
		/// <remarks>
		/// 事前にMetaDataのインスタンスに時刻と値とステートの種類を設定させている
		/// 必要がある
		/// </remarks>
    public virtual void CreateDataElements() {
      // 記録数
      int count = this.Recording.MetaData.Common.RecordCount;
      // 記録チャネル数
      int channelCount = this.Recording.MetaData.Common.ChannelCount;
      // 記録　時刻　データ生成
      TimeMetaDataClass timeMeta = this.Recording.MetaData.Time;
      // None makes time plain record offsets, Isochronous computes times from tick spacing, and
      // TimeStamps stores stamps.
      if (timeMeta.Notation == TimeNotationEnum.None) {
        this.time = new NumberDataClass(count, timeMeta.RecordNumberAtZero);
      }
      else if (timeMeta.Notation == TimeNotationEnum.Isochronous) {
        this.time = new IsochronousDataClass(count, timeMeta.TicksPerSample, timeMeta.RecordNumberAtZero);
      }
      else if (timeMeta.Notation == TimeNotationEnum.TimeStamps) {
        // The stamp container width follows the time metadata data type, Int32 or Int64.
        if (timeMeta.DataType == RecordingDataTypeEnum.Int32) {
          this.time = new TimeStamp32DataClass(count, timeMeta.TicksPerSample);
        }
        else if (timeMeta.DataType == RecordingDataTypeEnum.Int64) {
          this.time = new TimeStamp64DataClass(count, timeMeta.TicksPerSample);
        }
      }
      else {
        throw new System.FormatException("Invalid Combination Time.Notation and Time.DataType");
      }
      // ステート　データ　生成
      if (this.Recording.MetaData.State.Exists) {
        // Without state, a zero-length array is used instead of null. This lets the XML methods
        // call state unconditionally, since StateDataClass writes and reads nothing for length 0.
        this.state = new StateDataClass(count);
      }
      else {
        this.state = new StateDataClass(0);
      }
      // データ格納場所を確保
      this.channels = new List<ChannelDataClass>(channelCount);
      for (int i = 0; i < channelCount; i++) {
        int recCount = count;
        // For an overlay recording, channels from BaseChannelCount on get OverlayRecordCount
        // records. For example, with BaseChannelCount 4, channel 5 is sized by the overlay count.
        OverlayRecordingClass overlay = this.Recording as OverlayRecordingClass;
        if (overlay != null) {
          if (!(i < overlay.BaseChannelCount)) {
            recCount = overlay.OverlayRecordCount;
          }
        }
        ChannelMetaDataClass channelMeta = this.Recording.MetaData.GetChannel(i);
        this.channels.Add(new ChannelDataClass(channelMeta.DataType, recCount, channelMeta.Decimals, this.Recording.MetaData.Common.HasMinMaxValues));
      }
      
    }

    /// <summary>記録データが重複した場合の調整</summary>
    /// <param name="base0">ベースになる記録の配列番目</param>
    /// <param name="ovl0">オーバーラップされた記録の配列番目</param>
    /// <param name="count">重複分として使用された末尾からの数</param>
    public void FinishOverlay(int base0, int ovl0, int count) {
      // Does nothing for a recording that is not an overlay.
      OverlayRecordingClass ovlRec = this.Recording as OverlayRecordingClass;
      if (ovlRec != null) {
          // Time and base channels keep count records from base0, while overlay channels keep them
          // from ovl0, so all end with length count. For example, base0 10, ovl0 0 and count 500
          // keep base records 10 to 509 and overlay records 0 to 499.
          this.time.Adjust(base0, count);
        for (int i = 0; i < this.channels.Count; i++) {
          if (i < ovlRec.BaseChannelCount) {
            this.channels[i].Adjust(base0, count);
          }
          else {
            this.channels[i].Adjust(ovl0, count);
          }
        }
      }
    }

    public override string ToString() {
      return "RecordingData";
    }

    /// <summary>XMLへの書き出し</summary>
    /// <param name="writer">書き出し先</param>
    public void WriteToXml(XmlWriterClass writer) {
      writer.WriteStartElement("Data");

      #region 時刻要素の出力
      this.time.WriteToXml(writer);
      #endregion

      #region ステート要素の出力
      state.WriteToXml(writer);
      #endregion

      #region チャネル要素の出力
      foreach (ChannelDataClass chData in this.channels) {
        chData.WriteToXml(writer);
      }
      #endregion

      writer.WriteEndElement();
    }

    /// <summary>XMLからのデータの読み込み</summary>
    /// <param name="reader">読み込み元</param>
    /// <remarks>
		/// 各記録要素をデータインスタンスを生成した上で読み込みする。
		/// </remarks>
    public void ReadFromXml(XmlReaderClass reader) {

      // データ要素格納場所の確保
      this.CreateDataElements();
      // Elements are read in the same order WriteToXml writes them, into containers just built
      // from metadata, so metadata must be loaded first.
      reader.ReadStartElement("Data");
      #region 時刻要素の読み込み
      this.time.ReadFromXml(reader);
      #endregion

      #region ステート要素の読み込み
      state.ReadFromXml(reader);
      #endregion

      #region チャネル要素の読み込み

      foreach (ChannelDataClass chData in this.channels) {
        chData.ReadFromXml(reader);
      }
      #endregion
      reader.ReadEndElement();
    }

    /// <summary>
    /// Stores the range and channel flags that ExtractToXml reads. The flags array is indexed by
    /// channel position and needs an entry for each channel.
    /// </summary>
    public void SetExtractRange(int startIndex, int recordCount, bool[] channels) {
      this.extractStartIndex = startIndex;
      this.extractRecordCount = recordCount;
      this.extractChannels = channels;
    }

    private bool[] extractChannels;
    private int extractStartIndex;
    private int extractRecordCount;

    /// <summary>
    /// SetExtractRange must be called first, since extractChannels is null until then. Time and
    /// state take the same record range, and only flagged channels are written.
    /// </summary>
    public void ExtractToXml(XmlWriterClass writer) {
      writer.WriteStartElement("Data");

      #region 時刻要素の出力
      this.time.ExtractToXml(writer, extractStartIndex, extractRecordCount);
      #endregion

      #region ステート要素の出力
      state.ExtractToXml(writer, extractStartIndex, extractRecordCount);
      #endregion

      #region チャネル要素の出力
      for (int i = 0; i < this.channels.Count; i++) {
        if (this.extractChannels[i]) {
          this.channels[i].ExtractToXml(writer, this.extractStartIndex, this.extractRecordCount);
        }
      }
      #endregion

      writer.WriteEndElement();
    
    }

  }
}
