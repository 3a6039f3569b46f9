// Stands for the game's own server (the user and leaderboard service the game's UserManager, SocialService and
// RequestRunner talk to): an HttpListener on 127.0.0.1 that keeps the users (by device id), their names and best
// scores in memory. Every request is a GET; a device it does not know yet is registered on the spot.
//   login?device=D                -> {"Name": null|"...", "Highscore": n, "PlaceNo": p}
//   setname?device=D&name=N       -> {"OperationResult": bool}  (false for a name shorter than 3 or longer than
//                                     20 characters, or one another user already has, case ignored)
//   score?device=D&score=S        -> {"OperationResult": true}   (the best score is kept)
//   leaderboard?device=D&count=C  -> {"TopPlayers": [{"Name", "Highscore", "PlaceNo"}...], "PlayerPosition": p,
//                                     "PlayersCount": c}  (best score first, then the earlier user)
// env GAME_SERVER_USERS="Name:score,Name2:score2" registers those players (on devices of their own) at the start.
// It also answers the outside services that the game reaches through WWW (the player points their hosts here):
//   json.gp                       -> {"geoplugin_countryCode": env GAME_COUNTRY, default "US"}  (geolocation)
//   config                        -> {"ImageUrl": "<this server>/crosspromo.jpg", "GameUrl": "<a store link>"}
//                                     (the remote config)
//   crosspromo.jpg                -> a small JPEG image (the cross-promotion advert)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace GameServer
{
    public class Server
    {
        private const int NameMinLength = 3;
        private const int NameMaxLength = 20;

        private class UserEntry
        {
            public int Order;
            public string Name;
            public int Highscore;
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, UserEntry> _users = new Dictionary<string, UserEntry>();
        private readonly object _lock = new object();
        private Thread _thread;

        public static Server Start(int port)
        {
            var server = new Server();
            string users = Environment.GetEnvironmentVariable("GAME_SERVER_USERS");
            foreach (string entry in (users ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = entry.Split(':');
                UserEntry user = server.GetOrRegister("seeded-" + server._users.Count);
                user.Name = pair[0];
                user.Highscore = pair.Length > 1 ? int.Parse(pair[1]) : 0;
            }
            server._listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server._listener.Start();
            server._thread = new Thread(server.Serve) { IsBackground = true, Name = "GameServer" };
            server._thread.Start();
            return server;
        }

        public void Stop()
        {
            _listener.Stop();
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.Trim('/');
            var query = context.Request.QueryString;
            if (path == "crosspromo.jpg")
            {
                Send(context, 200, "image/jpeg", CrossPromoImage);
                return;
            }

            object reply;
            lock (_lock)
            {
                UserEntry user = query["device"] != null ? GetOrRegister(query["device"]) : null;
                if (path == "json.gp")
                    reply = new Dictionary<string, string> { { "geoplugin_countryCode", Environment.GetEnvironmentVariable("GAME_COUNTRY") ?? "US" } };
                else if (path == "config")
                    reply = new { ImageUrl = context.Request.Url.GetLeftPart(UriPartial.Authority) + "/crosspromo.jpg", GameUrl = PromotedGame };
                else if (user == null)
                    reply = null;
                else if (path == "login")
                    reply = new { user.Name, user.Highscore, PlaceNo = PlaceOf(user) };
                else if (path == "setname")
                    reply = new { OperationResult = SetName(user, query["name"] ?? "") };
                else if (path == "score")
                    reply = new { OperationResult = PostScore(user, query["score"]) };
                else if (path == "leaderboard")
                    reply = Leaderboard(user, query["count"]);
                else
                    reply = null;
            }

            byte[] body = Encoding.UTF8.GetBytes(reply != null ? JsonConvert.SerializeObject(reply) : "not found");
            Send(context, reply != null ? 200 : 404, reply != null ? "application/json" : "text/plain", body);
        }

        private const string PromotedGame = "https://play.google.com/store/apps/details?id=com.example.promoted";

        // A JPEG header of a 64x32 image: start, baseline frame (8-bit, height, width, 3 components), end.
        private static readonly byte[] CrossPromoImage =
        {
            0xFF, 0xD8, 0xFF, 0xC0, 0x00, 0x11, 0x08, 0x00, 0x20, 0x00, 0x40,
            0x03, 0x01, 0x22, 0x00, 0x02, 0x11, 0x01, 0x03, 0x11, 0x01, 0xFF, 0xD9
        };

        private static void Send(HttpListenerContext context, int status, string type, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private UserEntry GetOrRegister(string device)
        {
            UserEntry user;
            if (!_users.TryGetValue(device, out user))
            {
                user = new UserEntry { Order = _users.Count };
                _users[device] = user;
            }
            return user;
        }

        private bool SetName(UserEntry user, string name)
        {
            if (name.Length < NameMinLength || name.Length > NameMaxLength)
                return false;
            if (_users.Values.Any(u => u != user && string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase)))
                return false;
            user.Name = name;
            return true;
        }

        private bool PostScore(UserEntry user, string score)
        {
            int value;
            if (!int.TryParse(score, out value))
                return false;
            user.Highscore = Math.Max(user.Highscore, value);
            return true;
        }

        private List<UserEntry> Ranking()
        {
            return _users.Values.OrderByDescending(u => u.Highscore).ThenBy(u => u.Order).ToList();
        }

        private int PlaceOf(UserEntry user)
        {
            return Ranking().IndexOf(user) + 1;
        }

        private object Leaderboard(UserEntry user, string count)
        {
            int top;
            if (!int.TryParse(count, out top))
                top = 0;
            List<UserEntry> ranking = Ranking();
            var players = ranking.Take(top).Select((u, i) => new
            {
                Name = u.Name ?? "Player " + (u.Order + 1),
                u.Highscore,
                PlaceNo = i + 1
            }).ToList();
            return new { TopPlayers = players, PlayerPosition = ranking.IndexOf(user) + 1, PlayersCount = ranking.Count };
        }
    }
}
