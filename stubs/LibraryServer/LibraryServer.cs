// REPLACEMENT for the remote definition library that XPanel's library dialog talks to; the real
// server can't be had. It serves a folder of definitions on 127.0.0.1 with the three routes the
// plug-in calls:
//   POST /grasshopper/client/list      JSON {PageSize, CurrentPage, Filter} -> JSON {TotalPage, TotalNum, CurrentPage, Items}
//   GET  /grasshopper/download/{id}    the definition file
//   GET  /resource/{cover}             a cover image
// The folder holds index.json, a list of {Id, Name, File, Cover, Description, CreateTime}, beside
// the files it names.
//   mono LibraryServer.exe <port> [library folder]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace LibraryServer
{
    public class LibraryItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string File { get; set; }
        public string Cover { get; set; }
        public string Description { get; set; }
        public DateTime CreateTime { get; set; }
    }

    public class ListRequest
    {
        public int PageSize { get; set; } = 10;
        public int CurrentPage { get; set; } = 1;
        public string Filter { get; set; } = "";
    }

    public class Library : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string folder;
        readonly List<LibraryItem> items;

        public Library(string folder, int port)
        {
            this.folder = folder;
            items = JsonConvert.DeserializeObject<List<LibraryItem>>(System.IO.File.ReadAllText(Path.Combine(folder, "index.json")));
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                try { Answer(context); }
                catch (Exception e) { Send(context.Response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); }
            }
        }

        void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            if (request.HttpMethod == "POST" && path == "/grasshopper/client/list")
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    Send(context.Response, 200, "application/json", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(List(JsonConvert.DeserializeObject<ListRequest>(reader.ReadToEnd()) ?? new ListRequest()))));
                return;
            }
            if (request.HttpMethod == "GET" && path.StartsWith("/grasshopper/download/"))
            {
                var item = int.TryParse(path.Substring("/grasshopper/download/".Length), out var id) ? items.FirstOrDefault(i => i.Id == id) : null;
                SendFile(context.Response, item?.File, "application/octet-stream");
                return;
            }
            if (request.HttpMethod == "GET" && path.StartsWith("/resource/"))
            {
                var cover = Uri.UnescapeDataString(path.Substring("/resource/".Length));
                SendFile(context.Response, items.Any(i => i.Cover == cover) ? cover : null, "image/png");
                return;
            }
            Send(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
        }

        /// <summary>The page of items whose names contain the filter, ignoring case.</summary>
        public object List(ListRequest request)
        {
            var matching = items.Where(i => string.IsNullOrEmpty(request.Filter) || i.Name.IndexOf(request.Filter, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            var size = Math.Max(1, request.PageSize);
            var page = Math.Max(1, request.CurrentPage);
            return new
            {
                TotalPage = (matching.Count + size - 1) / size,
                TotalNum = matching.Count,
                CurrentPage = page,
                Items = matching.Skip((page - 1) * size).Take(size)
                    .Select(i => new { i.Id, i.Name, i.Cover, i.Description, i.CreateTime }).ToList()
            };
        }

        void SendFile(HttpListenerResponse response, string name, string type)
        {
            var file = name == null ? null : Path.Combine(folder, name);
            if (file == null || !System.IO.File.Exists(file)) Send(response, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
            else Send(response, 200, type, System.IO.File.ReadAllBytes(file));
        }

        static void Send(HttpListenerResponse response, int status, string type, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = type;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port))
            {
                Console.WriteLine("usage: mono LibraryServer.exe <port> [library folder]");
                return 1;
            }
            var folder = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "library");
            using (var library = new Library(folder, port))
            {
                library.Start();
                Console.WriteLine($"Serving {folder} on http://127.0.0.1:{port}/ (Ctrl+C stops)");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
