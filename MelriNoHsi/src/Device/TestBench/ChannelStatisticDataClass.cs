using System;
using System.Text;
using System.Collections.Generic;

namespace MelriNo.Hsi.Device.TestBench {
	/// <summary>
	/// get statistic data for channels
	/// </summary>
	public class ChannelStatisticDataClass : ITable {
		public event EventHandler StatisticChanged;
		/// <summary>
		/// amount of cyclic datasets
		/// </summary>
		public int EntryCount { get; private set; }
        /// <summary>
        /// store min/max value for each channel
        /// </summary>
        private int[] minValues;
        private int[] maxValues;

        /// <summary>
        /// average value
        /// </summary>
        private float[] averageValues;

        /// <summary>
        /// current value
        /// </summary>
        private int[] currentValues;

        /// <summary>
        /// channel name
        /// </summary>
        private string[] channelName;
        

		/// <summary>
		/// dictionary for channels (coded itself in dictionary.Key)
		/// and frequency of channelvalue (dictionary.Value)
		/// Key = channelvalue //frequency
		/// Value = frequency // expample 10 times 23 than key(value) = 23 value(frequency) = 10
		/// </summary>
		public List<Dictionary<int, int>> ChannelDictionaryList = new List<Dictionary<int, int>>();

		/// <summary>
		/// initialize data
		/// </summary>
        public ChannelStatisticDataClass(int channelCount) {
            minValues = new int[channelCount];
            maxValues = new int[channelCount];
            averageValues = new float[channelCount];
            currentValues = new int[channelCount];
            channelName = new string[channelCount];
			for (int i=0; i<channelCount; i++) {
				ChannelDictionaryList.Add(new Dictionary<int, int>());
			}
			EntryCount = 0;
		}

        public int GetMinValue (int channel) {
            return minValues[channel];
        }
        public int GetMaxValue (int channel) {
            return maxValues[channel];
        }
        public float GetAverageValue (int channel) {
            return averageValues[channel];
        }
        public int GetCurrnetValue (int channel) {
            return currentValues[channel];
        }

        public string GetChannelName (int channel) {
            return channelName[channel];
        }
        public void SetChannelNames (int channel, string name) {
            channelName[channel] = name;
        }

