using System;
using System.Collections.Generic;
using MelriNo.Graphic;
using MelriNo.Forms;
using MelriNo.Hsi.Jobs;

namespace MelriNo.Hsi.Device.Forms
{
    public class MeasuredValuesPageClass
    {
        private int elementCount;
        private int maxLength;
        // Die Grafische Darstellung
        private PageClass page;
        
        // Referenz auf den Parent (Der allgemeine Gerätedialog)
        private DeviceDialogClass parent;

        // Option zum anzeigen der Bars
        private bool showBar = false;
        // Der aktuell anzuzeigende Darstellungsmodus
        // 0 = Tabelle, 1 = 1 Panel, 2 = 2 Panel, 3 = 4 Panel, 4 = 6 Panel, 5 = 8 Panel
        private int currentDisplayKind = 0;
        // welches Panel soll gezeichnet werden
        private int panelToDraw = 0;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="parent">Der Parent-Dialog = allg. Gerätedialog</param>
        public MeasuredValuesPageClass(DeviceDialogClass parent)
        {
            this.parent = parent;
            page = new PageClass("MeasuremendValues", Texts.MvCaption, 7);

            // Dropdown Box der Anzeig-Optionen erzeugen
            page.InsertComboBox("DisplayKindComboBox", "", 25, GetDisplayKindComboBoxEntries());
            page.SetSelectedIndex("DisplayKindComboBox", 0);
            page.AddIndexChangedEvent(DisplayKindComboBoxIndexChanged);

            // Option für die Bar-Anzeige
            page.InsertCheckBox("BarCheckbox", Texts.MvBars, false);
            page.AddCheckedChangedEvent(BarCheckBoxCheckedChanged);



            // Reset-Link (nur wenn Min/Max vorhanden sind)
            if (parent.Device.HasFeatures(FeaturesEnum.HasMinMax))
            {
                page.InsertDivider("", 0);
                page.InsertLinkLabel("Reset", Texts.MvResetMinMax);
                page.AddClickEvent(ResetClicked);
            }

            // Anzeige vor und zurück Link + aktuelle Page
            page.InsertLinkLabel("PreviousLinkLabel", Texts.MvBack);        // "zurück"
            page.AddClickEvent(previousPanel);
            page.SetVisibility("PreviousLinkLabel", false);
            page.InsertCaptionLabel("CurrentPanelLabel", Texts.MvChannelMask + (panelToDraw + 1) + " / " + elementCount);   // "Kanal"
            page.SetVisibility("CurrentPanelLabel", false);
            page.InsertLinkLabel("NextLinkLabel", Texts.MvForward);         // "weiter"
            page.AddClickEvent(nextPanel);
            page.SetVisibility("NextLinkLabel", false);



            page.Stretch();
            page.InsertPictureBox("MeasuremendValuePictureBox", 50, 50);
            page.Stretch();
            page.AnchorVertical();
            page.AddPaintEvent(PagePaintEvent);

        }


        private List<string> GetDisplayKindComboBoxEntries()
        {
            List<string> entries = new List<string>();
            entries.Add(Texts.MvDkTable);   // "Tabelle"
            entries.Add(Texts.MvDk1Panel);  // "1 Panel pro seite"
            entries.Add(Texts.MvDk2Panel);  // "2 Panel pro seite"
            entries.Add(Texts.MvDk4Panel);  // "4 Panel pro seite"
            entries.Add(Texts.MvDk6Panel);  // "6 Panel pro seite"
            entries.Add(Texts.MvDk8Panel);  // "8 Panel pro seite"

            return entries;
        }

        private void nextPanel(PageClass sender, PageEventArgs e)
        {
            if (panelToDraw < elementCount - 1)
               {panelToDraw++;}
            sender.SetText("CurrentPanelLabel", Texts.MvChannelMask + (panelToDraw + 1) + " / " + elementCount);
        }
        private void previousPanel(PageClass sender, PageEventArgs e)
        {
            if (panelToDraw > 0)
               {panelToDraw--;}
            sender.SetText("CurrentPanelLabel", Texts.MvChannelMask + (panelToDraw + 1) + " / " + elementCount);
        }

