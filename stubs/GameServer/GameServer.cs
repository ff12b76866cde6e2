// Stand-in for the game's server: answers every path the game's ServerManager calls, in memory, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

/// <summary>
/// The game's API over HttpListener. Players and sessions give tokens; a save is kept per player
/// (the token names the player); level player counts grow with each LevelUp; statistics are
/// recorded; only receipts the store stand-in issued are accepted. The state is readable for tests.
/// </summary>
public sealed class GameServer : IDisposable
{
    public const string Success = "SUCCESS";
    public const string StoreName = "StandInStore";
    public const string BundleId = "com.example.wordgame";

    /// <summary>One LevelUserStatistic/Add report.</summary>
    public sealed class Statistic
    {
        public Statistic(long levelId, string playerId)
        {
            LevelID = levelId;
            PlayerID = playerId;
        }

        public long LevelID { get; }
        public string PlayerID { get; }
    }

    private readonly object _gate = new object();
    private readonly HashSet<string> _players = new HashSet<string>();
    private readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();
    private readonly Dictionary<string, string> _saves = new Dictionary<string, string>();
    private readonly Dictionary<long, long> _levelPlayers = new Dictionary<long, long>();
    private readonly List<Statistic> _statistics = new List<Statistic>();
    private readonly HttpListener _listener;
    private readonly Thread _loop;

    private GameServer(int port)
    {
        Port = port;
        _listener = new HttpListener();
        _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        _listener.Start();
        _loop = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
        _loop.Start();
    }

    public int Port { get; }

    /// <summary>Token to the platform id of the player it names.</summary>
    public IReadOnlyDictionary<string, string> Tokens { get { lock (_gate) return new Dictionary<string, string>(_tokens); } }

    /// <summary>Platform id to the (encrypted) save uploaded last.</summary>
    public IReadOnlyDictionary<string, string> Saves { get { lock (_gate) return new Dictionary<string, string>(_saves); } }

    /// <summary>Level id to its player count.</summary>
    public IReadOnlyDictionary<long, long> LevelPlayers { get { lock (_gate) return new Dictionary<long, long>(_levelPlayers); } }

    public IReadOnlyList<Statistic> Statistics { get { lock (_gate) return _statistics.ToArray(); } }

