// Stand-in for the game's account server, a Parse server reached over REST: users sign up, log in (a session token is
// issued) and have their fields updated; the server also serves the reference data set with its version, and answers
// GET / with a Date header (the server time). Users and sessions are kept in a JSON file; each request is logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace AccountService
{
    public class AccountServer
    {
        private static readonly string[] Reserved = { "objectId", "createdAt", "updatedAt", "sessionToken", "passwordHash", "salt" };

        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private readonly string _dataPath;
        private readonly string _refsFolder;
        private readonly int _refsVersion;
        private readonly TextWriter _log;
        private JsonObject _users;
        private JsonObject _sessions;

        /// <param name="dataPath">The JSON file of users and sessions (created when missing).</param>
        /// <param name="refsFolder">The folder of NAME.json files served as the reference set.</param>
        /// <param name="refsVersion">The version of that set.</param>
        /// <param name="log">Where each request is logged, one line (the console if null).</param>
        public AccountServer(int port, string dataPath, string refsFolder, int refsVersion, TextWriter log = null)
        {
            Url = "http://127.0.0.1:" + port + "/";
            _dataPath = Path.GetFullPath(dataPath);
            _refsFolder = refsFolder;
            _refsVersion = refsVersion;
            _log = log ?? Console.Out;
        }

        public string Url { get; private set; }

        public void Start()
        {
            Load();
            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "AccountServer" }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (_listener.IsListening)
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
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private class Reply
        {
            public int Status;
            public byte[] Body;
            public string ContentType = "application/json";
        }

        private void Handle(HttpListenerContext context)
        {
            Reply reply;
            try
            {
                lock (_lock)
                    reply = Route(context.Request);
            }
            catch (Exception e)
            {
                Log("error " + e.Message);
                reply = Error(500, 1, e.Message);
            }
            try
            {
                var response = context.Response;
                response.StatusCode = reply.Status;
                response.ContentType = reply.ContentType;
                response.Headers["Date"] = DateTime.UtcNow.ToString("r");
                if (context.Request.HttpMethod != "HEAD")
                {
                    response.ContentLength64 = reply.Body.Length;
                    response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                }
                response.Close();
            }
            catch (Exception e)
            {
                // The client went away, or HttpListener has answered by itself (411 for a POST without a length).
                Log("no reply sent: " + e.Message);
            }
        }

        private Reply Route(HttpListenerRequest request)
        {
            var path = request.Url.AbsolutePath.Trim('/');
            var method = request.HttpMethod;
            // Parse Server refuses a request without an X-Parse-Application-Id header with 403
            // unauthorized; this stub reads no application id or REST key and serves every
            // request.
            var token = request.Headers["X-Parse-Session-Token"];
            if (path == "" && (method == "GET" || method == "HEAD"))
            {
                Log("time");
                return Json(200, new JsonObject { ["time"] = DateTime.UtcNow.ToString("o") });
            }
            if (path == "users" && method == "POST")
                return SignUp(ReadBody(request));
            // Parse Server takes /login by GET and by POST; here only GET reaches LogIn, and a
            // POST gets 404.
            if (path == "login" && method == "GET")
                return LogIn(request.QueryString["username"], request.QueryString["password"]);
            if (path == "users/me" && method == "GET")
                return Me(token);
            if (path.StartsWith("users/") && method == "PUT")
                return Update(path.Substring("users/".Length), token, ReadBody(request));
            if (path == "logout" && method == "POST")
                return LogOut(token);
            if (path == "refs/version" && method == "GET")
            {
                Log("refs version " + _refsVersion);
                return Json(200, new JsonObject { ["version"] = _refsVersion });
            }
            if (path == "refs" && method == "GET")
                return References();
            Log("unknown " + method + " /" + path);
            return Error(404, 1, "No such endpoint: " + method + " /" + path);
        }

        private Reply SignUp(JsonObject body)
        {
            if (body == null)
                return Error(400, 107, "Invalid JSON");
            var userName = (string)body["username"];
            var password = (string)body["password"];
            if (string.IsNullOrEmpty(userName))
                return Error(400, 200, "Missing username");
            if (string.IsNullOrEmpty(password))
                return Error(400, 201, "Missing password");
            if (FindByName(userName) != null)
            {
                Log("signup " + userName + ": the name is taken");
                return Error(400, 202, "Account already exists for this username.");
            }

            var id = NewId(10);
            var now = Now();
            var user = new JsonObject();
            // Parse Server gives a new user a default ACL under which the user may read and write
            // itself; this stub stores none, and MayWrite's fallback then gives the same write
            // rule.
            foreach (var field in body)
                if (field.Key != "password" && !Reserved.Contains(field.Key))
                    user[field.Key] = Apply(null, field.Value);
            SetPassword(user, password);
            user["objectId"] = id;
            user["createdAt"] = now;
            user["updatedAt"] = now;
            _users[id] = user;
            var sessionToken = NewSession(id);
            Save();
            Log("signup " + userName);
            return Json(201, new JsonObject { ["objectId"] = id, ["createdAt"] = now, ["sessionToken"] = sessionToken });
        }

        private Reply LogIn(string userName, string password)
        {
            var user = FindByName(userName);
            if (user == null)
            {
                Log("login " + userName + ": no such user");
                return Error(404, 101, "Invalid username/password.");
            }
            if (password == null || !CheckPassword(user, password))
            {
                Log("login " + userName + ": wrong password");
                // A wrong password gives 401 here, while Parse Server answers 404 with code 101,
                // as for an unknown user.
                return Error(401, 101, "Invalid username/password.");
            }
            var sessionToken = NewSession((string)user["objectId"]);
            Save();
            Log("login " + userName);
            return Json(200, PublicUser(user, sessionToken));
        }

        private Reply Me(string token)
        {
            var user = BySession(token);
            if (user == null)
                return Error(401, 209, "Invalid session token");
            Log("me " + user["username"]);
            return Json(200, PublicUser(user, token));
        }

        private Reply Update(string id, string token, JsonObject body)
        {
            var caller = BySession(token);
            if (caller == null)
                return Error(401, 209, "Invalid session token");
            var user = _users[id] as JsonObject;
            if (user == null)
                return Error(404, 101, "Object not found.");
            if (!MayWrite(user, (string)caller["objectId"]))
            {
                Log("update " + user["username"] + ": refused to " + caller["username"]);
                return Error(403, 206, "Insufficient auth to modify user");
            }
            if (body == null)
                return Error(400, 107, "Invalid JSON");
            var newName = body["username"] == null ? null : (string)body["username"];
            if (newName != null)
            {
                var other = FindByName(newName);
                if (newName == "" || (other != null && other != user))
                    return Error(400, 202, "Account already exists for this username.");
            }

            foreach (var field in body)
            {
                if (Reserved.Contains(field.Key))
                    continue;
                if (field.Key == "password")
                    SetPassword(user, (string)field.Value);
                else if (IsOperation(field.Value, "Delete"))
                    user.Remove(field.Key);
                else
                    user[field.Key] = Apply(user[field.Key], field.Value);
            }
            var now = Now();
            user["updatedAt"] = now;
            Save();
            Log("update " + user["username"] + ": " + string.Join(", ", body.Select(f => f.Key)));
            return Json(200, new JsonObject { ["updatedAt"] = now });
        }

        private Reply LogOut(string token)
        {
            var user = BySession(token);
            if (user == null)
                return Error(401, 209, "Invalid session token");
            _sessions.Remove(token);
            Save();
            Log("logout " + user["username"]);
            return Json(200, new JsonObject());
        }

        private Reply References()
        {
            var files = _refsFolder != null && Directory.Exists(_refsFolder)
                ? Directory.GetFiles(_refsFolder, "*.json").OrderBy(f => f).ToArray()
                : new string[0];
            using (var stream = new MemoryStream())
            {
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    foreach (var file in files)
                        zip.CreateEntryFromFile(file, Path.GetFileName(file));
                }
                Log("refs download: version " + _refsVersion + ", " + files.Length + " files");
                return new Reply { Status = 200, Body = stream.ToArray(), ContentType = "application/zip" };
            }
        }

        // ---- Users, passwords, sessions and access rules

        private JsonObject FindByName(string userName)
        {
            return _users.Select(u => u.Value as JsonObject).FirstOrDefault(u => (string)u["username"] == userName);
        }

        private JsonObject BySession(string token)
        {
            if (string.IsNullOrEmpty(token) || _sessions[token] == null)
                return null;
            return _users[(string)_sessions[token]] as JsonObject;
        }

        private string NewSession(string userId)
        {
            var token = "r:" + NewId(32);
            _sessions[token] = userId;
            return token;
        }

        private static JsonObject PublicUser(JsonObject user, string sessionToken)
        {
            var result = (JsonObject)user.DeepClone();
            result.Remove("passwordHash");
            result.Remove("salt");
            result["sessionToken"] = sessionToken;
            return result;
        }

        private static void SetPassword(JsonObject user, string password)
        {
            var salt = RandomNumberGenerator.GetBytes(16);
            user["salt"] = Convert.ToBase64String(salt);
            user["passwordHash"] = Convert.ToBase64String(Hash(password, salt));
        }

        private static bool CheckPassword(JsonObject user, string password)
        {
            var hash = Hash(password, Convert.FromBase64String((string)user["salt"]));
            return CryptographicOperations.FixedTimeEquals(hash, Convert.FromBase64String((string)user["passwordHash"]));
        }

        private static byte[] Hash(string password, byte[] salt)
        {
            return Rfc2898DeriveBytes.Pbkdf2(password, salt, 10000, HashAlgorithmName.SHA256, 32);
        }

        /// <summary>
        /// Parse's rule: with an ACL on the user, those it grants write may write; without one, the user itself.
        /// </summary>
        private static bool MayWrite(JsonObject user, string callerId)
        {
            var acl = user["ACL"] as JsonObject;
            if (acl == null)
                return callerId == (string)user["objectId"];
            return Grants(acl[callerId], "write") || Grants(acl["*"], "write");
        }

        private static bool Grants(JsonNode policy, string right)
        {
            var value = (policy as JsonObject)?[right];
            return value != null && value.GetValueKind() == JsonValueKind.True;
        }

        private static bool IsOperation(JsonNode value, string operation)
        {
            var op = (value as JsonObject)?["__op"];
            return op != null && op.GetValueKind() == JsonValueKind.String && (string)op == operation;
        }

        /// <summary>
        /// The new value of a field: Parse's Add operation appends to the array, any other value replaces it.
        /// </summary>
        private static JsonNode Apply(JsonNode current, JsonNode value)
        {
            // Only Add and Delete act as operations here; Parse's others, such as Increment,
            // AddUnique and Remove, are stored as the literal {"__op": ...} object instead of
            // being applied.
            if (!IsOperation(value, "Add"))
                return value?.DeepClone();
            var array = current is JsonArray ? (JsonArray)current.DeepClone() : new JsonArray();
            foreach (var item in (JsonArray)value["objects"])
                array.Add(item?.DeepClone());
            return array;
        }

        // ---- Storage and replies

        private void Load()
        {
            var data = File.Exists(_dataPath) ? JsonNode.Parse(File.ReadAllText(_dataPath)) as JsonObject : null;
            _users = data?["users"] as JsonObject ?? new JsonObject();
            _sessions = data?["sessions"] as JsonObject ?? new JsonObject();
        }

        private void Save()
        {
            var data = new JsonObject { ["users"] = _users.DeepClone(), ["sessions"] = _sessions.DeepClone() };
            Directory.CreateDirectory(Path.GetDirectoryName(_dataPath));
            var temp = _dataPath + ".tmp";
            File.WriteAllText(temp, data.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, _dataPath, true);
        }

        private static JsonObject ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                try
                {
                    return JsonNode.Parse(reader.ReadToEnd()) as JsonObject;
                }
                catch (JsonException)
                {
                    return null;
                }
            }
        }

        private static Reply Json(int status, JsonNode body)
        {
            return new Reply { Status = status, Body = Encoding.UTF8.GetBytes(body.ToJsonString()) };
        }

        private static Reply Error(int status, int code, string message)
        {
            return Json(status, new JsonObject { ["code"] = code, ["error"] = message });
        }

        private static string Now()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
        }

        private static string NewId(int length)
        {
            const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            return new string(Enumerable.Range(0, length).Select(_ => chars[RandomNumberGenerator.GetInt32(chars.Length)]).ToArray());
        }

        private void Log(string line)
        {
            lock (_log)
            {
                _log.WriteLine(line);
                _log.Flush();
            }
        }
    }
}