        /// <summary>
        /// bei Änderung der Anzeigeoptionen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DisplayKindComboBoxIndexChanged(PageClass sender, PageEventArgs e)
        {
            int selectedIndex = page.GetSelectedIndex(e.Name);
            currentDisplayKind = selectedIndex;
            if (currentDisplayKind == 0)
            {
                sender.SetVisibility("PreviousLinkLabel", false);
                sender.SetVisibility("CurrentPanelLabel", false);
                sender.SetVisibility("NextLinkLabel", false);
            }
            else
            {
                sender.SetVisibility("PreviousLinkLabel", true);
                sender.SetVisibility("CurrentPanelLabel", true);
                sender.SetVisibility("NextLinkLabel", true);
            }
        }

        /// <summary>
        /// bei Änderung der Balken-Anzeige-Option
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BarCheckBoxCheckedChanged(PageClass sender, PageEventArgs e)
        {
            showBar = page.GetChecked(e.Name);
        }


        /// <summary>
        /// Die Grafische Darstellung
        /// </summary>
        public PageClass Page
        {
            get {return page; }
        }
        /// <summary>
        /// Der Reset-Min-Max-Link bei der Anzeige der gemess. Größen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResetClicked(PageClass sender, PageEventArgs e)
        {
            parent.Device.MeasuredValues.ResetMinMaxRequest = true;
        }
        
        /// <summary>
        /// Die Anzeige der Messwerte aktualisieren - bzw deren Eigenschaften überprüfen
        /// </summary>
        public void Refresh()
        {
            MeasurementClass measuredValues = parent.Device.MeasuredValues;
            this.elementCount = measuredValues.Count;
            page.Refresh("MeasuremendValuePictureBox");
            page.SetText("CurrentPanelLabel", Texts.MvChannelMask + (panelToDraw + 1) + " / " + elementCount);
        }


        /// <summary>
        /// Zeichnet die Seite
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PagePaintEvent(PageClass sender, PagePaintEventArgs e)
        {
            MeasurementClass measuredValues = parent.Device.MeasuredValues;
            if (MeasurementClass.IsNullOrEmpty(measuredValues))
            {
                e.Canvas.DrawText(10,10,Texts.MvNoMeasuredValuesAvailable);
            }
            else
            {
                if (currentDisplayKind == 0)
                {
                    PaintTable(e.Canvas);
                }
                else if (currentDisplayKind >= 1 && currentDisplayKind <= 5)
                {
                    PanelOrganizer(e.Canvas);
                }
            }
        }
        
