/*
 * Two dialogs for a test bench device. ChannelStatisticDialogClass draws two picture boxes from a
 * shared statistic object. The first is a table with a header row and one row per channel across
 * twelve columns. The second is a scrollable list for the selected channel, showing each recorded
 * value with its count and a bar for its share of all entries. Both boxes are repainted together
 * whenever the statistic changes, the scroll bar moves, the page resizes or a table row is
 * clicked. Footer buttons copy, reset and start or stop logging. FunctionParameterDialogClass asks
 * for one parameter text and validates it before the dialog may close with Ok.
 */
using System;
using System.Collections.Generic;
using MelriNo;
using MelriNo.Forms;
using MelriNo.Io;
using MelriNo.Hsi.Device.Forms;
using System.Windows.Forms;
using MelriNo.Graphic;

namespace MelriNo.Hsi.Device.TestBench.Forms
{  
    /// <summary>
    /// Dialog for channel statistik viewing.
    /// </summary>
    public class ChannelStatisticDialogClass : DeviceDialogClass
  {
    /// <summary>
    /// Holds both picture boxes, which RefreshPage repaints by the names given when they were
    /// inserted.
    /// </summary>
    PageClass page;
    IList<InputValueClass> channelList;
    ChannelStatisticDataClass statistic;
    VScrollBar vScrollBar;
    /// <summary>
    /// One-based table row of the channel shown in the diagram, because row 0 is the header; row n
    /// maps to dictionary index n - 1.
    /// </summary>
    int selectedRow = 1;
    /// <summary>
    /// Set by the table paint and read by OnMouseClick to turn a click position into a row, so it
    /// is zero until the table has been painted once.
    /// </summary>
    int statisticRowHeight = 0;

    /// <summary>
    /// The four user footer slots are mapped to the dialog's own buttons and compared against in
    /// FooterButtonClickEvent.
    /// </summary>
    const FooterButtonEnum ClipboardButton = FooterButtonEnum.User1;
    const FooterButtonEnum ResetButton = FooterButtonEnum.User2;
    const FooterButtonEnum StartLogButton = FooterButtonEnum.User3;
    const FooterButtonEnum StopLogButton = FooterButtonEnum.User4;

    /// <summary>
    /// C'tor.
    /// </summary>
    /// <param name="name">Name</param>
    /// <param name="device">HSI device</param>
    public ChannelStatisticDialogClass( string name, DeviceClass device, ChannelStatisticDataClass statistic ) : base(name, device, true)
    {
      this.statistic = statistic;
      BaseDialog.Header.Caption = Texts.ChannelStatistic;
      BaseDialog.Form.Text = Texts.ChannelStatistic;

      page = new PageClass("ChannelStatistic", Texts.ChannelStatistic, 1);

      // SetChannelName pairs this list with the statistic's dictionaries by position, so it must
      // be assigned first.
      channelList = this.Device.TestBenchManager.GetInputChannels();

      SetChannelName();

      // Each channel row and the header get 25 px, plus 20 px margin; for 4 channels that is (4 +
      // 1) * 25 + 20 = 145.
      PictureBox sPicture = page.InsertPictureBox("StatisticPictureBox", 620, (statistic.ChannelDictionaryList.Count+1)*25+20);
      page.Stretch();
      page.AddPaintEvent(new PagePaintEventHandler(StatisticPictureBoxPaintEvent));

      page.InsertStretchedDivider();
      PictureBox sDiagramPicture = page.InsertPictureBox("StatisticDiagramPictureBox", 620, 250);
      page.Stretch();
      page.AnchorVertical();

      // Docked inside the diagram box and hidden until the diagram paint finds more values than
      // fit.
      vScrollBar = new VScrollBar();
      vScrollBar.Dock = DockStyle.Right;
      vScrollBar.ValueChanged += new EventHandler(ScrollbarValueChanged);
      vScrollBar.Visible = false;
      sDiagramPicture.Controls.Add( vScrollBar );

      page.AddPaintEvent(new PagePaintEventHandler(StatisticDiagramPictureBoxPaintEvent));
      page.AddResizeEvent(new PageEventHandler(OnResize));

      BaseDialog.PageBox.Add(page);

      BaseDialog.Footer.InsertApplicationSpecificButton( Texts.CopyToClipboard, ClipboardButton );
      BaseDialog.Footer.InsertApplicationSpecificButton( Texts.Reset, ResetButton );
      BaseDialog.Footer.InsertApplicationSpecificButton( Texts.StartLog, StartLogButton );
      BaseDialog.Footer.InsertApplicationSpecificButton( Texts.StopLog, StopLogButton );
      //disable stop log for start state
      BaseDialog.Footer.SetEnabled( StopLogButton, false );
      BaseDialog.Footer.InsertStandardButton( FooterButtonEnum.Close );

      BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClickEvent);
      // Removed again in FormClosedEvent so the statistic no longer calls into the closed dialog.
      statistic.StatisticChanged += new EventHandler(StatisticChangeEvent);
      BaseDialog.Form.FormClosed += new FormClosedEventHandler(FormClosedEvent);
      sPicture.MouseClick += new MouseEventHandler(OnMouseClick);
    }
    #region methods

