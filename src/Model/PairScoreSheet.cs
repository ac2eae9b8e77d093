using System.Collections.Generic;

namespace SelfPrintClient.Model
{
    /// <summary>
    /// 双人赛牌谱: one pair and the boards it played
    /// </summary>
    public class PairScoreSheet
    {
        public string ItemName { get; set; }
        public string SectionName { get; set; }
        public int PairNO { get; set; }
        public string MemberNO1 { get; set; }
        public string MemberName1 { get; set; }
        public string MemberNO2 { get; set; }
        public string MemberName2 { get; set; }
        public List<PairBoard> boards { get; set; }
    }

    /// <summary>
    /// One board a pair played: a row of the pair report
    /// </summary>
    public class PairBoard
    {
        public int Round { get; set; }
        public int Table { get; set; }
        // NS or EW
        public string Position { get; set; }
        public int Opp { get; set; }
        public int Board { get; set; }
        public string Contract { get; set; }
        public string Lead { get; set; }
        public string Result { get; set; }
        public string OppName { get; set; }
    }
}