        /// <summary>
        /// Wenn die Anzeige als Panel-Anzeige gewünscht ist, wird hier die Page in entsprechende Bereiche eingeteilt.
        /// </summary>
        /// <param name="canvas">Die Grafische Fläche</param>
        private void PanelOrganizer(CanvasClass canvas)
        {
            // Der Abstand zwischen den Panels
            int distance = System.Math.Max((int)(canvas.Height * 0.01), 1);

            // Eine Panel pro Seite
            if (currentDisplayKind == 1)
            {
                RectangleStruct rectangle1 = new RectangleStruct(0, 0, canvas.Width, canvas.Height);
                if (panelToDraw >= 0 && elementCount > panelToDraw)
                { DrawPanel(canvas, panelToDraw, rectangle1); }
            }
            // 2 Panel pro Seite
            else if (currentDisplayKind == 2)
            {
                RectangleStruct rectangle1 = new RectangleStruct(0, 0, canvas.Width / 2 - distance, canvas.Height);
                RectangleStruct rectangle2 = new RectangleStruct(canvas.Width / 2 + distance, 0, canvas.Width / 2 - distance, canvas.Height);
                if (elementCount > panelToDraw)
                { DrawPanel(canvas, panelToDraw, rectangle1); }
                if (elementCount > panelToDraw + 1)
                { DrawPanel(canvas, panelToDraw + 1, rectangle2); }
            }
            // 4 Panel pro Seite
            else if (currentDisplayKind == 3)
            {

                // um vier Panels zu bestimmen muss die Seite in 4 Bereiche aufgetellt werden
                // Dementsprechend werden die Randpunkte bestimmt.
                // Dabei ist der Abstand zwischen den Panels zu berücksichtigen. 
                
                int partialWidth = (int)(canvas.Width / 2);
                int partialHeight = (int)(canvas.Height / 2);

                int partialWidthWithDistance = partialWidth - distance;
                int partialHeightWithDistance = partialHeight - distance;

                RectangleStruct rectangle1 = new RectangleStruct(0, 0, partialWidthWithDistance, partialHeightWithDistance);
                RectangleStruct rectangle2 = new RectangleStruct(partialWidth + distance, 0, partialWidthWithDistance, partialHeightWithDistance);
                RectangleStruct rectangle3 = new RectangleStruct(0, partialHeight + distance, partialWidthWithDistance, partialHeightWithDistance);
                RectangleStruct rectangle4 = new RectangleStruct(partialWidth + distance, partialHeight + distance, partialWidthWithDistance, partialHeightWithDistance);

                if (elementCount > panelToDraw)
                { DrawPanel(canvas, panelToDraw, rectangle1); }
                if (elementCount > panelToDraw + 1)
                { DrawPanel(canvas, panelToDraw + 1, rectangle2); }
                if (elementCount > panelToDraw + 2)
                { DrawPanel(canvas, panelToDraw + 2, rectangle3); }
                if (elementCount > panelToDraw + 3)
                { DrawPanel(canvas, panelToDraw + 3, rectangle4); }

            }
            // 6 Panel pro Seite
            else if (currentDisplayKind == 4)
            {
                // um sechs Panels zu bestimmen muss die Seite in 6 Bereiche aufgetellt werden
                // Dementsprechend werden die Randpunkte bestimmt.
                // Dabei ist der Abstand zwischen den Panels zu berücksichtigen. 
                
                int partialWidth = (int)(canvas.Width / 2);
                int partialHeight = (int)(canvas.Height / 3);


                int partialWidthWithDistance = partialWidth - distance;
                int partialHeightWithDistance = partialHeight - distance;

 
                RectangleStruct rectangle1 = new RectangleStruct(0, 0,
                    partialWidthWithDistance, partialHeightWithDistance);
                RectangleStruct rectangle2 = new RectangleStruct(partialWidth + distance, 0,
                    partialWidthWithDistance, partialHeightWithDistance);

                RectangleStruct rectangle3 = new RectangleStruct(0, partialHeight + distance,
                    partialWidthWithDistance, partialHeightWithDistance);
                RectangleStruct rectangle4 = new RectangleStruct(partialWidth + distance, partialHeight + distance,
                    partialWidthWithDistance, partialHeightWithDistance);

                RectangleStruct rectangle5 = new RectangleStruct(0, partialHeight * 2 + distance,
                    partialWidthWithDistance, partialHeightWithDistance);
                RectangleStruct rectangle6 = new RectangleStruct(partialWidth + distance, partialHeight * 2 + distance,
                    partialWidthWithDistance, partialHeightWithDistance);

                if (elementCount > panelToDraw)
                { DrawPanel(canvas, panelToDraw, rectangle1); }
                if (elementCount > panelToDraw + 1)
                { DrawPanel(canvas, panelToDraw + 1, rectangle2); }
                if (elementCount > panelToDraw + 2)
                { DrawPanel(canvas, panelToDraw + 2, rectangle3); }
                if (elementCount > panelToDraw + 3)
                { DrawPanel(canvas, panelToDraw + 3, rectangle4); }
                if (elementCount > panelToDraw + 4)
                { DrawPanel(canvas, panelToDraw + 4, rectangle5); }
                if (elementCount > panelToDraw + 5)
                { DrawPanel(canvas, panelToDraw + 5, rectangle6); }

            }

            // 8 Panel pro Seite
            else if (currentDisplayKind == 5)
            {
                // die Seite wird in 9 Bereiche (3 x 3) aufgetellt
                // Dementsprechend werden die Randpunkte bestimmt.
                // Dabei ist der Abstand zwischen den Panels zu berücksichtigen. 
                
                int partialWidth = (int)(canvas.Width / 3);
                int partialHeight = (int)(canvas.Height / 3);


                int partialWidthWithDistance = partialWidth - distance;
                int partialHeightWithDistance = partialHeight - distance;
                
                RectangleStruct rectangle1 = new RectangleStruct(0, 0,
                    partialWidthWithDistance, partialHeightWithDistance);
                RectangleStruct rectangle2 = new RectangleStruct(partialWidth + distance, 0,
                    partialWidthWithDistance, partialHeightWithDistance);
                RectangleStruct rectangle3 = new RectangleStruct(partialWidth * 2 + distance, 0,
                    partialWidthWithDistance, partialHeightWithDistance);

                RectangleStruct rectangle4 = new RectangleStruct(0, partialHeight + distance,
                    partialWidthWithDistance, partialHeightWithDistance);
                RectangleStruct rectangle5 = new RectangleStruct(partialWidth + distance, partialHeight + distance,
                    partialWidthWithDistance, partialHeightWithDistance);
                RectangleStruct rectangle6 = new RectangleStruct(partialWidth * 2 + distance, partialHeight + distance,
                    partialWidthWithDistance, partialHeightWithDistance);

                RectangleStruct rectangle7 = new RectangleStruct(0, partialHeight * 2 + distance,
                    partialWidthWithDistance, partialHeightWithDistance);
                RectangleStruct rectangle8 = new RectangleStruct(partialWidth + distance, partialHeight * 2 + distance,
                    partialWidthWithDistance, partialHeightWithDistance);
                RectangleStruct rectangle9 = new RectangleStruct(partialWidth * 2 + distance, partialHeight * 2 + distance,
                    partialWidthWithDistance, partialHeightWithDistance);

                if (elementCount > panelToDraw)
                { DrawPanel(canvas, panelToDraw, rectangle1); }
                if (elementCount > panelToDraw + 1)
                { DrawPanel(canvas, panelToDraw + 1, rectangle2); }
                if (elementCount > panelToDraw + 2)
                { DrawPanel(canvas, panelToDraw + 2, rectangle3); }
                if (elementCount > panelToDraw + 3)
                { DrawPanel(canvas, panelToDraw + 3, rectangle4); }
                if (elementCount > panelToDraw + 4)
                { DrawPanel(canvas, panelToDraw + 4, rectangle5); }
                if (elementCount > panelToDraw + 5)
                { DrawPanel(canvas, panelToDraw + 5, rectangle6); }
                if (elementCount > panelToDraw + 6)
                { DrawPanel(canvas, panelToDraw + 6, rectangle7); }
                if (elementCount > panelToDraw + 7)
                { DrawPanel(canvas, panelToDraw + 7, rectangle8); }
                if (elementCount > panelToDraw + 8)
                { DrawPanel(canvas, panelToDraw + 8, rectangle9); }

            }
        }
  