    private void SetChannelName()
    {
      // A null list leaves names unset; the loop is bounded by the statistic's count and indexes
      // channelList with the same positions.
      if ( channelList != null )
      {
        for ( int i = 0; i < statistic.ChannelDictionaryList.Count; i++ )
        {
          statistic.SetChannelNames( i, channelList[i].Caption );
        }
      }
    }

    #endregion
    #region events

    private void ScrollbarValueChanged(object sender, EventArgs e)
    {
      RefreshPage();
    }

    private void OnResize(PageClass sender, PageEventArgs e)
    {
      RefreshPage();
    }

    void OnMouseClick( object sender, MouseEventArgs e )
    {
      float height = (float)e.Y;
      // Integer division maps the click to a row: with a row height of 28, y = 60 gives row 2, the
      // second channel; header clicks and clicks past the last row keep the old selection, but the
      // page still refreshes.
      int row = (int)(height / statisticRowHeight);
      if (row > 0 && row <= statistic.ChannelDictionaryList.Count)
        selectedRow = row;

      RefreshPage();
    }

    void StatisticDiagramPictureBoxPaintEvent(PageClass sender, PagePaintEventArgs e)
    {
      int pictureIndex = selectedRow - 1;      
      int colWidth = 77;
      int rowHeight = 15;
      // Gives 7 px, used as right padding inside a cell and as the gap between data rows.
      int xSpace = rowHeight / 2;
      RectangleStruct rect = new RectangleStruct(0, 0, colWidth, rowHeight);

      e.Canvas.ForeGroundColor = (uint)ColorEnum.Black;

      // Sorting lists the recorded values in ascending order, independent of dictionary order.
      List<int> keys = new List<int>(statistic.ChannelDictionaryList[pictureIndex].Keys);
      keys.Sort();
      // One line per value plus the header, so the scroll maximum equals keys.Count.
      int keyCounter = keys.Count + 1;

      vScrollBar.Minimum = 0;
      vScrollBar.Maximum = keyCounter - 1;
      // Rows of 22 px (15 + 7) that fit, plus one; a 250 px canvas gives 12.
      int maxRows = (int)(e.Canvas.Height / (rowHeight + xSpace) + 1);
      // The page step is all rows but the header and the partial last one, 10 in that example; it
      // is assigned only when it differs.
      if(vScrollBar.LargeChange != maxRows - 2)
        vScrollBar.LargeChange = maxRows - 2;
      // With no recorded values nothing is drawn, not even the header.
      if (keys.Count > 0)
      {
        for (int i = 0; i < maxRows; i++)
        {
          if (i == 0)
          {
            //tabellen header
            for (int j = 0; j < 3; j++)
            {
              string text = "";
              switch (j)
              {
                case 0:
                  text = Texts.Value;
                  break;
                case 1:
                  text = Texts.Count;
                  break;
                case 2:
                  text = Texts.Amount + "  " + Texts.MeasurmentCount + ": " + statistic.EntryCount.Format(); ;
                  break;
              }
              // Text is right-aligned in its 77 px column with xSpace padding; the third header is
              // left-aligned because it runs into the bar area.
              int xPos = (int)(rect.Left + rect.Width - (e.Canvas.GetTextWidth(text) + xSpace));
              int yPos = (int)(rect.Top + rowHeight / 2 - (int)e.Canvas.GetTextHeight() / 2);
              if(j == 2)
                xPos = (int)rect.Left;
              e.Canvas.DrawText(xPos, yPos, text);
              rect.Left += colWidth;
            }
            rect.Left = 0;
            // The header advances only rowHeight, while data rows advance rowHeight + xSpace.
            rect.Top += rowHeight;
          }
          else
          {
            // The scroll value offsets the key index: with Value 3, the first data line shows
            // keys[3]; lines past the last key are left empty.
            int index = i - 1 + vScrollBar.Value;
            if (index < keyCounter - 1)
            {
              for (int j = 0; j < 3; j++)
              {
                string text = "";
                switch (j)
                {
                  case 0:
                    text = keys[index].Format();
                    break;
                  case 1:
                    text = statistic.ChannelDictionaryList[pictureIndex][keys[index]].Format();
                    break;
                }
               
                // With no entries only the value column is written; column 2 never has text.
                if (statistic.EntryCount != 0 || j == 0 || i == 0)
                {
                  int xPos = (int)(rect.Left + rect.Width - (e.Canvas.GetTextWidth(text) + xSpace));
                  int yPos = (int)(rect.Top + rowHeight / 2 - (int)e.Canvas.GetTextHeight() / 2);
                  e.Canvas.DrawText(xPos, yPos, text);
                }

                // The third column draws a bar instead of text, stretching to 21 px short of the
                // canvas's right edge.
                if (j == 2)
                {
                  RectangleStruct rect2 = new RectangleStruct(rect.Left, rect.Top, e.Canvas.Width - rect.Left - 21, rowHeight);
                  // Share of all entries: a count of 5 with EntryCount 20 gives a bar value of
                  // 0.25.
                  float value = (float)statistic.ChannelDictionaryList[pictureIndex][keys[index]] / statistic.EntryCount;
                  e.Canvas.DrawValueBar(rect2, value);
                }

                rect.Left += colWidth;
              }
            }
            // The scroll bar shows only when there are more values than one page step.
            if (vScrollBar.LargeChange < vScrollBar.Maximum)
              vScrollBar.Visible = true;
            else
              vScrollBar.Visible = false;
            rect.Left = 0;
            rect.Top += rowHeight + xSpace;
          }
        }
      }
    }

