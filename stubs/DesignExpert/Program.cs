// Stand-in for the Design-Expert program (DX13.exe), written from its callers in
// ScreenWizard / ScreenExperimentWizard StartDOEApplication: they start it with the path of the
// XML script they wrote (XmlScriptFile.xml, root DEXXMLDoc or dex7XmlDoc). It reads that script
// and appends one line saying what it received (study and design type, the factor count and the
// run count) to DesignExpertReceived.txt beside the script, then exits.
// Exit codes: 0 done, 1 no argument, 2 script missing or unreadable.
using System;
using System.IO;
using System.Xml;

namespace DesignExpert
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: DX13.exe <script.xml>");
                return 1;
            }
            string script = args[0].Trim('"');
            // The callers build the path with a backslash ("dir\XmlScriptFile.xml").
            if (!File.Exists(script) && Path.DirectorySeparatorChar == '/')
                script = script.Replace('\\', '/');
            string folder = Path.GetDirectoryName(Path.GetFullPath(script));
            string log = Path.Combine(folder, "DesignExpertReceived.txt");
            string line;
            int code = 0;
            try
            {
                var doc = new XmlDocument();
                doc.Load(script);
                XmlElement root = doc.DocumentElement;
                var info = root.SelectSingleNode("designInfo") as XmlElement;
                int factorElements = root.SelectNodes("factorInfo/factor").Count;
                line = string.Format("script={0}; root={1}; studyType={2}; designType={3}; factors={4}; factorElements={5}; runs={6}; responses={7}",
                    script, root.Name, Attr(info, "studyType"), Attr(info, "designType"),
                    Attr(info, "noOfFactors"), factorElements, Attr(info, "noOfRuns"), Attr(info, "noOfResponses"));
            }
            catch (Exception ex)
            {
                line = "script=" + script + "; error=" + ex.Message;
                code = 2;
            }
            if (Directory.Exists(folder))
                File.AppendAllText(log, DateTime.Now.ToString("s") + " " + line + Environment.NewLine);
            Console.WriteLine(line);
            return code;
        }

        private static string Attr(XmlElement e, string name)
        {
            return e == null ? string.Empty : e.GetAttribute(name);
        }
    }
}
