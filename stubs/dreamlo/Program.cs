// Plain stand-in of the dreamlo leaderboard server for the game's HighScoreManager; not dreamlo.
// Usage: dotnet run --project stubs/dreamlo PORT   (listens on 127.0.0.1:PORT, entries kept in memory)
// GET /lb/CODE/add/NAME/SCORE stores an entry, a name's new score replacing its old one.
// GET /lb/CODE/pipe/ answers every entry, one a line, "name|score", highest score first.
// A proxied request's absolute-form target (http://dreamlo.com/lb/...) is taken as its path.
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

var entries = new Dictionary<string, long>();
var app = WebApplication.Create();
app.MapGet("/lb/{code}/add/{name}/{score}", (string name, long score) =>
{
    lock (entries)
        entries[name] = score;
    return "OK";
});
app.MapGet("/lb/{code}/pipe", () =>
{
    lock (entries)
        return string.Concat(entries.OrderByDescending(e => e.Value).Select(e => e.Key + "|" + e.Value + "\n"));
});
app.Run("http://127.0.0.1:" + args[0]);
