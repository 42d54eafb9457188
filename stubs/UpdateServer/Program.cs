// Stand-in for the maker's update web server, which is not here: serves over HTTP on 127.0.0.1:<port> the product-info
// file that LogII's update check downloads (INIURL in Profile.ini beside LogII.exe), ProductInfo.zip holding
// ProductInfo.ini with "[ProductInfo] Version=V <version>". Anything else is not found; each request is printed.
// Usage: UpdateServer.exe <port> <version>
using System;
using System.IO;
using System.IO.Compression;
using System.Net;

static class Program
{
    static void Main(string[] args)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("Serving ProductInfo.zip, version {0}, on 127.0.0.1:{1}", args[1], args[0]);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string path = context.Request.Url.AbsolutePath;
            if (path == "/ProductInfo.zip")
            {
                byte[] body = ProductInfo(args[1]);
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            Console.WriteLine("GET {0} -> {1}", path, context.Response.StatusCode);
            context.Response.Close();
        }
    }

    static byte[] ProductInfo(string version)
    {
        var stream = new MemoryStream();
        using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
        using (var writer = new StreamWriter(zip.CreateEntry("ProductInfo.ini").Open()))
        {
            writer.Write("[ProductInfo]\r\nVersion=V {0}\r\n", version);
        }
        return stream.ToArray();
    }
}