    void StatisticPictureBoxPaintEvent( PageClass sender, PagePaintEventArgs e )
    {
      // Twelve equal columns of at least 50 px; a 621 px canvas gives 620 / 12 = 51.
      int colWidth = Math.Max( 50, (int)((e.Canvas.Width - 1) / 12) );
      // The height is split between the header and the channels: 145 px with 4 channels gives 144
      // / 5 = 28, stored for click mapping.
      statisticRowHeight = (int)((e.Canvas.Height - 1) / (statistic.ChannelDictionaryList.Count + 1));
      int xSpace = statisticRowHeight / 10;     
      RectangleStruct rect = new RectangleStruct(0, 0, colWidth, statisticRowHeight);


      e.Canvas.ForeGroundColor = (uint)ColorEnum.Black;

      // Drawing is column by column, so rect.Top is reset after each column and rect.Left
      // advances.
      for (int col = 0; col < 12; col++)
      {
        for (int row = 0; row <= statistic.ChannelDictionaryList.Count; row++)
        {
          string text = "";
          // The header row and the name column are filled grey, and the selected channel row gets
          // a highlight fill before the cell border is drawn.
          if (row == 0 || col == 0)
          {
            e.Canvas.ForeGroundColor = 0xBABABAu;
            e.Canvas.Fill(rect);
            e.Canvas.ForeGroundColor = (uint)ColorEnum.Black;
          }
          else if (row == selectedRow)
          {
            e.Canvas.ForeGroundColor = 0x1E90FFu;
            e.Canvas.Fill(rect);
            e.Canvas.ForeGroundColor = (uint)ColorEnum.Black;
          }

          e.Canvas.DrawRectangle(rect);

          // Without entries only captions and channel names appear; the value cells stay empty.
          if (statistic.EntryCount != 0 || col == 0 || row == 0)
          {
            text = SetTextToDraw(col, row);
            int xPos = (int)(rect.Left + rect.Width - (e.Canvas.GetTextWidth(text) + xSpace));
            int yPos = (int)(rect.Top + statisticRowHeight / 2 - (int)e.Canvas.GetTextHeight() / 2);
            e.Canvas.DrawText(xPos, yPos, text);
          }
          rect.Top += statisticRowHeight;
        }
        rect.Top = 0;
        rect.Left += colWidth;
      }
    }

    void StatisticChangeEvent(object sender, EventArgs e)
    {
      RefreshPage();
    }

    void FormClosedEvent(object sender, FormClosedEventArgs e)
    {
      // Removing a new delegate instance works because delegates with the same target and method
      // compare equal.
      statistic.StatisticChanged -= new EventHandler(StatisticChangeEvent);
    }

    void RefreshPage()
    {
      page.Refresh("StatisticPictureBox");
      page.Refresh("StatisticDiagramPictureBox");
    }

    void FooterButtonClickEvent(FooterClass sender, FooterEventArgs e)
    {
      if ( e.Button == FooterButtonEnum.Close )
      {
        BaseDialog.Close();
      }
      else if ( e.Button == ClipboardButton )
      {
        Clipboard.SetText( statistic.ToString() );
      }
      else if ( e.Button == ResetButton )
      {
        // Refreshed at once so the cleared values appear.
        statistic.Reset();
        this.RefreshPage();
      }
      else if ( e.Button == StartLogButton )
      {
        // Start and Stop are enabled alternately, so only one logging run can be started at a
        // time.
        Device.TestBenchManager.StartLog();
        BaseDialog.Footer.SetEnabled( StartLogButton, false );
        BaseDialog.Footer.SetEnabled( StopLogButton, true );
      }
      else if ( e.Button == StopLogButton )
      {
        Device.TestBenchManager.StopLog();
        // The save prompt follows the stop; a cancelled or empty path skips saving, but the
        // buttons are still switched back.
        PathClass path = StandardWindows.PromptForSave( @".\ChannelLog.txt", "txt", "txt-Datei (*.txt)|*.txt" );
        if ( ! PathClass.IsNullOrEmpty( path ) )
        {
          Device.TestBenchManager.SaveLog( path );
        }
        BaseDialog.Footer.SetEnabled( StartLogButton, true );
        BaseDialog.Footer.SetEnabled( StopLogButton, false );
      }
    }