		/// <summary>
		/// add a dataset to back
		/// </summary>
		/// <param name="value"></param>
		public void NextElement(int id, int value) {
			if (id == 1) {
				EntryCount++; // anzahl von Datensätze
			}
			id--;
            currentValues[id] = value;
			// dictionary
			if (id < ChannelDictionaryList.Count) {
				// is the value allready a key
				if (ChannelDictionaryList[id].ContainsKey(value)) {
					ChannelDictionaryList[id][value]++;
				}
				else {
					ChannelDictionaryList[id].Add(value,1);
				}
			}
			if (id == (ChannelDictionaryList.Count - 1)) {
				CalculateStatistic();
			}
		}
		protected virtual void OnStatisticChanged() {
			// Make a temporary copy of the event to avoid possibility of
			// a race condition if the last subscriber unsubscribes
			// immediately after the null check and before the event is raised.
			EventHandler handler = StatisticChanged;

			// Event will be null if there are no subscribers
			if (handler != null)
			{
				// Use the () operator to raise the event.
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// (re)calculate all statistic values
		/// called when the value of the last channel of a dataset was added
		/// </summary>
		public void CalculateStatistic() {
			float sum;
			int countValue;

			for (int channelId=0; channelId < ChannelDictionaryList.Count; channelId++) { 
				minValues[channelId] = 0;
				maxValues[channelId] = 0;
				averageValues[channelId] = 0F;
				countValue = 0;
				sum = 0F;
				int countDicItem = 0;
				// calculate from the Dictionary
				foreach (KeyValuePair<int,int> var in ChannelDictionaryList[channelId]) {
					int value = var.Key;
					countValue += var.Value; // hole alle anzahl der Elementen
					sum += value * var.Value; // kalkuliertung des Summen
					if (countDicItem == 0) {
						minValues[channelId] = value;
						maxValues[channelId] = value;
					}
					else {
						// min
						if (value < minValues[channelId]) {
							minValues[channelId] = value;
						}
						// max
						else if (value > maxValues[channelId]) {
							maxValues[channelId] = value;
						}
					}
					countDicItem++;
				}
				averageValues[channelId] = sum / countValue;
			}
			OnStatisticChanged();
		}

		/// <summary>
		/// reset statistic data
		/// </summary>
		public void Reset() {
			for (int channelId=0; channelId < ChannelDictionaryList.Count; channelId++) {
				ChannelDictionaryList[channelId].Clear();
                minValues[channelId] = 0;
                maxValues[channelId] = 0;
                averageValues[channelId] = 0;
                currentValues[channelId] = 0;

				EntryCount = 0;
			}
		}

        /// <summary>
        /// Erstell Ascii Text-Tabelle mit den aktuellen Statistikwerten
        /// </summary>
        /// <returns></returns>
        public override string ToString () {
            StringBuilder sb = new StringBuilder ("");
            for (int i = 0; i < headText.Length; i++) {
                sb.Append (headText[i]);
                sb.Append ('\t');
            }
            sb.Append ("\r\n");

            for (int i = 0; i < ChannelDictionaryList.Count; i++) {
                sb.Append (GetChannelName (i) + "\t");          // name (text)l
                sb.Append (GetCurrnetValue (i).Format () + "\t");   // aktuell
                sb.Append (GetMinValue (i).Format () + "\t");       // min
                sb.Append (GetMaxValue (i).Format () + "\t");   // max
                sb.Append (GetAverageValue (i).Format (2) + "\t"); // Middle
                sb.Append (GetMostCommonValue (i).Format () + "\t"); // am häufigsten (Modus)
                sb.Append (GetMedian (i).Format () + "\t");
                sb.Append (GetFirstQuartil (i).Format () + "\t");
                sb.Append (GetThirdQuartil (i).Format () + "\t");
                sb.Append (GetRange (i).Format () + "\t");
                sb.Append (GetMiddleAbsoluteDeviation (i).Format (2) + "\t");
                sb.Append (GetStandardVariance (i).Format (2));
                sb.Append ("\r\n");
            }
            return sb.ToString();
        }

        public int GetMostCommonValue (int channel) {
            int result = 0;
            int countOfMostCommonValue = 0;
            // wer am häufigsten vorkommt
            foreach (KeyValuePair<int, int> item in ChannelDictionaryList[channel]) {
                if (item.Value > countOfMostCommonValue) {
                    result = item.Key;
                    countOfMostCommonValue = item.Value;
                }
            }
            return result;
        }

        /// <summary>
        /// Median Wert bestimmen
        /// </summary>
        /// <returns></returns>
        public int GetMedian (int channel) {
            Dictionary<int, int> actChannelDic = ChannelDictionaryList[channel];
            // sort list
            List<int> keys = new List<int>(actChannelDic.Keys);
            keys.Sort();
            int entryCount = EntryCount/2;
            int result = 0;
            foreach (int key in keys) {
                entryCount -= actChannelDic[key];
                if (entryCount < 0) {
                    result = key;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Gibt die Spannweite zurück (größter Wert - kleinster Wert)
        /// </summary>
        public int GetRange (int channel) {
            Dictionary<int, int> actChannelDic = ChannelDictionaryList[channel];
            // sort list
            List<int> keys = new List<int>(actChannelDic.Keys);
            keys.Sort();
            int result = 0;
            if (keys.Count > 0) {
                int minKey = keys[0];
                int maxKey = keys[keys.Count - 1];

                result = maxKey - minKey;
            }
            return result;
        }

        /// <summary>
        /// Mittlere Absolute Deviation (MAD)
        /// Mittlere Abweichung um Mittelwert
        /// (mittelwert der Werte - durchschnittswert)
        /// </summary>
        public float GetMiddleAbsoluteDeviation (int channel) {
            Dictionary<int, int> actChannelDic = ChannelDictionaryList[channel];

            float result = 0;
            float summe = 0;
            foreach (KeyValuePair<int, int> item in actChannelDic) {
                int actValue = item.Key;
                int actCount = item.Value;

                // Kalkulation für Summe
                summe += Math.Abs(actValue - GetAverageValue (channel)) * actCount;
            }
            result = summe / EntryCount;
            return result;
        }

        /// <summary>
        /// Standartabweichung
        /// </summary>
        public float GetStandardVariance (int channel) {
            Dictionary<int, int> actChannelDic = ChannelDictionaryList[channel];
            float result = 0;
            float summe = 0;
            foreach (KeyValuePair<int, int> item in actChannelDic) {
                int key = item.Key;  //Symbol
                int value = item.Value; // Anzahl

                summe += (key - GetAverageValue (channel)) * (key - GetAverageValue (channel)) * value; // x-durchschnitt(^2)* Symbolanzahl
            }
            // durchschnitt * itmen
            result = summe / EntryCount;
            // wurzel
            result = (float)Math.Sqrt(result);
            return result;
        }

        /// <summary>
        /// untere 25% quartile
        /// </summary>
        public int GetFirstQuartil (int channel) {
            Dictionary<int, int> actChannelDic = ChannelDictionaryList[channel];
            // sort list
            List<int> keys = new List<int>(actChannelDic.Keys);
            keys.Sort();
            int resultCount = EntryCount/4;
            int result = 0;
            foreach (int item in keys) {
                int entry = actChannelDic[item];
                resultCount -= entry;
                if (resultCount < 0) {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// obere 75% quartile
        /// </summary>
        public int GetThirdQuartil (int channel) {
            Dictionary<int, int> actChannelDic = ChannelDictionaryList[channel];
            // sort list
            List<int> keys = new List<int>(actChannelDic.Keys);
            keys.Sort();
            int resultCount = (EntryCount * 3) / 4;
            int result = 0;
            foreach (int item in keys) {
                int entry = actChannelDic[item];
                resultCount -= entry;
                if (resultCount < 0) {
                    result = item;
                    break;
                }
            }
            return result;
        }

        #region ITable Members

        private static string[] headText = new string[]{ "" // Korrespodiert mit dem Spaltentitel, leerer String für erste Spalte
		    , Texts.Current, Texts.Min, Texts.Max, Texts.Middle, Texts.Modal
            , Texts.Median, Texts.Q1, Texts.Q3, Texts.Span, Texts.MA, Texts.S};

        public int RowCount {
            get {return ChannelDictionaryList.Count;}
        }

        public int ColumnCount {
            get { return MelriNo.Hsi.Device.TestBench.ChannelStatisticDataClass.headText.Length; }
        }

        public string GetCaption (int column) {
            return MelriNo.Hsi.Device.TestBench.ChannelStatisticDataClass.headText[column];
        }

        public SortModeEnum SortMode {
            get {
                return SortModeEnum.none;
            }
        }

        public int LinesPerRow {
            get {
                return 1;
            }
        }

        public string GetCell (int row, int column) {
            string result = "";
            if ((row % 4 == 3) && (column > 1))
                return result; // Ausgabe ist leere nach der 4-Zeile, weil Gruppe durch leerzeile getrennt ist.

            switch (column) {
                case 0:
                    result = GetChannelName (row);
                    break;
                case 1:
                    result = GetCurrnetValue (row).Format ();
                    break;
                case 2:
                    result = GetMinValue (row).Format ();
                    break;
                case 3:
                    result = GetMaxValue (row).Format ();
                    break;
                case 4:
                    result = GetAverageValue (row).Format (2);
                    break;
                case 5:
                    result = GetMostCommonValue (row).Format ();
                    break;
                case 6:
                    result = GetMedian (row).Format ();
                    break;
                case 7:
                    result = GetFirstQuartil (row).Format ();
                    break;
                case 8:
                    result = GetThirdQuartil (row).Format ();
                    break;
                case 9:
                    result = GetRange (row).Format ();
                    break;
                case 10:
                    result = (GetMiddleAbsoluteDeviation (row).Format (2));
                    break;
                case 11:
                    result = GetStandardVariance (row).Format (2);
                    break;
            }

            return result;
        }

        public string[] GetMultiLineCell (int row, int column) {
            throw new NotSupportedException ();
        }

        public int GetColumnWidth (int column, Graphic.CanvasClass canvas) {
            int minWidth = (int)canvas.GetTextWidth (GetCaption (column));
            for (int i = 0; i < RowCount; i++) {
                string text = GetCell (i, column);
                int w = (int)canvas.GetTextWidth (text);
                if (w > minWidth)
                    minWidth = w;
            }
            return minWidth;
        }

        public Graphic.AlignmentEnum GetColumnAlignment (int column) {
            if (column == 0) {
                return MelriNo.Graphic.AlignmentEnum.LeftTop;
            }
            else {
                return MelriNo.Graphic.AlignmentEnum.RightTop;
            }
        }

        public bool IsCellHighlighted (int row, int column) {
            return false;
        }



        #endregion
    }
}
