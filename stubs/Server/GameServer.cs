// Stand-in for the game's server: a small HTTP server (HttpListener). save?id= keeps the posted
// JSON for that id, load?id= answers it (404 when none), usertag?id=&himo= records the tag; each
// answers 200 when done. Saves are files in the folder it is given.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class GameServer
{
    readonly HttpListener listener = new HttpListener();
    readonly string folder;

    public GameServer(string prefix, string folder)
    {
        this.folder = folder;
        listener.Prefixes.Add(prefix);
    }

    // False when the address is already taken.
    public bool Start()
    {
        try
        {
            listener.Start();
        }
        catch (HttpListenerException)
        {
            return false;
        }
        Directory.CreateDirectory(folder);
        new Thread(Serve) { IsBackground = true }.Start();
        return true;
    }

    public void Stop() { listener.Close(); }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            Handle(context);
        }
    }

    void Handle(HttpListenerContext context)
    {
        string id = context.Request.QueryString["id"];
        string body;
        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
        int status = 400;
        string answer = "";
        if (!string.IsNullOrEmpty(id))
        {
            string file = Path.Combine(folder, Convert.ToHexString(Encoding.UTF8.GetBytes(id)));
            switch (context.Request.Url.AbsolutePath)
            {
                case "/save":
                    File.WriteAllText(file + ".json", body);
                    status = 200;
                    break;
                case "/load":
                    status = File.Exists(file + ".json") ? 200 : 404;
                    if (status == 200) answer = File.ReadAllText(file + ".json");
                    break;
                case "/usertag":
                    File.WriteAllText(file + ".tag", context.Request.QueryString["himo"] ?? "");
                    status = 200;
                    break;
                default:
                    status = 404;
                    break;
            }
        }
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
