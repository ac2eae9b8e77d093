namespace SelfPrintClient.Model.BAM
{
    /// <summary>
    /// One board of a board-a-match team: a row of the board-a-match report
    /// </summary>
    public class BAMScoreSheet
    {
        public int Round { get; set; }
        public int Table { get; set; }
        public int Board { get; set; }
        public string OpenResult { get; set; }
        public string CloseResult { get; set; }
        // null while the board is not played in both rooms
        public double? BAMScore { get; set; }
        public int Opponent { get; set; }
    }
}
