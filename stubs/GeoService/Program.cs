// Stand-in for the geo web service (gwb-query/gwb-suggestions) and its OAuth token service, which cannot be reached from here.
// Serves a small address registry from registry.csv on localhost for development and tests.
// Usage: dotnet GeoService.dll [port]   (default port 5186)
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

const string UserName = "sync.user@mail.example";
const string Password = "geo-stub-wachtwoord";
const string ClientId = "<CLIENT_ID>";
const string ClientSecret = "geo-stub-geheim";
const string Scope = "2dgeoservice";

int port = 5186;
if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 1 || port > 65535))
{
    Console.Error.WriteLine("Gebruik: dotnet GeoService.dll [port]");
    return 2;
}

var registry = LoadRegistry(Path.Combine(AppContext.BaseDirectory, "registry.csv"));
var tokens = new ConcurrentDictionary<string, bool>();
var postcodePattern = new Regex("^[0-9]{4}[A-Za-z]{2}$");
var logLock = new object();

var listener = new HttpListener();
listener.Prefixes.Add($"http://localhost:{port}/");
listener.Start();
Console.WriteLine($"GeoService luistert op http://localhost:{port}/");
Console.Out.Flush();

while (true)
{
    var context = await listener.GetContextAsync();
    _ = Task.Run(() => Handle(context));
}

void Handle(HttpListenerContext context)
{
    var request = context.Request;
    var response = context.Response;
    int status;
    try
    {
        string path = request.Url!.AbsolutePath.TrimEnd('/');
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        (status, string? json) = (request.HttpMethod, path) switch
        {
            ("POST", "/connect/token") => Token(request, body),
            ("POST", "/api/gwb-query") => Geo(request, body, exact: true),
            ("POST", "/api/gwb-suggestions") => Geo(request, body, exact: false),
            _ => (404, null),
        };
        response.StatusCode = status;
        if (json != null)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            response.ContentType = "application/json";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes);
        }
        else
        {
            response.ContentLength64 = 0;
        }
    }
    catch (Exception ex)
    {
        status = 500;
        try { response.StatusCode = 500; } catch { }
        Console.Error.WriteLine(ex);
    }
    finally
    {
        try { response.Close(); } catch { }
    }
    lock (logLock)
    {
        Console.WriteLine($"{DateTime.Now:HH:mm:ss} {request.HttpMethod} {request.Url?.AbsolutePath} -> {status}");
        Console.Out.Flush();
    }
}

(int, string?) Token(HttpListenerRequest request, string body)
{
    var form = new Dictionary<string, string>();
    foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
    {
        int eq = pair.IndexOf('=');
        string key = WebUtility.UrlDecode(eq < 0 ? pair : pair[..eq]);
        form[key] = WebUtility.UrlDecode(eq < 0 ? "" : pair[(eq + 1)..]);
    }
    string? clientId = null, clientSecret = null;
    string? auth = request.Headers["Authorization"];
    if (auth != null && auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
    {
        try
        {
            string decoded = Encoding.UTF8.GetString(Convert.FromBase64String(auth[6..].Trim()));
            int colon = decoded.IndexOf(':');
            if (colon >= 0)
            {
                clientId = WebUtility.UrlDecode(decoded[..colon]);
                clientSecret = WebUtility.UrlDecode(decoded[(colon + 1)..]);
            }
        }
        catch (FormatException) { }
    }
    if (form.TryGetValue("client_id", out var id)) clientId = id;
    if (form.TryGetValue("client_secret", out var secret)) clientSecret = secret;

    bool ok = form.GetValueOrDefault("grant_type") == "password"
        && form.GetValueOrDefault("username") == UserName
        && form.GetValueOrDefault("password") == Password
        && form.GetValueOrDefault("scope") == Scope
        && clientId == ClientId && clientSecret == ClientSecret;
    if (!ok)
        return (400, JsonSerializer.Serialize(new { error = "invalid_grant", error_description = "Ongeldige gebruikersnaam, wachtwoord of client." }));
    string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
    // Issued tokens stay valid until the process stops. The response announces expires_in of 3600
    // seconds, after which a standard OAuth 2.0 server refuses the token, but here no expiry is
    // stored or checked.
    tokens[token] = true;
    return (200, JsonSerializer.Serialize(new { access_token = token, token_type = "Bearer", expires_in = 3600 }));
}

(int, string?) Geo(HttpListenerRequest request, string body, bool exact)
{
    string? auth = request.Headers["Authorization"];
    if (auth == null || !auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) || !tokens.ContainsKey(auth[7..].Trim()))
        return (401, null);

    var queries = new List<(string Postcode, int Number, string Letter, string Addition)>();
    try
    {
        using var doc = JsonDocument.Parse(body);
        foreach (var item in doc.RootElement.GetProperty("data").EnumerateArray())
        {
            var number = item.GetProperty("huisnummer");
            queries.Add((Text(item, "postcode"),
                number.ValueKind == JsonValueKind.String ? int.Parse(number.GetString()!) : number.GetInt32(),
                Text(item, "huisletter"), Text(item, "huisnummer_toevoeging")));
        }
    }
    catch (Exception ex) when (ex is JsonException or InvalidOperationException or KeyNotFoundException or FormatException or OverflowException)
    {
        return (400, null);
    }

    var results = new List<Result>();
    var errors = new List<string>();
    foreach (var q in queries)
    {
        if (!postcodePattern.IsMatch(q.Postcode))
        {
            errors.Add($"Ongeldige postcode: {q.Postcode}");
            continue;
        }
        results.AddRange(registry.Where(r =>
            Same(r.Address.ZipCode, q.Postcode) && r.Address.HouseNumber == q.Number
            && (!exact || q.Letter == "" || Same(r.Address.HouseLetter, q.Letter))
            && (!exact || q.Addition == "" || Same(r.Address.HouseNumberAddition, q.Addition))));
    }
    return errors.Count == 0
        ? (200, JsonSerializer.Serialize(results))
        : (400, JsonSerializer.Serialize(new { Result = results, Errors = errors }));
}

static string Text(JsonElement item, string name) =>
    item.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString()! : "";

static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

static List<Result> LoadRegistry(string file)
{
    var list = new List<Result>();
    foreach (string line in File.ReadLines(file).Skip(1))
    {
        if (string.IsNullOrWhiteSpace(line)) continue;
        string[] f = line.Split(';');
        list.Add(new Result(new Address(f[0].Trim(), int.Parse(f[1]), f[2].Trim(), f[3].Trim()), f[4].Trim(),
            f[5].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)));
    }
    return list;
}

record Address(string ZipCode, int HouseNumber, string HouseLetter, string HouseNumberAddition);
record Result(Address Address, string BagResidenceId, string[] BagHouseIds);
