using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MelriNo;
using MelriNo.HmgWin.CanTools;
using Xunit;

namespace MelriNo.Tests.CanTools
{
    public class CanTraceTests
    {
        // 2020-01-01 01:00: days since 1984 (5844 to 2000 + 7305), milliseconds from midnight.
        const string TraceXml =
            "<CanTrace StartMillis=\"3600000\" StartDays=\"13149\" StopMillis=\"3600400\" StopDays=\"13149\">" +
            "<IdList IdListLength=\"2\">" +
            "<Entry Id=\"1793\" Length=\"1\" Data=\"5\" TimeStamp=\"400\" Direction=\"0\" CycleTime=\"400\" Count=\"2\" />" +
            "<Entry Id=\"385\" Length=\"2\" Data=\"513\" TimeStamp=\"100\" Direction=\"0\" CycleTime=\"0\" Count=\"1\" />" +
            "</IdList><Messages Count=\"5\">" +
            "<Message Id=\"1793\" Length=\"1\" Data=\"5\" TimeStamp=\"0\" Direction=\"0\" />" +             // 0x701 heartbeat
            "<Message Id=\"385\" Length=\"2\" Data=\"513\" TimeStamp=\"100\" Direction=\"0\" />" +           // 0x181 PDO
            "<Message Id=\"956231936\" Length=\"8\" Data=\"255\" TimeStamp=\"200\" Direction=\"1\" />" +     // J1939 0x18FEF100
            "<Message Id=\"1073741825\" Length=\"0\" Data=\"196613\" TimeStamp=\"300\" Direction=\"0\" />" + // WARNING, TEC 5, REC 3
            "<Message Id=\"1793\" Length=\"1\" Data=\"5\" TimeStamp=\"400\" Direction=\"0\" />" +
            "</Messages></CanTrace>";

        internal static CanTraceClass OpenTrace(string xml = TraceXml)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".hectf");
            File.WriteAllText(path, xml);
            CanTraceClass trace = new CanTraceClass() { FilePath = path };
            Assert.True((bool)trace.LoadFromFile());
            return trace;
        }

        [Fact]
        public void OpensTraceFileAndWritesItAgain()
        {
            CanTraceClass trace = OpenTrace();
            Assert.Equal(new DateTime(2020, 1, 1, 1, 0, 0), trace.StartTime.ToDateTime());
            Assert.Equal(new[] { 3, 1, 1 }, new[] { trace.CanTimeList.ReceiveMessageCount, trace.CanTimeList.TransmitMessageCount, trace.CanTimeList.StateMessageCount });
            Assert.Equal("WARNING", trace.GetCell(3, 2));
            Assert.Equal("TEC=5, REC=3", trace.GetCell(3, 4));

            trace.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".hectf");
            Assert.True((bool)trace.SaveToFile());
            CanTraceClass again = new CanTraceClass() { FilePath = trace.FilePath };
            Assert.True((bool)again.LoadFromFile());
            Assert.Equal(trace.StartTime, again.StartTime);
            again.ListMode = ListModeEnum.Grouped;
            Assert.Equal("2", again.GetCell(1, 4));
            again.ListMode = ListModeEnum.Chronologic;
            Assert.Equal(Enumerable.Range(0, 5).Select(r => trace.GetCell(r, 4)), Enumerable.Range(0, 5).Select(r => again.GetCell(r, 4)));
        }

        [Fact]
        public void DecodesCanOpenAndJ1939()
        {
            CanTraceClass trace = OpenTrace();
            Assert.Equal("701", trace.GetCell(0, 2));
            trace.CanInterpreterMode = CanInterpreterEnum.CANopen;
            Assert.Equal(2, trace.LinesPerRow);
            Assert.Equal(new[] { "701", "NMT" }, trace.GetMultiLineCell(0, 2));
            Assert.Equal(new[] { "05", "Operational" }, trace.GetMultiLineCell(0, 4));
            trace.CanInterpreterMode = CanInterpreterEnum.J1939;
            Assert.Equal(new[] { "18FEF100", "PGN 65265 (0FEF1), Prio 6, SA 0" }, trace.GetMultiLineCell(2, 2));
        }

        [Fact]
        public void ListsGroupedAndChronologicInBothSortOrders()
        {
            CanTraceClass trace = OpenTrace();
            trace.ListMode = ListModeEnum.Grouped;
            Assert.Equal(new[] { "181", "701" }, new[] { trace.GetCell(0, 0), trace.GetCell(1, 0) });
            trace.ListMode = ListModeEnum.Chronologic;
            Assert.Equal(new[] { "0.000", "0.400" }, new[] { trace.GetCell(0, 0), trace.GetCell(4, 0) });
            trace.CanTimeList.HighlightedIndex = 1;
            Assert.True(trace.IsCellHighlighted(1, 0));
            trace.SortMode = SortModeEnum.Descending;
            Assert.True(trace.IsCellHighlighted(3, 0));
            Assert.False(trace.IsCellHighlighted(1, 0));
        }

        [Fact]
        public void SearchByIdAndGoToTimeFindTheRow()
        {
            CanTimeListClass list = OpenTrace().CanTimeList;
            Assert.Equal(0, list.SearchEntryById(0x701));
            Assert.Equal(-1, list.SearchEntryById(0x702));
            Assert.Equal(4, list.SearchEntryById(0x701, 1, true));
            Assert.Equal(0, list.SearchEntryById(0x701, 3, false));
            Assert.Equal(-2, list.SearchEntryById(0x701, 5, true));
            Assert.Equal(2, list.SearchEntryById(0x38FEF100));
            // 0.3f is a little over 0.3: the message at 300 ms is still found
            Assert.Equal(3, list.SearchEntryByTime(0.3f, SortModeEnum.Ascending));
            Assert.Equal(2, list.SearchEntryByTime(0.25f, SortModeEnum.Descending));
        }

        [Fact]
        public void ExportsEveryMessageToPeakTrc()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".trc");
            Assert.True((bool)OpenTrace().ExportPeakCanTrc(path));
            string[] lines = File.ReadAllLines(path).Where(l => Regex.IsMatch(l, @"^;?\s*\d+\)")).ToArray();
            Assert.Equal(5, lines.Length);
            Assert.Matches(@"^\s+1\)\s+0\.0\s+Rx\s+0701\s+1\s+05$", lines[0]);
            Assert.Matches(@"^\s+3\)\s+200\.0\s+Tx\s+18FEF100\s+8\s+FF 00 00 00 00 00 00 00$", lines[2]);
            Assert.Contains("TEC=5, REC=3", lines[3]);
        }
    }
}
