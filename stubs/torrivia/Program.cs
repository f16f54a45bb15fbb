// Stand-in for the AI product-recognition process torrivia.exe, which can't be had here. It
// recognises nothing: it reads -p PORT (and is given -c VENDOR -k KEY, which it does not check)
// and serves on 127.0.0.1:PORT the three calls that the SDK's HttpClient makes, answering
// PublicReply JSON ({"code":0,"msg":"..."}; code 1 is ErrParams).
using System.Net;
using System.Text;
using System.Text.Json;

var port = args[Array.IndexOf(args, "-p") + 1];
var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();

while (true)
{
    var context = listener.GetContext();
    var body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
    var reply = context.Request.Url.AbsolutePath switch
    {
        "/init" => new { code = 0, msg = "init ok" },
        "/uninit" => new { code = 0, msg = "uninit ok, data saved" },
        "/pluSync" => PluSync(body),
        _ => null,
    };

    if (reply == null)
    {
        context.Response.StatusCode = 404;
    }
    else
    {
        context.Response.ContentType = "application/json";
        var bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply));
        context.Response.OutputStream.Write(bytes);
    }

    context.Response.Close();
}

static object PluSync(string body)
{
    try
    {
        var root = JsonDocument.Parse(body).RootElement;
        if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("pluList", out var list) && list.ValueKind == JsonValueKind.Array)
        {
            return new { code = 0, msg = $"received {list.GetArrayLength()} PLUs" };
        }
    }
    catch (JsonException)
    {
    }

    return new { code = 1, msg = "no PLU list" };
}
