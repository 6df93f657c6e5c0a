// The start: builds the stand-in host from the notebook configuration beside this program and
// opens its window. Usage: mono ScreeningExample.exe [notebook.xml]
using System;
using System.IO;
using System.Windows.Forms;
using LanveTec.ENClient;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        string configuration = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "notebook.xml");
        Application.EnableVisualStyles();
        using (Notebook notebook = new Notebook(configuration))
            Application.Run(new NotebookWindow(notebook));
    }
}
