// Stand-in for the web naming service behind the ScreeningNameService SOAP proxy
// (src/Reference.cs, CreateScreeningAddin.GetWebNames), written from that proxy's call:
// SOAP 1.1, document/literal wrapped, action "http://tempuri.org/GetNames",
// string[] GetNames(int counters, string metadata). It answers with `counters` new names per
// call, numbered per metadata in memory ("<metadata>-1", "<metadata>-2", ...; "Name-n" for an
// empty metadata), so names never repeat while the process runs.
// Usage: mono NamingService.exe [port]   (listens on http://127.0.0.1:<port>/, default 8731)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace NamingService
{
    public static class Program
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string ServiceNs = "http://tempuri.org/";
        private const int MaxCount = 10000;
        private static readonly Dictionary<string, int> Counters = new Dictionary<string, int>();

        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                Console.WriteLine("Naming service listening on http://127.0.0.1:" + port + "/");
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    try { Handle(context); }
                    catch (Exception ex) { Console.Error.WriteLine(ex.Message); }
                    finally { context.Response.Close(); }
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            if (context.Request.HttpMethod != "POST")
            {
                Write(context.Response, 200, "text/plain", "ScreeningNameService stand-in: POST a SOAP 1.1 GetNames request.");
                return;
            }
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding ?? Encoding.UTF8))
                body = reader.ReadToEnd();
            try
            {
                var doc = new XmlDocument();
                doc.LoadXml(body);
                var ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("soap", SoapNs);
                ns.AddNamespace("t", ServiceNs);
                XmlNode call = doc.SelectSingleNode("/soap:Envelope/soap:Body/t:GetNames", ns);
                if (call == null) throw new ArgumentException("The body holds no GetNames request.");
                XmlNode countersNode = call.SelectSingleNode("t:counters", ns);
                XmlNode metadataNode = call.SelectSingleNode("t:metadata", ns);
                int count = XmlConvert.ToInt32(countersNode == null ? "0" : countersNode.InnerText.Trim());
                if (count < 0 || count > MaxCount) throw new ArgumentOutOfRangeException("counters", "counters must be between 0 and " + MaxCount + ".");
                string metadata = metadataNode == null ? string.Empty : metadataNode.InnerText;
                string[] names = NextNames(metadata, count);
                Console.WriteLine("GetNames(" + count + ", \"" + metadata + "\") -> " + string.Join(", ", names));
                Write(context.Response, 200, "text/xml; charset=utf-8", Envelope(names, null));
            }
            catch (Exception ex)
            {
                Write(context.Response, 500, "text/xml; charset=utf-8", Envelope(null, ex.Message));
            }
        }

        private static string[] NextNames(string metadata, int count)
        {
            lock (Counters)
            {
                int last;
                Counters.TryGetValue(metadata, out last);
                string prefix = string.IsNullOrEmpty(metadata) ? "Name" : metadata;
                var names = new string[count];
                for (int i = 0; i < count; i++) names[i] = prefix + "-" + (++last);
                Counters[metadata] = last;
                return names;
            }
        }

        /// <summary>A GetNamesResponse envelope for the names, or a soap:Fault with the message.</summary>
        private static string Envelope(string[] names, string fault)
        {
            var ms = new MemoryStream();
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false) };
            using (XmlWriter w = XmlWriter.Create(ms, settings))
            {
                w.WriteStartDocument();
                w.WriteStartElement("soap", "Envelope", SoapNs);
                w.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                w.WriteStartElement("soap", "Body", SoapNs);
                if (fault != null)
                {
                    w.WriteStartElement("soap", "Fault", SoapNs);
                    w.WriteElementString("faultcode", "soap:Client");
                    w.WriteElementString("faultstring", fault);
                    w.WriteEndElement();
                }
                else
                {
                    w.WriteStartElement("GetNamesResponse", ServiceNs);
                    w.WriteStartElement("GetNamesResult", ServiceNs);
                    foreach (string name in names) w.WriteElementString("string", ServiceNs, name);
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndDocument();
            }
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, string text)
        {
            byte[] bytes = new UTF8Encoding(false).GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
