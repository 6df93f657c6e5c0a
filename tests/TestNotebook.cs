using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanveTec.ENClient;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScreeningTests
{
    /// <summary>
    /// The example's start as a test runs it: an emptied database, the example's notebook and its
    /// window, shown.
    /// </summary>
    public sealed class TestNotebook : IDisposable
    {
        public const string ConnectionString = "Server=127.0.0.1;Port=3306;Database=eln;User ID=eln;Password=eln;SslMode=None";

        public TestNotebook(bool emptyDatabase = true)
        {
            if (emptyDatabase)
                using (DataConnection db = new DataConnection(ConnectionString))
                    foreach (string table in new[] { "ELN_sections", "ELN_section_cells", "ELN_addin_configurations", "ELN_documents", "ENA_documents" })
                        db.ExecuteNonQuery("DELETE FROM " + table);
            Notebook = new Notebook("notebook.xml");
            Window = new NotebookWindow(Notebook);
            Window.Show();
            Application.DoEvents();
        }

        public Notebook Notebook { get; }
        public NotebookWindow Window { get; }

        /// <summary>Adds a top-level section through the window's Section menu and selects it.</summary>
        public ISection AddSection(string type)
        {
            if (Window.SelectedSection != null && Window.SelectedSection.SectionSet != Notebook.Collection.Sections)
                Window.SelectedSection = Notebook.Collection.Sections[0];
            return Menu("Section/Add/" + type);
        }

        /// <summary>Adds a section into a container section's subsection through the window's Section menu.</summary>
        public ISection AddHosted(ISection container, string type)
        {
            Window.SelectedSection = container;
            return Menu("Section/Add Hosted/" + type);
        }

        /// <summary>Clicks a menu item of the window and returns the selected section after it.</summary>
        public ISection Menu(string path)
        {
            Window.MenuItem(path).PerformClick();
            Application.DoEvents();
            return Window.SelectedSection;
        }

        public T FieldControl<T>(string fieldName) where T : class
        {
            return Window.GetFieldControl(Window.SelectedSection.SectionConfiguration.Fields[fieldName]) as T;
        }

        /// <summary>The configuration element an add-in keeps, found by its name and what it is attached to.</summary>
        public System.Xml.XmlElement StoredConfiguration(string addin, string container)
        {
            return ((LanveTec.ENStandard.XmlConfigAddin)Notebook.Client.AddinHosts.Single(h => h.Name == addin && h.Container.Name == container).Tag).ConfigXmlElement;
        }

        public void Dispose()
        {
            Window.Close();
            Window.Dispose();
            Notebook.Dispose();
            Application.DoEvents();
        }
    }

    /// <summary>Answers the next modal dialogs as a person would, while the code under test waits on them.</summary>
    public static class Dialogs
    {
        /// <summary>Runs each handler on the next new modal form, in order.</summary>
        public static void Answer(params Action<Form>[] handlers)
        {
            Queue<Action<Form>> queue = new Queue<Action<Form>>(handlers);
            HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !seen.Contains(f));
                if (form == null)
                    return;
                seen.Add(form);
                // Stopped before the last handler runs: a dialog that the handler's own clicks show
                // (a progress dialog) is not one to answer.
                Action<Form> handler = queue.Dequeue();
                if (queue.Count == 0)
                {
                    timer.Stop();
                    timer.Dispose();
                }
                handler(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Runs the action once the form takes input again: after a progress dialog the host
        /// enables its owner when the owner's message loop is back, not before.
        /// </summary>
        public static void WhenEnabled(Form form, Action action)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                if (!form.Enabled)
                    return;
                timer.Stop();
                timer.Dispose();
                action();
            };
            timer.Start();
        }

        /// <summary>The first control of this name below root.</summary>
        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).First();
        }

        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T t)
                    yield return t;
                foreach (T inner in All<T>(c))
                    yield return inner;
            }
        }

        /// <summary>The text a message box shows (Mono's message box draws it, keeping it in a field).</summary>
        public static string MessageText(Form form)
        {
            return (string)form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Clicks the button with this text (an access-key ampersand is ignored).</summary>
        public static void Click(Form form, string text)
        {
            All<Button>(form).First(b => b.Text.Replace("&", "") == text).PerformClick();
        }
    }
}
