// Stand-in for the hospital's prescription service used by BanThuocViewModel.GetBillEHCExec,
// for local runs and tests. Usage: HospitalApi [address]   (default 127.0.0.1:5115)
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

string address = args.Length > 0 ? args[0] : "127.0.0.1:5115";
string prefix = $"http://{address}/";

using JsonDocument data = JsonDocument.Parse(
    File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "prescriptions.json")));

using var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine($"HospitalApi listening on {prefix}");

while (true)
{
    HttpListenerContext ctx = listener.GetContext();
    HttpListenerResponse res = ctx.Response;
    try
    {
        if (ctx.Request.HttpMethod != "GET" || ctx.Request.Url?.AbsolutePath != "/duoc/v2/thuoc")
        {
            res.StatusCode = 404;
            continue;
        }
        byte[] bytes = Encoding.UTF8.GetBytes("[]");
        if (int.TryParse(ctx.Request.QueryString["id"], out int id)
            && data.RootElement.TryGetProperty(id.ToString(), out JsonElement lines))
            bytes = JsonSerializer.SerializeToUtf8Bytes(lines,
                new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        res.ContentType = "application/json; charset=utf-8";
        res.ContentLength64 = bytes.Length;
        res.OutputStream.Write(bytes);
    }
    catch (Exception e)
    {
        Console.Error.WriteLine(e.Message);
    }
    finally
    {
        res.Close();
    }
}
