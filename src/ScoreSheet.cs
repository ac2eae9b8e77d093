/*
 * Builds and prints bridge score sheets as RDLC local reports for three kinds of card: a team
 * table with both rooms' results, a pair's card, and a team's board-a-match card. Each static
 * Print method first asks WebServiceUtil whether the boards are finished and under the print
 * limit, then fetches the data, builds a ScoreSheet, hands its Report to the printer from
 * Printer.GetPinter and disposes the sheet. Each data constructor stores its inputs and calls one
 * Init method, which creates the LocalReport, binds rows through a BindingSource named DataSet1,
 * picks the embedded RDLC and fills the report parameters. A failure while setting parameters
 * leaves Report null, which the Print methods turn into a ProcessError message. Results come back
 * as a bool plus a message and a Gold or Red brush for the label.
 */
using Microsoft.Reporting.WinForms;
using PrimeLog;
using SelfPrintClient.App_LocalResources;
using SelfPrintClient.Model.BAM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;

namespace SelfPrintClient.Model
{
    /// <summary>
    /// 牌谱
    /// </summary>
    public class ScoreSheet : IDisposable
    {
        /// <summary>
        /// Row source bound to the report's DataSet1. Each Init method replaces it with a new one
        /// owned by components.
        /// </summary>
        private BindingSource BoardsBindingSource;

        /// <summary>
        /// 报表
        /// </summary>
        public LocalReport Report { set; get; }

        // 报表语言
        private string Language { get; set; }
        // 比赛名称
        private string Tourname { get; set; }
        // 每桌信息
        private ScoreSheetParam Param { get; set; }
        // 桌子成绩
        private BridgeTable Table { set; get; }
        // 面板基本信息
        private TableBasicInfo BasicInfo { get; set; }

        /// <summary>
        /// Data for the pair card. Only the pair constructor sets it, and only InitReportPair and
        /// SetReportParameterPair read it.
        /// </summary>
        private PairScoreSheet PairScoreSheet { get; set; }

        /// <summary>
        /// Rows for the board-a-match card. Only the list constructor sets it, and the list itself
        /// becomes the binding source's data.
        /// </summary>
        private List<BAMScoreSheet> BAMScoreSheetBoards { get; set; }
        #region 构造函数
        /// <summary>
        /// No Init method runs here, so Report, components and every data member stay null until
        /// something assigns Report through its public setter.
        /// </summary>
        public ScoreSheet()
        {

        }

        /// <summary>
        /// Test-print constructor. It fixes the tournament name and language, and it always calls
        /// SetIMPVP, whatever scoring method the param names, before building the team report.
        /// </summary>
        private ScoreSheet(ScoreSheetParam param, BridgeTable table, TableBasicInfo basicInfo)
        {
            this.Param = param;
            this.Tourname = "Test Score Sheet";
            this.Language = "en-US";
            this.Table = table;
            this.BasicInfo = basicInfo;
            // Runs before InitReport because SetReportParameter reads the table's IMP and VP
            // values while filling the parameters.
            this.Table.SetIMPVP(basicInfo.HomeAdjustIMP, basicInfo.VisitingAdjustIMP);

            this.InitReport();
        }

        /// <summary>
        /// Team constructor used by the live print path. It uses the caller's tournament name and
        /// language, and it prepares the table's totals before the report is built.
        /// </summary>
        public ScoreSheet(ScoreSheetParam param, string tourname, BridgeTable table, TableBasicInfo basicInfo, string language)
        {
            this.Param = param;
            this.Tourname = tourname;
            this.Table = table;
            this.BasicInfo = basicInfo;
            this.Language = language;

            // Only one of the two scoring calls runs. SetReportParameter branches on the same
            // TeamScoreMethod: for board-a-match it reads HomeBAMIMPs and VisitingBAMIMPs,
            // otherwise HomeIMPs, HomeVP and their visiting counterparts.
            if (param.TeamScoreMethod == TeamScoreMethodType.Board_A_Match)
                Table.SetBoardAMatchScore(basicInfo.HomeAdjustBAM, basicInfo.VisitingAdjustBAM);
            else
                Table.SetIMPVP(basicInfo.HomeAdjustIMP, basicInfo.VisitingAdjustIMP);
            this.InitReport();
        }


        /// <summary>
        /// Pair constructor. Table and BasicInfo stay unset, so only the pair init and parameter
        /// methods may run for this instance.
        /// </summary>
        public ScoreSheet(ScoreSheetParam param, string tourname, PairScoreSheet scoreSheet, string language)
        {
            this.Param = param;
            this.Tourname = tourname;
            this.PairScoreSheet = scoreSheet;
            this.Language = language;
            this.InitReportPair();
        }

        /// <summary>
        /// Board-a-match card constructor. Like the pair constructor, it leaves Table and BasicInfo
        /// unset.
        /// </summary>
        public ScoreSheet(ScoreSheetParam param, string tourname, List<BAMScoreSheet> scoreSheets, string language)
        {
            this.Param = param;
            this.Tourname = tourname;
            this.BAMScoreSheetBoards = scoreSheets;
            this.Language = language;

            this.InitReportBAM();
        }
        #endregion

