// Stands for the game's own server (the user and leaderboard service the game's UserManager, SocialService and
// RequestRunner talk to): an HttpListener on 127.0.0.1 that keeps the users (by device id), their names and best
// scores in memory. Every request is a GET; a device it does not know yet is registered on the spot.
//   login?device=D                -> {"Name": null|"...", "Highscore": n, "PlaceNo": p}
//   setname?device=D&name=N       -> {"OperationResult": bool}  (false for a name shorter than 3 or longer than
//                                     20 characters, or one another user already has, case ignored)
//   score?device=D&score=S        -> {"OperationResult": true}   (the best score is kept)
//   leaderboard?device=D&count=C  -> {"TopPlayers": [{"Name", "Highscore", "PlaceNo"}...], "PlayerPosition": p,
//                                     "PlayersCount": c}  (best score first, then the earlier user)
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
            object reply;
            lock (_lock)
            {
                UserEntry user = query["device"] != null ? GetOrRegister(query["device"]) : null;
                if (user == null)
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
            context.Response.StatusCode = reply != null ? 200 : 404;
            context.Response.ContentType = reply != null ? "application/json" : "text/plain";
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
