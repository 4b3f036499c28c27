// Stand-in for the Valbeno server's CADKit REST API. It is not the Valbeno server: it answers only
// the calls that CADKit makes, from the files of its data folder, and keeps there what CADKit
// uploads. Run it as: ValbenoServer.exe <port> <data folder>; it listens on 127.0.0.1 only.
//   GET  api/CADKit/GetXxx[?module=M|cmdid=N]      the file GetXxx[-M|-N].json of the data folder
//   POST api/CADKit/UploadXxx?cmdid=N              the body kept as UploadXxx-N.json
//   POST Apps/CADKit/DocumentUpload.ashx           each multipart file kept by its file name
// Anything else, or a file that isn't there: 404.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace ValbenoServer
{
    public class Program
    {
        public static void Main(string[] args)
        {
            Start(Convert.ToInt32(args[0]), args[1]);
            Console.WriteLine("Valbeno server stand-in on http://127.0.0.1:" + args[0] + "/");
            Task.Delay(-1).Wait();
        }

        public static HttpListener Start(int nPort, string strDataFolder)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + nPort + "/");
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (HttpListenerException)
                    {
                        return;
                    }
                    Answer(context, strDataFolder);
                }
            });
            return listener;
        }

        private static void Answer(HttpListenerContext context, string strDataFolder)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            string strPath = request.Url.AbsolutePath.ToLower();
            string strName = Path.GetFileName(request.Url.AbsolutePath);
            string strKey = request.QueryString["module"] ?? request.QueryString["cmdid"];
            string strFile = Path.Combine(strDataFolder, strName + (strKey == null ? "" : "-" + strKey) + ".json");
            response.StatusCode = 404;

            if (strPath.StartsWith("/api/cadkit/get") && request.HttpMethod == "GET" && File.Exists(strFile))
            {
                response.StatusCode = 200;
                response.ContentType = "application/json";
                byte[] data = File.ReadAllBytes(strFile);
                response.OutputStream.Write(data, 0, data.Length);
            }
            else if (strPath.StartsWith("/api/cadkit/upload") && request.HttpMethod == "POST")
            {
                using (FileStream file = File.Create(strFile))
                {
                    request.InputStream.CopyTo(file);
                }
                response.StatusCode = 200;
            }
            else if (strPath == "/apps/cadkit/documentupload.ashx" && request.HttpMethod == "POST")
            {
                StreamContent content = new StreamContent(request.InputStream);
                content.Headers.TryAddWithoutValidation("Content-Type", request.ContentType);
                foreach (HttpContent part in content.ReadAsMultipartAsync().Result.Contents)
                {
                    string strFileName = Path.GetFileName(part.Headers.ContentDisposition.FileName.Trim('"'));
                    File.WriteAllBytes(Path.Combine(strDataFolder, strFileName), part.ReadAsByteArrayAsync().Result);
                }
                response.StatusCode = 200;
            }
            response.Close();
        }
    }
}