        /// <summary>
        /// Builds the team report. BoardInfo.GetTableBoards merges the table's open and closed
        /// boards into one BoardInfo list, which is bound through DataSet1 to scorecard.rdlc.
        /// SetReportParameter then fills the labels and scores.
        /// </summary>
        private void InitReport()
        {
            // A fresh LocalReport is created, so a rebuilt sheet never carries data sources or
            // parameters from an earlier report object.
            Report = new LocalReport();
            List<BoardInfo> boards = BoardInfo.GetTableBoards(this.Table.OpenBoards, Table.CloseBoards);
            // A new container on every call owns the binding source. The container from an earlier
            // call is released by Dispose.
            this.components = new System.ComponentModel.Container();

            // The data source name has to match the dataset name declared inside the RDLC.
            // Otherwise the report finds no rows for its table.
            var rds1 = new ReportDataSource();
            // Passing components makes the container the owner of this binding source.
            BoardsBindingSource = new BindingSource(components);
            ((ISupportInitialize)BoardsBindingSource).BeginInit();

            rds1.Name = "DataSet1";
            rds1.Value = BoardsBindingSource;

            Report.DataSources.Add(rds1);
            // The report definition is read from an assembly resource, so the RDLC must be
            // compiled as an embedded resource under exactly this name.
            Report.ReportEmbeddedResource = "SelfPrintClient.Rdlc.scorecard.rdlc";

            ((ISupportInitialize)BoardsBindingSource).EndInit();

            // The boards are attached after EndInit. The report's data source holds the binding
            // source, not the list itself.
            BoardsBindingSource.DataSource = boards;

            // If a parameter fails, it is logged inside SetReportParameter and Report is set to null,
            // which the caller reports as an error.
            SetReportParameter();

            Report?.DataSources.Add(rds1);

        }

        /// <summary>
        /// Same steps as InitReport, but it binds PairScoreSheet.boards to scorecardPair.rdlc and
        /// fills the pair labels. PairScoreSheet must be non-null, since its boards are read here
        /// outside any try block.
        /// </summary>
        private void InitReportPair()
        {
            Report = new LocalReport();
            this.components = new System.ComponentModel.Container();

            var rds1 = new ReportDataSource();
            BoardsBindingSource = new BindingSource(components);
            ((ISupportInitialize)BoardsBindingSource).BeginInit();

            rds1.Name = "DataSet1";
            rds1.Value = BoardsBindingSource;

            Report.DataSources.Add(rds1);
            Report.ReportEmbeddedResource = "SelfPrintClient.Rdlc.scorecardPair.rdlc";

            ((ISupportInitialize)BoardsBindingSource).EndInit();
            BoardsBindingSource.DataSource = this.PairScoreSheet.boards;

            SetReportParameterPair();

            Report?.DataSources.Add(rds1);

        }

