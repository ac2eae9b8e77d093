using System;
using System.Collections.Generic;
using System.Linq;

namespace SelfPrintClient.Model
{
    /// <summary>
    /// One board of a table in both rooms: a row of the team report
    /// </summary>
    public class BoardInfo
    {
        // IMP scale: the points from which each IMP starts
        private static readonly int[] IMPScale = { 20, 50, 90, 130, 170, 220, 270, 320, 370, 430, 500, 600, 750, 900, 1100, 1300, 1500, 1750, 2000, 2250, 2500, 3000, 3500, 4000 };

        public int BoardNO { get; set; }
        public string Vul { get; set; }
        public string OpenDeclarer { get; set; }
        public string OpenContract { get; set; }
        public string OpenResult { get; set; }
        public int? OpenScore { get; set; }
        public string CloseDeclarer { get; set; }
        public string CloseContract { get; set; }
        public string CloseResult { get; set; }
        public int? CloseScore { get; set; }
        public int HomeIMPs { get; set; }
        public int VisitingIMPs { get; set; }
        public double HomeBAM { get; set; }
        public double VisitingBAM { get; set; }

        /// <summary>
        /// Merges both rooms by board number, in board order, and compares each board played in both.
        /// The home team sits North-South in the open room and East-West in the closed room.
        /// </summary>
        public static List<BoardInfo> GetTableBoards(List<BoardResult> open, List<BoardResult> close)
        {
            var rows = new List<BoardInfo>();
            foreach (int no in open.Select(b => b.BoardNO).Union(close.Select(b => b.BoardNO)).OrderBy(n => n))
            {
                BoardResult o = open.Find(b => b.BoardNO == no) ?? new BoardResult();
                BoardResult c = close.Find(b => b.BoardNO == no) ?? new BoardResult();
                var row = new BoardInfo
                {
                    BoardNO = no, Vul = o.Vul ?? c.Vul,
                    OpenDeclarer = o.Declarer, OpenContract = o.Contract, OpenResult = o.Result, OpenScore = o.Score,
                    CloseDeclarer = c.Declarer, CloseContract = c.Contract, CloseResult = c.Result, CloseScore = c.Score
                };
                if (o.Score.HasValue && c.Score.HasValue)
                {
                    int gain = o.Score.Value - c.Score.Value;
                    int imps = IMPScale.Count(p => Math.Abs(gain) >= p);
                    row.HomeIMPs = gain > 0 ? imps : 0;
                    row.VisitingIMPs = gain < 0 ? imps : 0;
                    row.HomeBAM = gain > 0 ? 1 : gain == 0 ? 0.5 : 0;
                    row.VisitingBAM = 1 - row.HomeBAM;
                }
                rows.Add(row);
            }
            return rows;
        }
    }
}