    /// <summary>
    /// Returns the text for one table cell: row 0 takes the column caption from the statistic, and
    /// other rows take the channel value at index row - 1 for the column.
    /// </summary>
    private string SetTextToDraw(int col, int row)
    {
      string text = "";

      if (row == 0)
      {
        text = this.statistic.GetCaption(col);
      }
      else
      {
        int index = row - 1;
        switch (col)
        {
          case 0:
            text = statistic.GetChannelName(index);
            break;
          case 1:
            text = statistic.GetCurrnetValue(index).Format();
            break;
          case 2:
            text = statistic.GetMinValue(index).Format();
            break;
          case 3:
            text = statistic.GetMaxValue(index).Format();
            break;
          case 4:
            // Average, absolute deviation and variance are shown with two decimals; the other
            // values use default formatting.
            text = statistic.GetAverageValue(index).Format(2);
            break;
          case 5:
            text = statistic.GetMostCommonValue(index).Format();
            break;
          case 6:
            text = statistic.GetMedian(index).Format();
            break;
          case 7:
            text = statistic.GetFirstQuartil(index).Format();
            break;
          case 8:
            text = statistic.GetThirdQuartil(index).Format();
            break;
          case 9:
            text = statistic.GetRange(index).Format();
            break;
          case 10:
            text = statistic.GetMiddleAbsoluteDeviation(index).Format(2);
            break;
          case 11:
            text = statistic.GetStandardVariance(index).Format(2);
            break;
        }
      }
      return text;
    }

    #endregion
  }

  /// <summary>
  /// Dialog for function parameter writing.
  /// </summary>
  public class FunctionParameterDialogClass : ManagedDialogClass
  {
    PageClass page;
    FunctionClass function;

    /// <summary>
    /// C'tor.
    /// </summary>
    /// <param name="name">Name</param>
    /// <param name="function">Function</param>
    public FunctionParameterDialogClass( string name, FunctionClass function )
      : base( name )
    {
      this.function = function;
      BaseDialog.Header.Caption = Texts.FunctionParameterDialogCaption;

      // The page shows the function caption, its parameter type, the input box and, when needed, a
      // decimal hint.
      page = new PageClass("", "", 2);
      page.InsertCaptionLabel("", string.Format( Texts.FunctionParameterCaption, function.Caption ));
      page.Stretch();

      page.InsertCaptionLabel("", string.Format( "({0})", function.ParamType.Text() ));

      page.InsertTextBox("FunctionParameterTextBox", "", 20);

      // The hint appears only for parameters that take decimals.
      if ( function.ParamDecimals > 0 )
      {
        page.InsertCaptionLabel("hint", string.Format( Texts.DecimalHintMask, function.ParamDecimals ));
      }
      page.Stretch();

      BaseDialog.PageBox.Add(page);

      BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Ok);
      BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Cancel);

      BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
    }

    #region events

    /// <summary>
    /// On Ok the text is validated by the function: a valid text is stored in Parameter, while an
    /// invalid one marks the box with the error and clears CloseDialog so the dialog stays open;
    /// Cancel leaves Parameter untouched.
    /// </summary>
    void FooterButtonClick(FooterClass sender, FooterEventArgs e)
    {
      if (e.Button == FooterButtonEnum.Ok)
      {
        string text = page.GetText("FunctionParameterTextBox");
        ResultClass result = function.ValidateParameter( text );
        if ( (bool)result )
        {
          Parameter = text;
        }
        else
        {
          page.SetError( "FunctionParameterTextBox", "", result.ErrorMessage );
          e.CloseDialog = false;
        }
      }
    }

    #endregion
    #region public properties
    /// <summary>
    /// Null until Ok is pressed with a valid text, so callers should read it only after an Ok
    /// result.
    /// </summary>
    public string Parameter { get; private set; }
    #endregion
    #region public methods

    /// <summary>Opens dialog modal.</summary>
    /// <returns>Dialog box result code</returns>
    public MessageResultEnum ShowModal()
    {
      // Blocks until the dialog closes; Parameter holds the entered text only when the result is
      // Ok.
      return BaseDialog.ShowModal();
    }
    #endregion
  }
}
