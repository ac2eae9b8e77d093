// Stand-in for the tournament's web service, which can't be had here: it answers WebServiceUtil's eleven calls
// from the small tournament in the data file named first on its command line, held in memory.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

JsonNode data = JsonNode.Parse(File.ReadAllText(args[0]))!;
var counts = new ConcurrentDictionary<string, int>();
var app = WebApplication.Create(args[1..]);

JsonNode? Section(int sectionID) => data["Sections"]!.AsArray().FirstOrDefault(s => (int)s!["SectionID"]! == sectionID);

JsonNode? Table(int sectionID, int roundNO, int segNO, int tableNO) => Section(sectionID)?["Tables"]?.AsArray()
    .FirstOrDefault(t => (int)t!["RoundNO"]! == roundNO && (int)t["SegNO"]! == segNO && (int)t["TableNO"]! == tableNO);

// The rows of the asked rounds, such as "1,2"
JsonArray InRounds(JsonNode rows, string rounds) =>
    new(rows.AsArray().Where(r => rounds.Split(',').Select(int.Parse).Contains((int)r!["Round"]!)).Select(r => r!.DeepClone()).ToArray());

JsonNode? Pair(int sectionID, string rounds, int pairNO)
{
    JsonNode? sheet = Section(sectionID)?["Pairs"]?.AsArray().FirstOrDefault(p => (int)p!["PairNO"]! == pairNO)?.DeepClone();
    if (sheet != null)
        sheet["boards"] = InRounds(sheet["boards"]!, rounds);
    return sheet;
}

JsonArray? TeamRows(int sectionID, bool knockout, string rounds, int teamNO)
{
    JsonNode? section = Section(sectionID);
    if (section == null || ((string)section["SectionFormat"]! == "KnockOut") != knockout)
        return null;
    JsonNode? team = section["Teams"]?.AsArray().FirstOrDefault(t => (int)t!["TeamNO"]! == teamNO);
    return team == null ? null : InRounds(team["Rows"]!, rounds);
}

IResult Found(JsonNode? node) => node == null ? Results.NotFound() : Results.Json(node);

IResult Finish(int sectionID, int finished, int current, string countKey)
{
    JsonNode section = Section(sectionID)!;
    return Results.Json(new JsonObject
    {
        ["FinishBoardNumber"] = finished, ["CurrentBoard"] = current, ["SumCount"] = counts.GetValueOrDefault(countKey),
        ["PrintHand"] = section["PrintHand"]!.DeepClone(), ["HasHandUpdate"] = section["HasHandUpdate"]!.DeepClone(), ["MaxCount"] = section["MaxCount"]!.DeepClone()
    });
}

app.MapGet("/GetTestParam", () => Found(data["Test"]!["Param"]));
app.MapGet("/GetTestTable", () => Found(data["Test"]!["Table"]));
app.MapGet("/GetTestTableBasicInfo", () => Found(data["Test"]!["BasicInfo"]));
app.MapGet("/GetTable", (int sectionID, int roundNO, int segNO, int tableNO) => Found(Table(sectionID, roundNO, segNO, tableNO)?["Table"]));
app.MapGet("/GetTableBasicInfo", (int sectionID, int roundNO, int segNO, int tableNO) => Found(Table(sectionID, roundNO, segNO, tableNO)?["BasicInfo"]));

app.MapGet("/GetFinishBoardNumber", (int sectionID, int roundNO, int segNO, int tableNO, bool isHomeTeam) =>
{
    JsonNode? table = Table(sectionID, roundNO, segNO, tableNO)?["Table"];
    if (table == null)
        return Results.NotFound();
    JsonArray open = table["OpenBoards"]!.AsArray(), close = table["CloseBoards"]!.AsArray();
    int finished = open.Count(o => o!["Score"] != null && close.Any(c => (int)c!["BoardNO"]! == (int)o["BoardNO"]! && c["Score"] != null));
    return Finish(sectionID, finished, open.Count, $"{sectionID}/{roundNO}/{segNO}/{tableNO}/{isHomeTeam}");
});

app.MapGet("/PrintCountAdd", (int sectionID, int roundNO, int segNO, int tableNO, bool isHomeTeam) =>
{
    if (Table(sectionID, roundNO, segNO, tableNO) == null)
        return false;
    counts.AddOrUpdate($"{sectionID}/{roundNO}/{segNO}/{tableNO}/{isHomeTeam}", 1, (key, count) => count + 1);
    return true;
});

app.MapGet("/GetFinishBoardNumberPair", (int sectionID, string rounds, int pairNO) =>
{
    JsonArray? boards = Pair(sectionID, rounds, pairNO)?["boards"]?.AsArray();
    return boards == null ? Results.NotFound()
        : Finish(sectionID, boards.Count(b => !string.IsNullOrEmpty((string?)b!["Result"])), boards.Count, $"pair/{sectionID}/{pairNO}");
});

app.MapGet("/GetPairScoreSheet", (int sectionID, string rounds, int pairNO) => Found(Pair(sectionID, rounds, pairNO)));

app.MapGet("/GetFinishBoardNumberBAM", (int sectionID, bool knockout, string rounds, int teamNO) =>
{
    JsonArray? rows = TeamRows(sectionID, knockout, rounds, teamNO);
    return rows == null ? Results.NotFound()
        : Finish(sectionID, rows.Count(r => r!["BAMScore"] != null), rows.Count, $"team/{sectionID}/{teamNO}");
});

app.MapGet("/GetBAMScoreSheet", (int sectionID, bool knockout, string rounds, int teamNO) => Found(TeamRows(sectionID, knockout, rounds, teamNO)));

app.Run();