        /// <summary>
        /// Ein Panel zeichnen und deren Rahmen berechnen
        /// </summary>
        /// <param name="canvas">Die Grafische Fläche</param>
        /// <param name="index">Der Index des Messwertes</param>
        /// <param name="rectangle">Das Panel im Controller</param>
        private void DrawPanel(CanvasClass canvas, int index, RectangleStruct rectangle)
        {
            MeasurementClass measuredValues = parent.Device.MeasuredValues;
            
            if (measuredValues != null)
            {
                ChannelMetaDataClass metaData = measuredValues.GetMetaData(index);
                int headerPercentageHeight = (int)System.Math.Max(rectangle.Height * 0.1f, 15);

                // border
                canvas.DrawRectangle(rectangle.Left, rectangle.Top, rectangle.Width - 1, rectangle.Height - 1);

                // header rectangle 
                RectangleStruct header = new RectangleStruct(rectangle.Left, rectangle.Top, rectangle.Width, headerPercentageHeight);
                canvas.Fill(header);

                // inverse mode
                uint fore = canvas.ForeGroundColor;
                fore = fore ^ 0x00FFFFFF; // Negation eines px-Wertes
                canvas.ForeGroundColor = fore;

                canvas.SetBoldFont();
                canvas.SetFontSize(headerPercentageHeight / 2);
                string caption;
                if (metaData.Path != "")
                { caption = string.Format(Texts.MvPanelCaptionMaskWithPath, metaData.Path, metaData.Name, metaData.Unit); }
                else
                { caption = string.Format(Texts.MvPanelCaptionMaskWithoutPath, metaData.Name, metaData.Unit); }
                int padding = headerPercentageHeight / 2 / 10; // fontsize/2/10 (10%)
                canvas.DrawText(rectangle.Left + padding, rectangle.Top + padding, caption);
                canvas.SetRegularFont();

                // inverse mode
                fore = fore ^ 0x00FFFFFF; // Negation eines px-Wertes
                canvas.ForeGroundColor = fore;

                RectangleStruct contentRectangle = new RectangleStruct(rectangle.Left, rectangle.Top + headerPercentageHeight,
                                                                       rectangle.Width, rectangle.Height - headerPercentageHeight);

                // draw value-bar
                if (showBar)
                {
                    int barPercentageHeight = (int)System.Math.Max(canvas.Height * 0.05f, 13);

                    contentRectangle.Height -= barPercentageHeight;

                    RectangleStruct barRectangle = new RectangleStruct(rectangle.Left, rectangle.Top + rectangle.Height - barPercentageHeight,
                                                                       rectangle.Width - 1, barPercentageHeight - 1);

                    DrawBar(barRectangle, index, canvas);
                }

                if (metaData.HasMinimum || metaData.HasMaximum)
                {
                    maxLength = System.Math.Max(measuredValues.GetFormattedMinimum(index).Length, maxLength);
                    maxLength = System.Math.Max(measuredValues.GetFormattedMaximum(index).Length, maxLength);
                    maxLength = System.Math.Max(measuredValues.GetFormattedValue(index).Length, maxLength);
                    
                    canvas.Draw7Segment(contentRectangle, maxLength,
                        measuredValues.GetFormattedValue(index), measuredValues.GetFormattedMinimum(index), measuredValues.GetFormattedMaximum(index));
                }
                else
                {
                    maxLength = System.Math.Max(measuredValues.GetFormattedValue(index).Length, maxLength);
                    canvas.Draw7Segment(contentRectangle, maxLength,
                        measuredValues.GetFormattedValue(index));
                }
            }
            else canvas.DrawText(10,10,Texts.MvNoMeasuredValuesAvailable);
        }

