// Stand-in for the shop's back end (Rentenor API): entry point of
// `dotnet run --project stubs/RentenorApi --urls http://127.0.0.1:5080`.
using System;
using RentenorApi;

string url = null;
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--urls" && i + 1 < args.Length)
    {
        url = args[i + 1];
    }
    else if (args[i].StartsWith("--urls=", StringComparison.Ordinal))
    {
        url = args[i].Substring("--urls=".Length);
    }
}
url ??= Environment.GetEnvironmentVariable("ASPNETCORE_URLS") ?? RentenorServer.DefaultUrl;

var app = RentenorServer.Create(url);
app.Run();