    /// <summary>Starts listening on 127.0.0.1 at port (0: a free one, see Port).</summary>
    public static GameServer Start(int port)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        return new GameServer(port);
    }

    public void Stop()
    {
        if (_listener.IsListening)
        {
            _listener.Stop();
            _listener.Close();
            _loop.Join();
        }
    }

    public void Dispose()
    {
        Stop();
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.GetContext();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return;
            }
            try
            {
                Handle(context);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + e.Message);
                context.Response.Abort();
            }
        }
    }

    private void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string body;
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }
        string path = request.Url.AbsolutePath.TrimEnd('/');
        ResponseBase answer;
        lock (_gate)
        {
            answer = Answer(path.ToLowerInvariant(), body, TokenOf(request));
        }
        int status = int.Parse(answer.ResponseCode.Code, CultureInfo.InvariantCulture);
        byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
        Console.WriteLine("GameServer: " + request.HttpMethod + " " + path + " -> " + status + " " + answer.ResponseMessage);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    private ResponseBase Answer(string path, string body, string token)
    {
        switch (path)
        {
            case "/api/player/add":
            {
                PlayerRequest player = Read<PlayerRequest>(body);
                if (player == null || string.IsNullOrEmpty(player.SocialPlatformID))
                {
                    return Fail(400, "BAD_REQUEST");
                }
                _players.Add(player.SocialPlatformID);
                return Ok(new SessionResponse { Token = NewToken(player.SocialPlatformID) });
            }
            case "/api/session/generate":
            {
                SessionRequest session = Read<SessionRequest>(body);
                if (session == null || string.IsNullOrEmpty(session.SocialPlatformID))
                {
                    return Fail(400, "BAD_REQUEST");
                }
                if (!_players.Contains(session.SocialPlatformID))
                {
                    return Fail(404, "PLAYER_NOT_FOUND");
                }
                return Ok(new SessionResponse { Token = NewToken(session.SocialPlatformID) });
            }
            case "/api/savegame/add":
            {
                string player;
                if (token == null || !_tokens.TryGetValue(token, out player))
                {
                    return Fail(401, "INVALID_TOKEN");
                }
                SaveGameRequest save = Read<SaveGameRequest>(body);
                if (save == null || save.SaveGame == null)
                {
                    return Fail(400, "BAD_REQUEST");
                }
                _saves[player] = save.SaveGame;
                return Ok(new ResponseBase());
            }
            case "/api/savegame/load":
            {
                string player;
                if (token == null || !_tokens.TryGetValue(token, out player))
                {
                    return Fail(401, "INVALID_TOKEN");
                }
                string save;
                // A player with no save gets an empty one, which the client leaves alone.
                return Ok(new SaveGameResponse { SaveGame = _saves.TryGetValue(player, out save) ? save : string.Empty });
            }
            case "/api/timestamp/getutctime":
                return Ok(new TimeStampResponse { Now = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture) });
            case "/api/level/up":
            case "/api/level/players":
            {
                LevelRequest level = Read<LevelRequest>(body);
                if (level == null)
                {
                    return Fail(400, "BAD_REQUEST");
                }
                long players;
                _levelPlayers.TryGetValue(level.Level, out players);
                if (path == "/api/level/up")
                {
                    _levelPlayers[level.Level] = ++players;
                }
                return Ok(new LevelResponse { Players = players });
            }
            case "/api/leveluserstatistic/add":
            {
                LevelUserStatisticRequest statistic = Read<LevelUserStatisticRequest>(body);
                if (statistic == null)
                {
                    return Fail(400, "BAD_REQUEST");
                }
                _statistics.Add(new Statistic(statistic.LevelID, statistic.PlayerID));
                return Ok(new ResponseBase());
            }
            case "/api/inapp/receiptvalidation":
                return ValidateReceipt(Read<AddInAppPurchaseRequest>(body));
            default:
                return Fail(404, "NOT_FOUND");
        }
    }

    /// <summary>
    /// Accepts only receipts of the store stand-in for the game's bundle.
    /// </summary>
    private ResponseBase ValidateReceipt(AddInAppPurchaseRequest purchase)
    {
        if (purchase == null || string.IsNullOrEmpty(purchase.Receipt))
        {
            return Fail(400, "BAD_REQUEST");
        }
        StoreReceipt receipt = Read<StoreReceipt>(purchase.Receipt);
        StoreReceiptPayload payload = receipt == null ? null : Read<StoreReceiptPayload>(receipt.Payload);
        if (payload == null || receipt.Store != StoreName || payload.bundleId != BundleId ||
            string.IsNullOrEmpty(payload.productId))
        {
            return Fail(400, "INVALID_RECEIPT");
        }
        return Ok(new AddInAppReceiptResponse { ProductID = payload.productId });
    }

    private string NewToken(string player)
    {
        string token = Guid.NewGuid().ToString("N");
        _tokens[token] = player;
        return token;
    }

    /// <summary>
    /// The client names its auth header after the game; the header whose name ends in "TokenAPI" is it.
    /// </summary>
    private static string TokenOf(HttpListenerRequest request)
    {
        foreach (string name in request.Headers.AllKeys)
        {
            if (name != null && name.EndsWith("TokenAPI", StringComparison.OrdinalIgnoreCase))
            {
                return request.Headers[name];
            }
        }
        return null;
    }

    private static T Read<T>(string json) where T : class
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            return null;
        }
        try
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static T Ok<T>(T answer) where T : ResponseBase
    {
        answer.ResponseCode = new ResponseCode { Code = "200" };
        answer.ResponseMessage = Success;
        return answer;
    }

    private static ResponseBase Fail(int status, string message)
    {
        return new ResponseBase
        {
            ResponseCode = new ResponseCode { Code = status.ToString(CultureInfo.InvariantCulture) },
            ResponseMessage = message
        };
    }
}