        /// <summary>
        /// Die Tabellarische Darstellung der Messdaten
        /// Dabei werden in einer Schleife die Spaltenanzahl sowie die Werte pro Spalte bestimmt. Dabei wird der aktuelle Messwert 
        /// im eine eigene Spalte kopiert. Die enthaltenen Elemente wie Kanaltext, Kanalname, Wert, Einheit, Minimum, Maximum kommen jeweils in eine Spalte.
        /// Es werden jeweils die benötigten Spalten gezeichnet. Danach wenn Balkenanzeige aktiviert ist wird diese gezeichnet.
        /// </summary>
        /// <param name="canvas">Die Grafische Fläche</param>
        private void PaintTable(CanvasClass canvas)
        {
            MeasurementClass measuredValues = parent.Device.MeasuredValues;
            if (measuredValues != null)
            {
                
               // die linke Obere Ecke der Tabelle und ein fester Abstand
                PointStruct pos = new PointStruct(5, 30);

                // Die Spalten der Tabelle zeichnen. Dabei wird die Position zurückgegeben
                // die im Falle einer Tabellenerweiterung, wichitg ist. In DrawColum, wird berechnet, wie viele Zeichen der Längste
                // Wert in Piexeln breit ist und wie Breit der Kopf sein muss. Danach wird die Spalte
                // des Kopfes sowie der Werte untereinander Ausgegeben. Da beide Stings in das gleiche Canvas schreiben,
                // ergibt sich die Länge der Spalte über die Ausgabebreite des Kopfes oder des längstens Wertes.

                pos.X = DrawColum(pos, ToDrawEnum.Kanal, canvas);
                pos.X = DrawColum(pos, ToDrawEnum.Messkanal, canvas);
                pos.X = DrawColum(pos, ToDrawEnum.Messwert, canvas);
                pos.X = DrawColum(pos, ToDrawEnum.Einheit, canvas);
                


                // wenn es Min/Max-Werte gibt
                if (measuredValues.HasMinimums())
                { pos.X = DrawColum(pos, ToDrawEnum.Minimum, canvas); }
                if (measuredValues.HasMaximums())
                { pos.X = DrawColum(pos, ToDrawEnum.Maximum, canvas); }



                // sollen die balken gezeichnet werden
                RectangleStruct rectangle = new RectangleStruct((float)pos.X, pos.Y - 7, canvas.Width - pos.X - 5, 20);
                
                if (showBar)
                {
                    for (int i = 0; i < measuredValues.Count; i++)
                    {
                        // Die Balken werden nach der Tabelle 'DrawColum'-Methode gezeichnet. Begonnen wird mit dem ersten Wert, es folgen 5 Pixel Abstand, und jede folgende Spalte...
                        DrawBar(rectangle, i, canvas);
                        rectangle.Top += 25;
                    }
                }

            }
            else canvas.DrawText(10,10,Texts.MvNoMeasuredValuesAvailable);
        }