        /// <summary>
        /// Same steps for the board-a-match card. The BAMScoreSheet list is bound to
        /// scorecardBAM.rdlc, and SetReportParameterBAM adds the team details and column labels.
        /// </summary>
        private void InitReportBAM()
        {
            Report = new LocalReport();
            this.components = new System.ComponentModel.Container();

            var rds1 = new ReportDataSource();
            BoardsBindingSource = new BindingSource(components);
            ((ISupportInitialize)BoardsBindingSource).BeginInit();

            rds1.Name = "DataSet1";
            rds1.Value = BoardsBindingSource;

            Report.DataSources.Add(rds1);
            Report.ReportEmbeddedResource = "SelfPrintClient.Rdlc.scorecardBAM.rdlc";

            ((ISupportInitialize)BoardsBindingSource).EndInit();
            BoardsBindingSource.DataSource = BAMScoreSheetBoards;

            SetReportParameterBAM();

            Report?.DataSources.Add(rds1);
        }
        #region 设置报表参数
        /// <summary>
        /// Fills every parameter the team RDLC declares. All labels come from
        /// ReportScoreCardString, so they follow the current UI culture rather than the Language
        /// field. Any exception is caught and logged, leaving Report null and the rest of the parameters
        /// unset.
        /// </summary>
        private void SetReportParameter()
        {
            try
            {
                // The header joins up to three pieces, each wrapped in its localized prefix and
                // suffix: the round unless HiddenRound is set, the segment only when SegNO is not
                // 0, and always the table. For round 3, segment 0 and table 7, it is roundPre +
                // "3" + roundNext + tablePre + "7" + tableNext.
                string header = "";
                if (!Param.HiddenRound)
                    header += ReportScoreCardString.roundPre + Param.RoundNO.ToString() + ReportScoreCardString.roundNext;
                if (Param.SegNO != 0)
                    header += ReportScoreCardString.stanzaPre + Param.SegNO.ToString() + ReportScoreCardString.stanzaNext;
                ReportParameter tournameparam = new ReportParameter("tourname", this.Tourname);
                header += ReportScoreCardString.tablePre + Param.TableNO.ToString() + ReportScoreCardString.tableNext;
                ReportParameter SectionNameparam = new ReportParameter("sectionName", this.Param.SectionName);
                ReportParameter SectionLetterparam = new ReportParameter("sectionLetter", this.BasicInfo.SectionLetter);
                ReportParameter paramHeader = new ReportParameter("header", header);
                ReportParameter paramHome = new ReportParameter("homeTeam", this.BasicInfo.HomeTeamName);
                // Team numbers go to the report as text, like every parameter value in this
                // method.
                ReportParameter homeTeamIndexparam = new ReportParameter("homeTeamIndex",BasicInfo.HomeTeamNO.ToString());
                ReportParameter visit = new ReportParameter("visitTeam", this.BasicInfo.VisitingTeamName);
                ReportParameter visitTeamIndexparam = new ReportParameter("visitTeamIndex", BasicInfo.visitingTeamNO.ToString());
                // Eight player names, one for each o- and c-prefixed seat, pass unchanged from
                // BasicInfo to parameters of the same letters.
                ReportParameter paramON = new ReportParameter("oN", this.BasicInfo.ONPlayer);
                ReportParameter paramOS = new ReportParameter("oS", this.BasicInfo.OSPlayer);
                ReportParameter paramOE = new ReportParameter("oE", this.BasicInfo.OEPlayer);
                ReportParameter paramOW = new ReportParameter("oW", this.BasicInfo.OWPlayer);
                ReportParameter paramCN = new ReportParameter("cN", this.BasicInfo.CNPlayer);
                ReportParameter paramCS = new ReportParameter("cS", this.BasicInfo.CSPlayer);
                ReportParameter paramCE = new ReportParameter("cE", this.BasicInfo.CEPlayer);
                ReportParameter paramCW = new ReportParameter("cW", this.BasicInfo.CWPlayer);
                string home;
                string visiting;
                // The per-match score is board-a-match points or IMPs, depending on the scoring
                // method. The format "####0.##" prints at most two decimals and drops trailing
                // zeros: 12.5 prints "12.5", 12.0 prints "12" and 0.004 prints "0".
                if (this.Param.TeamScoreMethod == TeamScoreMethodType.Board_A_Match)
                {
                    home = this.Table.HomeBAMIMPs.ToString("####0.##");
                    visiting = Table.VisitingBAMIMPs.ToString("####0.##");
                }
                else
                {
                    home = this.Table.HomeIMPs.ToString("####0.##");
                    visiting = this.Table.VisitingIMPs.ToString("####0.##");
                }

                ReportParameter paramHomeIMPs = new ReportParameter("homeIMPs", home);
                ReportParameter paramVisitIMPs = new ReportParameter("visitIMPs", visiting);
                // Both totals stay empty unless a branch below fills them, and the report then
                // gets the empty string.
                String homeTotal = "";
                String visitTotal = "";
                // Sent to the report as "True" or "False" through bool.ToString.
                bool hiddenVPAndTotalIMP = false;
                ReportParameter paramVPAndTotalIMP;
                // Knockout events print a running total. For IMPs it is HomeTotalIMP minus
                // HomeTotalPenalty, plus this table's IMPs, plus HomeTotalCarryOver, minus
                // HomePenaltyVP. For example, 40 - 3 + 25 + 5 - 2 gives 65. Board-a-match uses the
                // same pattern with its BAM fields.
                if (this.Param.SectionFormat == SectionFormatType.KnockOut)
                {
                    if (this.Param.TeamScoreMethod == TeamScoreMethodType.Board_A_Match)
                    {
                        homeTotal = (BasicInfo.HomeTotalBAM - this.BasicInfo.HomeTotalPenaltyBAM + this.Table.HomeBAMIMPs + BasicInfo.HomeTotalCarryOverBAM - BasicInfo.HomePenaltyBAM).ToString("####0.##");
                        visitTotal = (BasicInfo.VisitingTotalBAM - this.BasicInfo.VisitingTotalPenaltyBAM + this.Table.VisitingBAMIMPs + BasicInfo.VisitingTotalCarryOverBAM - BasicInfo.VisitingPenaltyBAM).ToString("####0.##");
                        // The total heading follows the scoring method: TotalBAMIMPs for
                        // board-a-match and vpAndTotalIMP for IMPs.
                        paramVPAndTotalIMP = new ReportParameter("vpAndTotalIMP", ReportScoreCardString.TotalBAMIMPs);
                    }
                    else
                    {
                        homeTotal = (BasicInfo.HomeTotalIMP - this.BasicInfo.HomeTotalPenalty + this.Table.HomeIMPs + BasicInfo.HomeTotalCarryOver - BasicInfo.HomePenaltyVP).ToString("####0.##");
                        visitTotal = (BasicInfo.VisitingTotalIMP - this.BasicInfo.VisitingTotalPenalty + this.Table.VisitingIMPs + BasicInfo.VisitingTotalCarryOver - BasicInfo.VisitingPenaltyVP).ToString("####0.##");
                        paramVPAndTotalIMP = new ReportParameter("vpAndTotalIMP", ReportScoreCardString.vpAndTotalIMP);
                    }
                    //第一洗，前面没有进位
                    if (Param.SegNO == 1 && BasicInfo.HomeTotalCarryOver == 0 && BasicInfo.VisitingTotalCarryOver == 0)
                        hiddenVPAndTotalIMP = true;
                }
                else
                {
                    // Outside knockout, board-a-match hides the total column and leaves both
                    // totals empty. IMP scoring shows VPs as text instead.
                    if (this.Param.TeamScoreMethod == TeamScoreMethodType.Board_A_Match)
                    {
                        hiddenVPAndTotalIMP = true;
                        paramVPAndTotalIMP = new ReportParameter("vpAndTotalIMP", ReportScoreCardString.VP);
                    }
                    else
                    {
                        // The table's VpScale turns VPs into text, so its rounding and format
                        // decide what prints.
                        homeTotal = this.Table.VpScale.ConvertVPtoString(this.Table.HomeVP);
                        visitTotal = this.Table.VpScale.ConvertVPtoString(this.Table.VisitingVP);

                        paramVPAndTotalIMP = new ReportParameter("vpAndTotalIMP", ReportScoreCardString.VP);
                    }

                }
                // The total column reuses the homeVP and visitVP parameters, whether it holds VPs
                // or a knockout running total. vpAndTotalIMP supplies its heading.
                ReportParameter paramHomeTotal = new ReportParameter("homeVP", homeTotal);
                ReportParameter paramVisitTotal = new ReportParameter("visitVP", visitTotal);
                ReportParameter hiddenVPAndTotalIMPparam = new ReportParameter("hiddenVPAndTotalIMP", hiddenVPAndTotalIMP.ToString());
                ReportParameter paramReportBoard = new ReportParameter("board", ReportScoreCardString.board);
                ReportParameter paramReportVul = new ReportParameter("vul", ReportScoreCardString.vul);
                ReportParameter paramReportDecl = new ReportParameter("decl", ReportScoreCardString.decl);
                ReportParameter paramReportCont = new ReportParameter("cont", ReportScoreCardString.cont);
                ReportParameter paramReportResult = new ReportParameter("result", ReportScoreCardString.result);
                ReportParameter paramReportRoom1 = new ReportParameter("openRoom", ReportScoreCardString.openRoom);
                ReportParameter paramReportRoom2 = new ReportParameter("closeRoom", ReportScoreCardString.closeRoom);
                // The column heading switches between board-a-match and IMP wording, matching the
                // scores chosen above.
                ReportParameter paramReportIMPs = new ReportParameter("totalIMPs", this.Param.TeamScoreMethod == TeamScoreMethodType.Board_A_Match ? ReportScoreCardString.totalBAMs : ReportScoreCardString.totalIMPs);

                ReportParameter paramReportSign = new ReportParameter("sign", ReportScoreCardString.sign);
                ReportParameter paramReportSum1 = new ReportParameter("homingTeam", ReportScoreCardString.homeTeam);
                ReportParameter paramReportSum2 = new ReportParameter("visitingTeam", ReportScoreCardString.visitingTeam);

                // A zero adjustment or penalty prints blank, so the cell shows nothing instead of
                // 0. Penalties get a minus sign put in front of the stored value. For example, a
                // penalty of 1.5 prints "-1.5" and an adjustment of 0 prints "".
                string homeAdj;
                string visitAdj;
                string homePunish;
                string visitPunish;
                if (this.Param.TeamScoreMethod == TeamScoreMethodType.Board_A_Match)
                {
                    homeAdj = BasicInfo.HomeAdjustBAM != 0 ? this.BasicInfo.HomeAdjustBAM.ToString("####0.##") : "";
                    visitAdj = BasicInfo.VisitingAdjustBAM != 0 ? this.BasicInfo.VisitingAdjustBAM.ToString("###0.##") : "";
                    homePunish = BasicInfo.HomePenaltyBAM != 0 ? "-" + this.BasicInfo.HomePenaltyBAM.ToString("###0.##") : "";
                    visitPunish = BasicInfo.VisitingPenaltyBAM != 0 ? "-" + this.BasicInfo.VisitingPenaltyBAM.ToString("###0.##") : "";
                }
                else
                {
                    homeAdj = BasicInfo.HomeAdjustIMP != 0 ? this.BasicInfo.HomeAdjustIMP.ToString("####0.##") : "";
                    visitAdj = BasicInfo.VisitingAdjustIMP != 0 ? this.BasicInfo.VisitingAdjustIMP.ToString("####0.##") : "";
                    homePunish = BasicInfo.HomePenaltyVP != 0 ? "-" + this.BasicInfo.HomePenaltyVP.ToString("####0.##") : "";
                    visitPunish = BasicInfo.VisitingPenaltyVP != 0 ? "-" + this.BasicInfo.VisitingPenaltyVP.ToString("####0.##") : "";
                }
                ReportParameter paramHomeAdj = new ReportParameter("homeAdj", homeAdj);
                ReportParameter paramVisitAdj = new ReportParameter("visitAdj", visitAdj);
                ReportParameter paramHomePunish = new ReportParameter("homePunish", homePunish);
                ReportParameter paramVisitPunish = new ReportParameter("visitPunish", visitPunish);
                // Only board-a-match scoring uses the board-a-match wording for the adjustment
                // heading.
                ReportParameter paramAdjust = new ReportParameter("adjust", this.Param.TeamScoreMethod == TeamScoreMethodType.Board_A_Match ? ReportScoreCardString.AdjustBAM : ReportScoreCardString.Adjust);

                //处罚
                String Punish = "";
                // The penalty heading is chosen in order: board-a-match wording first, then
                // knockout wording for IMP scoring, then the generic wording.
                if (this.Param.TeamScoreMethod == TeamScoreMethodType.Board_A_Match)
                {
                    Punish = ReportScoreCardString.PunishBAM;
                }
                else
                    if (this.Param.SectionFormat == SectionFormatType.KnockOut)
                {
                    Punish = ReportScoreCardString.PunishIMP;
                }
                else
                {
                    Punish = ReportScoreCardString.Punish;
                }
                ReportParameter paramPunish = new ReportParameter("punish", Punish);
                // Technical points arrive as strings. A value of "0", spaces ignored, is blanked
                // so it prints like a zero adjustment. A null string would throw on Trim, and the
                // catch below would then leave Report null.
                String homeTechnical = BasicInfo.HomeTechnical;
                String visitTechnical = BasicInfo.VisitingTechnical;
                if (homeTechnical.Trim().Equals("0"))
                    homeTechnical = "";
                if (visitTechnical.Trim().Equals("0"))
                    visitTechnical = "";
                ReportParameter paramHomeTechnical = new ReportParameter("homeTP", homeTechnical);
                ReportParameter paramVisitTechnical = new ReportParameter("visitTP", visitTechnical);
                // Sent as "1" for board-a-match and "0" otherwise.
                int isBAM = this.Param.TeamScoreMethod == TeamScoreMethodType.Board_A_Match ? 1 : 0;
                ReportParameter paramisBAM = new ReportParameter("isBoardAMatch", isBAM.ToString());

                // Each parameter is set in its own call. A name the RDLC does not declare makes
                // the call throw, which stops the remaining calls and sends control to the catch.
                // So every name set here must exist in scorecard.rdlc.
                Report.SetParameters(tournameparam);
                Report.SetParameters(SectionNameparam);
                Report.SetParameters(SectionLetterparam);
                Report.SetParameters(paramHeader);
                Report.SetParameters(paramHome);
                Report.SetParameters(homeTeamIndexparam);
                Report.SetParameters(visitTeamIndexparam);
                Report.SetParameters(visit);
                Report.SetParameters(paramON);
                Report.SetParameters(paramOS);
                Report.SetParameters(paramOE);
                Report.SetParameters(paramOW);
                Report.SetParameters(paramCN);
                Report.SetParameters(paramCS);
                Report.SetParameters(paramCE);
                Report.SetParameters(paramCW);
                Report.SetParameters(paramHomeIMPs);
                Report.SetParameters(paramVisitIMPs);
                Report.SetParameters(paramHomeTotal);

                Report.SetParameters(paramVisitTotal);
                Report.SetParameters(paramReportBoard);
                Report.SetParameters(paramReportVul);
                Report.SetParameters(paramReportDecl);
                Report.SetParameters(paramReportCont);
                Report.SetParameters(paramReportResult);
                Report.SetParameters(paramReportRoom1);
                Report.SetParameters(paramReportRoom2);
                Report.SetParameters(paramReportIMPs);
                Report.SetParameters(paramReportSign);
                Report.SetParameters(paramReportSum1);
                Report.SetParameters(paramReportSum2);
                Report.SetParameters(paramHomeAdj);
                Report.SetParameters(paramVisitAdj);
                Report.SetParameters(paramHomePunish);
                Report.SetParameters(paramVisitPunish);
                Report.SetParameters(paramAdjust);
                Report.SetParameters(paramPunish);
                Report.SetParameters(paramHomeTechnical);
                Report.SetParameters(paramVisitTechnical);
                Report.SetParameters(paramVPAndTotalIMP);
                Report.SetParameters(hiddenVPAndTotalIMPparam);
                Report.SetParameters(paramisBAM);
            }
            catch (Exception ex)
            {
                // The message and stack trace are logged as an error, and Report is set to null as
                // the failure signal for the Print methods. The exception is not rethrown.
                LogUtil.WriteLog(LogType.Error, string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                Report = null;

            }
        }

        /// <summary>
        /// Fills the pair card: a title made of the item and section names, a line naming the pair
        /// and both members, and localized column headings. As in the team version, any exception
        /// is logged and Report becomes null.
        /// </summary>
        private void SetReportParameterPair()
        {
            try
            {
                String title = this.PairScoreSheet.ItemName + "  " + this.PairScoreSheet.SectionName;
                // PairNO 12 with members 101 "A" and 102 "B" gives "12#  101 A - 102 B", with two
                // spaces after the hash.
                String name = this.PairScoreSheet.PairNO + "#  " + this.PairScoreSheet.MemberNO1 + " " + this.PairScoreSheet.MemberName1 + " - " + this.PairScoreSheet.MemberNO2 + " " + this.PairScoreSheet.MemberName2;
                ReportParameter pTitle = new ReportParameter("pTitle", title);
                ReportParameter pName = new ReportParameter("pName", name);
                ReportParameter pRound = new ReportParameter("pRound", ReportScoreCardString.roundShort);
                ReportParameter pTable = new ReportParameter("pTable", ReportScoreCardString.tableShort);
                ReportParameter pAs = new ReportParameter("pAs", ReportScoreCardString.position);
                ReportParameter pOpp = new ReportParameter("pOpp", ReportScoreCardString.opp);
                ReportParameter pBoard = new ReportParameter("pBoard", ReportScoreCardString.board);
                ReportParameter pContract = new ReportParameter("pContract", ReportScoreCardString.contract);
                ReportParameter pLead = new ReportParameter("pLead", ReportScoreCardString.LeadCard);
                ReportParameter pResult = new ReportParameter("pResult", ReportScoreCardString.result);
                ReportParameter pOppName = new ReportParameter("pOppName", ReportScoreCardString.oppName);

                Report.SetParameters(pTitle);
                Report.SetParameters(pName);
                Report.SetParameters(pRound);
                Report.SetParameters(pTable);
                Report.SetParameters(pAs);
                Report.SetParameters(pOpp);
                Report.SetParameters(pBoard);
                Report.SetParameters(pContract);
                Report.SetParameters(pLead);
                Report.SetParameters(pResult);
                Report.SetParameters(pOppName);
            }
            catch (Exception ex)
            {
                LogUtil.WriteLog(LogType.Error, string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                Report = null;

            }

        }

        /// <summary>
        /// Fills the board-a-match card with the tournament name, the section and team details from
        /// Param, and localized column headings. Any failure is logged and Report becomes null.
        /// </summary>
        private void SetReportParameterBAM()
        {
            try
            {
                ReportParameter paramTournaName = new ReportParameter("TournamentName", Tourname);
                ReportParameter paramSectionName = new ReportParameter("SectionName", Param.SectionName);
                ReportParameter paramTeamNO = new ReportParameter("TeamNO", Param.TeamNO.ToString());
                ReportParameter paramTeamName = new ReportParameter("TeamName", Param.TeamName);

                ReportParameter paramRound = new ReportParameter("Round", ReportScoreCardString.roundShort);
                ReportParameter paramTableNO = new ReportParameter("TableNO", ReportScoreCardString.tableShort);
                ReportParameter paramBoardNO = new ReportParameter("BoardNO", ReportScoreCardString.board);

                ReportParameter paramOpenRoom = new ReportParameter("OpenRoom", ReportScoreCardString.openRoom);
                ReportParameter paramClosedRoom = new ReportParameter("ClosedRoom", ReportScoreCardString.closeRoom);
                ReportParameter paramBAMScore = new ReportParameter("BAMScore", ReportScoreCardString.BAMScore);
                ReportParameter paramOpp = new ReportParameter("Opponent", ReportScoreCardString.opp);
                Report.SetParameters(paramTournaName);
                Report.SetParameters(paramSectionName);
                Report.SetParameters(paramTeamNO);
                Report.SetParameters(paramTeamName);
                Report.SetParameters(paramRound);
                Report.SetParameters(paramTableNO);
                Report.SetParameters(paramBoardNO);
                Report.SetParameters(paramOpenRoom);
                Report.SetParameters(paramClosedRoom);
                Report.SetParameters(paramBAMScore);
                Report.SetParameters(paramOpp);
            }
            catch (Exception ex)
            {
                LogUtil.WriteLog(LogType.Error, string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace));
                Report = null;

            }

        }
        #endregion

        /// <summary>
        /// Every Init method assigns this. Until one runs, it is null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases the report and its container once printed.
        /// </summary>
        public void Dispose()
        {
            // Both members must be non-null. That holds after a data constructor whose parameters
            // were set, and the Print methods call this only after checking Report.
            Report.Dispose();
            components.Dispose();
        }
        #region 根据是室番还是(号码牌或个人)网络牌，调用静态方法打印
        /// <summary>
        /// 测试打印
        /// </summary>
        public static bool PrintScoreSheet(string language, out string message, out System.Windows.Media.Brush labelColor)
        {
            // Test print. The param, table and basic info all come from WebServiceUtil's test
            // getters, and the private constructor fixes the tournament name and language.
            labelColor = System.Windows.Media.Brushes.Gold;
            message = "";
            ScoreSheetParam param = WebServiceUtil.GetTestParam();
            BridgeTable table = WebServiceUtil.GetTestTable();
            TableBasicInfo baicInfo = WebServiceUtil.GetTestTableBasicInfo();

            // A missing table or basic info gives SelectError in red, and nothing is printed.
            if (table == null || baicInfo == null)
            {
                message = MainStr.SelectError;
                labelColor = System.Windows.Media.Brushes.Red;
                return false;
            }

            ScoreSheet sheet = new ScoreSheet(param, table, baicInfo);
            // A constructor never returns null. Only a null Report can fail here, which would mean
            // a report parameter failed.
            if (sheet == null || sheet.Report == null)
            {
                message = MainStr.ProcessError;
                labelColor = System.Windows.Media.Brushes.Red;
                return false;
            }
            // Dispose follows PrintReport, so the report stays alive for the whole print call. The
            // test path sends no print count back.
            var pinter = Printer.GetPinter();
            pinter.PrintReport(sheet.Report);
            sheet.Dispose();
            message = MainStr.PrintScoreCardComplete;
            labelColor = System.Windows.Media.Brushes.Gold;

            return true;

        }


        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="language">语言:中文(zh-CN)/英语(en-US)</param>
        public static bool PrintScoreSheet(ScoreSheetParam param, string tourname, string language, out string message, out System.Windows.Media.Brush labelColor, out bool printHand)
        {
            labelColor = System.Windows.Media.Brushes.Gold;
            //取出该场次下最小的以打完的轮次
            int currentBoard;
            bool hasHandUpdate;
            int sumCount;
            int maxCount;
            // One service call returns the finished board number and, through out parameters, the
            // current board, the print count and its limit, a hasHandUpdate flag, and printHand,
            // which goes straight back to the caller. A null result means the lookup failed.
            int? finishBoardNumber = WebServiceUtil.GetFinishBoardNumber(param.SectionID, param.RoundNO, param.SegNO, param.TableNO, param.IsHomeTeam, out currentBoard, out printHand, out hasHandUpdate, out sumCount, out maxCount);

            if (!finishBoardNumber.HasValue)
            {
                message = MainStr.SelectError;
                labelColor = System.Windows.Media.Brushes.Red;
                return false;
            }

            // Printing is refused until the finished number equals the current one, and the
            // message shows the gap as the count still to play. For example, current 8 and
            // finished 6 give Have + "2" + NotPlay, in gold rather than the red used for errors.
            if (currentBoard != finishBoardNumber.Value)
            {
                message = MainStr.Have + (currentBoard - finishBoardNumber.Value).ToString() + MainStr.NotPlay;
                labelColor = System.Windows.Media.Brushes.Gold;
                return false;
            }

            // The print limit applies only when hasHandUpdate is set. With sumCount 3 and maxCount
            // 3 the print is refused, because 3 < 3 is false, and the message shows maxCount in
            // place of "&&".
            if (hasHandUpdate && !(sumCount < maxCount))
            {
                message = MainStr.MaxPrintCount.Replace("&&", maxCount.ToString());
                labelColor = System.Windows.Media.Brushes.Gold;
                return false;
            }

            // The table and basic info are fetched only after the checks pass, keyed by section,
            // round, segment and table.
            BridgeTable table = WebServiceUtil.GetTable(param.SectionID, param.RoundNO, param.SegNO, param.TableNO);
            TableBasicInfo baicInfo = WebServiceUtil.GetTableBasicInfo(param.SectionID, param.RoundNO, param.SegNO, param.TableNO);

            if (table == null || baicInfo == null)
            {
                message = MainStr.SelectError;
                labelColor = System.Windows.Media.Brushes.Red;
                return false;
            }

            // Builds the report with the caller's language. A null Report here means a parameter
            // failed and was already logged.
            ScoreSheet sheet = new ScoreSheet(param, tourname, table, baicInfo, language);
            if (sheet == null || sheet.Report == null)
            {
                message = MainStr.ProcessError;
                labelColor = System.Windows.Media.Brushes.Red;
                return false;
            }
            var pinter = Printer.GetPinter();
            pinter.PrintReport(sheet.Report);
            sheet.Dispose();
            message = MainStr.PrintScoreCardComplete;
            labelColor = System.Windows.Media.Brushes.Gold;

            // The print count is raised only after printing. If that service call fails, the print
            // still counts as success, and only a warning with the identifying keys is logged.
            bool ret = WebServiceUtil.PrintCountAdd(param.SectionID, param.RoundNO, param.SegNO, param.TableNO, param.IsHomeTeam);
            if (!ret)
            {
                var str = string.Format("counting print copies failed : Section={0},Round={1},Seg={2},Table={3},HomeTeam={4}", param.SectionID, param.RoundNO, param.SegNO, param.TableNO, param.IsHomeTeam);
                LogUtil.WriteLog(LogType.Warn, str);
            }
            return true;
        }


        /// <summary>
        /// Pair version. The board check and sheet fetch are keyed by section, PairPrintRounds and
        /// TeamNO, not round, segment and table, and no print count is sent after printing.
        /// </summary>
        public static bool PrintScoreSheetPair(ScoreSheetParam param, string tourname, string language, out string message, out System.Windows.Media.Brush labelColor, out bool printHand)
        {
            labelColor = System.Windows.Media.Brushes.Gold;
            //取出该场次下最小的以打完的轮次

            int currentBoard;
            bool hasHandUpdate;
            int sumCount;
            int maxCount;
            var finishBoardNumber = WebServiceUtil.GetFinishBoardNumberPair(param.SectionID, param.PairPrintRounds, param.TeamNO, out currentBoard, out printHand, out hasHandUpdate, out sumCount, out maxCount);
            if (!finishBoardNumber.HasValue)
            {
                message = MainStr.SelectError;
                labelColor = System.Windows.Media.Brushes.Red;
                return false;
            }


            // Unlike the team and board-a-match checks, this one blocks only when currentBoard is
            // greater than the finished number. Current 8 and finished 6 block with "2" to play,
            // while current 6 and finished 8 go on to print. The difference is an int? with a
            // value, so it prints as a plain number.
            if (currentBoard > finishBoardNumber)
            {
                message = MainStr.Have + (currentBoard - finishBoardNumber).ToString() + MainStr.NotPlay;
                labelColor = System.Windows.Media.Brushes.Gold;
                return false;
            }

            if (hasHandUpdate && !(sumCount < maxCount))
            {
                message = MainStr.MaxPrintCount.Replace("&&", maxCount.ToString());
                labelColor = System.Windows.Media.Brushes.Gold;
                return false;
            }

            // A null sheet from the service gives SelectError in red.
            PairScoreSheet sheet = WebServiceUtil.GetPairScoreSheet(param.SectionID, param.PairPrintRounds, param.TeamNO);

            if (sheet == null)
            {
                message = MainStr.SelectError;
                labelColor = System.Windows.Media.Brushes.Red;
                return false;
            }

            var report = new ScoreSheet(param, tourname, sheet, language);
            if (report == null || report.Report == null)
            {
                message = MainStr.ProcessError;
                labelColor = System.Windows.Media.Brushes.Red;
                return false;
            }
            var pinter = Printer.GetPinter();
            pinter.PrintReport(report.Report);
            report.Dispose();
            message = MainStr.PrintScoreCardComplete;
            labelColor = System.Windows.Media.Brushes.Gold;

            return true;
        }

        /// <summary>
        /// Board-a-match card. It follows the pair flow, passes the knockout flag to both service
        /// calls, uses the team print's exact-equality board check and sends no print count.
        /// </summary>
        public static bool PrintScoreSheetBAM(ScoreSheetParam param, string tourname, string language, out string message, out System.Windows.Media.Brush labelColor, out bool printHand)
        {
            labelColor = System.Windows.Media.Brushes.Gold;
            //取出该场次下最小的以打完的轮次
            bool knockout = param.SectionFormat == SectionFormatType.KnockOut;
            int currentBoard;
            bool hasHandUpdate;
            int sumCount;
            int maxCount;

            var finishBoardNumber = WebServiceUtil.GetFinishBoardNumberBAM(param.SectionID, knockout, param.PairPrintRounds, param.TeamNO, out currentBoard, out printHand, out hasHandUpdate, out sumCount, out maxCount);
            if (!finishBoardNumber.HasValue)
            {
                message = MainStr.SelectError;
                labelColor = System.Windows.Media.Brushes.Red;
                return false;
            }


            // With a value present, != on int? works like plain ints: current 10 and finished 10
            // go on to print, and any difference blocks.
            if (currentBoard != finishBoardNumber)
            {
                message = MainStr.Have + (currentBoard - finishBoardNumber).ToString() + MainStr.NotPlay;
                labelColor = System.Windows.Media.Brushes.Gold;
                return false;
            }

            if (hasHandUpdate && !(sumCount < maxCount))
            {
                message = MainStr.MaxPrintCount.Replace("&&", maxCount.ToString());
                labelColor = System.Windows.Media.Brushes.Gold;
                return false;
            }

            // The list is fetched by section, knockout flag, PairPrintRounds and TeamNO. Only null
            // is rejected, so an empty list still goes on to build and print a report.
            List<BAMScoreSheet> sheet = WebServiceUtil.GetBAMScoreSheet(param.SectionID, knockout, param.PairPrintRounds, param.TeamNO);

            if (sheet == null)
            {
                message = MainStr.SelectError;
                labelColor = System.Windows.Media.Brushes.Red;
                return false;
            }

            var report = new ScoreSheet(param, tourname, sheet, language);
            if (report == null || report.Report == null)
            {
                message = MainStr.ProcessError;
                labelColor = System.Windows.Media.Brushes.Red;
                return false;
            }
            // Printing, disposing and the success message happen in the same order as in the other
            // print methods.
            var pinter = Printer.GetPinter();
            pinter.PrintReport(report.Report);
            report.Dispose();
            message = MainStr.PrintScoreCardComplete;
            labelColor = System.Windows.Media.Brushes.Gold;

            return true;
        }
        #endregion
    }
}
