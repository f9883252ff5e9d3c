// Stand-in for Unity's WWW and WWWForm: there is no network here, so a request fails with `error` set, except a file:// URL naming a local file, which is read; so the game runs under .NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        Texture2D tex;

        public WWW(string url)
        {
            if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) error = "Cannot connect to destination host (no network)";
            else
            {
                string path = Uri.UnescapeDataString(url.Substring(7));
                if (File.Exists(path)) bytes = File.ReadAllBytes(path);
                else error = "Couldn't open file " + path;
            }
            // Completes inside the constructor; Unity's WWW finishes over later frames.
            isDone = true;
        }

        public bool isDone { get; }
        public string error { get; }
        public byte[] bytes { get; }
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);

        public Texture2D texture
        {
            get
            {
                if (tex == null && bytes != null) { tex = new Texture2D(2, 2); tex.LoadImage(bytes); }
                return tex;
            }
        }

        public override bool keepWaiting => !isDone;
        /// <summary>
        /// Frees nothing; Unity's Dispose aborts a running request.
        /// </summary>
        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<(string name, object value, string fileName)> fields = new List<(string, object, string)>();
        readonly string boundary = Guid.NewGuid().ToString("N");
        bool binary;

        public void AddField(string fieldName, string value) => fields.Add((fieldName, value, null));
        public void AddBinaryData(string fieldName, byte[] contents) { fields.Add((fieldName, contents, fieldName + ".dat")); binary = true; }

        // The request body, encoded as Unity does: url-encoded fields, or multipart when binary data was added.
        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                void Write(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                if (!binary)
                {
                    Write(string.Join("&", fields.ConvertAll(f => Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString((string)f.value))));
                    return ms.ToArray();
                }
                foreach (var f in fields)
                {
                    Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
                    Write(f.fileName != null ? "; filename=\"" + f.fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n" : "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
                    if (f.value is byte[] b) ms.Write(b, 0, b.Length); else Write((string)f.value);
                    Write("\r\n");
                }
                Write("--" + boundary + "--");
                return ms.ToArray();
            }
        }
    }
}