        /// <summary>
        /// Die Spalten der Werte-Tabelle zeichnen.
        /// </summary>
        /// <param name="pos">die bisherige Position der Tabelle bzw. die aktuelle Position</param>
        /// <param name="toDraw">Enum zum bestimmen des zu zeichnenden Elementes wie Kanal, Messkanal, Messwert, Einheit, min. Wert, max. Wert</param>
        /// <param name="canvas">Das Grafische Canvas</param>
        /// <returns>Die aktuelle Position der Tabelle</returns>
        private int DrawColum(PointStruct pos, ToDrawEnum toDraw, CanvasClass canvas)
        {
            MeasurementClass measuredValues = parent.Device.MeasuredValues;

            int lengthInPixel = 0;
            string[] values = new string[measuredValues.Count];
            string caption = "";

            for (int i = 0; i < measuredValues.Count; i++)
            {
                ChannelMetaDataClass metaData = measuredValues.GetMetaData(i);
                switch (toDraw)
                {
                    case ToDrawEnum.Kanal:
                        values[i] = metaData.Path;
                        break;
                    case ToDrawEnum.Messkanal:
                        values[i] = metaData.Name;
                        break;
                    case ToDrawEnum.Messwert:
                        values[i] = measuredValues.GetFormattedValue(i);
                        break;
                    case ToDrawEnum.Einheit:
                        values[i] = metaData.Unit;
                        break;
                    case ToDrawEnum.Minimum:
                        values[i] = measuredValues.GetFormattedMinimum(i);
                        break;
                    case ToDrawEnum.Maximum:
                        values[i] = measuredValues.GetFormattedMaximum(i);
                        break;
                }

                // Breite des Breitsten Wertes in Pixel ermitteln
                lengthInPixel = System.Math.Max((int)canvas.GetTextWidth(values[i]), lengthInPixel);
            }

            switch (toDraw)
            {
                case ToDrawEnum.Kanal:
                    caption = Texts.MvChannel;
                    break;
                case ToDrawEnum.Messkanal:
                    caption = Texts.MvMeasurementChannel;
                    break;
                case ToDrawEnum.Messwert:
                    caption = Texts.MvMeasuredValue;
                    break;
                case ToDrawEnum.Einheit:
                    caption = Texts.MvUnit;
                    break;
                case ToDrawEnum.Minimum:
                    caption = Texts.MvMinimum;
                    break;
                case ToDrawEnum.Maximum:
                    caption = Texts.MvMaximum;
                    break;
            }

            // der Titel der Tabelle
            if (lengthInPixel > 0)
            {
                int sizeOfCaption = (int)canvas.GetTextWidth(caption);

                canvas.TextAlignment = AlignmentEnum.Left;
                canvas.SetBoldFont();
                canvas.DrawText(pos.X, 5, caption);
                canvas.SetRegularFont();

                
                lengthInPixel = System.Math.Max(sizeOfCaption, lengthInPixel);

                for (int i = 0; i < measuredValues.Count; i++)
                {
                    ChannelMetaDataClass metaData = measuredValues.GetMetaData(i);

                    if (toDraw == ToDrawEnum.Messwert
                        || (toDraw == ToDrawEnum.Minimum && metaData.HasMinimum)
                        || (toDraw == ToDrawEnum.Maximum && metaData.HasMaximum))
                    {
                        canvas.TextAlignment = AlignmentEnum.Right;
                        canvas.DrawText(pos.X + lengthInPixel, pos.Y, values[i]);
                        pos.Y += 25;
                    }
                    else if (toDraw == ToDrawEnum.Kanal
                        || toDraw == ToDrawEnum.Messkanal
                        || toDraw == ToDrawEnum.Einheit)
                    {
                        canvas.DrawText(pos.X, pos.Y, values[i]);
                        pos.Y += 25;
                    }
                    else
                    {
                        pos.Y += 25;
                    }

                }

                // am Ende der Tabelle soll ein 5px breiter Rand vorhanden sein...
                pos.X = pos.X + lengthInPixel + 5;
            }

            return (int)pos.X;
        }
        
