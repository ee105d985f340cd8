// Stands in for the club's remote API servers (see RankApiServer.cs): `dotnet run --project stubs/RankApi -- PORT [DATA.json]`.
using RankApi;

var app = RankApiServer.Start(int.Parse(args[0]), args.Length > 1 ? args[1] : RankApiServer.DefaultDataPath);
Console.WriteLine("Rank API stand-in on " + string.Join(", ", app.Urls));
app.WaitForShutdown();
