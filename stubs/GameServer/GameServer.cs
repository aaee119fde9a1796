// Stand-in for the game's server: answers the two posts that Login02 makes, on 127.0.0.1 at the
// port given as its argument, and keeps the players in memory.
using System.Net;
using System.Web;

public static class GameServer
{
    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]));
        Console.WriteLine("Game server stand-in on http://127.0.0.1:" + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port)
    {
        // ID -> phone number, device name, ADS
        var players = new SortedDictionary<int, string[]>();
        var http = new HttpListener();
        http.Prefixes.Add($"http://127.0.0.1:{port}/");
        http.Start();
        Task.Run(() =>
        {
            while (http.IsListening)
            {
                HttpListenerContext c = http.GetContext();
                var form = HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd());
                string answer = Answer(c.Request.Url.AbsolutePath, form, players);
                if (answer == null)
                    c.Response.StatusCode = 404;
                using (var w = new StreamWriter(c.Response.OutputStream))
                    w.Write(answer);
            }
        });
        return http;
    }

    static string Answer(string path, System.Collections.Specialized.NameValueCollection form, SortedDictionary<int, string[]> players)
    {
        if (path == "/Projects/Class/hannuota/game02/Login02.php")
        {
            // The same ID for a device that is known, the next free one from 1 otherwise.
            int id = players.FirstOrDefault(p => p.Value[0] == form["PhoneNumber"]).Key;
            if (id == 0)
            {
                for (id = 1; players.ContainsKey(id); id++) { }
                players[id] = new[] { form["PhoneNumber"], form["DeviceName"], "0" };
            }
            return id.ToString();
        }
        if (path == "/Projects/Class/hannuota/game02/Update_list.php" && int.TryParse(form["ID"], out int player))
        {
            if (!players.ContainsKey(player))
                players[player] = new[] { "", "", "" };
            players[player][2] = form["ADS"];
            return string.Join("\n", players.Select(p => p.Key + "," + p.Value[1] + "," + p.Value[2]));
        }
        return null;
    }
}