        /// <summary>
        /// Zeichnen der Werte-Balken 
        /// Dabei wird der X-Pos (Breite) der Balken ausgehend von den Unter- und Oberschwellwerten sowie der Offset von 0 und dem aktuellen 
        /// Messwert berücksichtigt.
        /// Berechnet wird für den Balken die horizontale Breite in Pixel.
        /// </summary>
        /// <param name="rectangle">Das zu zeichnende Rechteck</param>
        /// <param name="index">Der Messwert-Index im MessurementClass</param>
        /// <param name="canvas">Die bezeichnete Fläche</param>
        private void DrawBar(RectangleStruct rectangle, int index, CanvasClass canvas)
        {
            MeasurementClass measuredValues = parent.Device.MeasuredValues;

            ChannelMetaDataClass metaData = measuredValues.GetMetaData(index);

            double startValue = (double)metaData.Range.LowerValue;
            double endValue = (double)metaData.Range.UpperValue;

            double barLength = endValue - startValue;	// die X-Länge des Balkens ist die Differenz der oberen und unteren Messwerte.
            double offset = 0;
            if (startValue != 0)
            {
                offset = startValue * -1;	// der Unterschwellwert wird mit umgekehrtem Vorzeichen als Offset gerechnet.
            }
            double value = (measuredValues.GetValue(index) + offset) / (barLength / 100) / 100;		// Wert -> Offset 
            double min = (measuredValues.GetMinimum(index) + offset) / (barLength / 100) / 100;
            double max = (measuredValues.GetMaximum(index) + offset) / (barLength / 100) / 100;

            // Draws the min/max Bar
            if (metaData.HasMinimum && metaData.HasMaximum)
            {
                canvas.DrawValueBar(rectangle, value, min, max);
            }
            else
            {
                canvas.DrawValueBar(rectangle, value);
            }
        }

        private enum ToDrawEnum
        {
            Kanal,
            Messkanal,
            Messwert,
            Einheit,
            Minimum,
            Maximum
        }
    }
}
