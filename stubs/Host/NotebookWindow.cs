// Stand-in for the host notebook program's window (namespace LanveTec.ENClient): the sections in a
// tree (hosted sections under their container), the selected section's fields with their controls,
// a toolbar built from the command add-ins, a Configure menu for the configurable add-ins, the
// host's own section commands, Save, earlier versions and working offline. Written for this
// repository; the window is the view object the add-ins get as sender (both ISectionSetView and
// ISectionView).
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Chemistry;
using LanveTec.ENStandard.Grid;
using LanveTec.ENStandard.Subsections;

namespace LanveTec.ENClient
{
    public class NotebookWindow : Form, ISectionView
    {
        readonly Notebook notebook;
        readonly TreeView tree = new TreeView { Dock = DockStyle.Left, Width = 220, HideSelection = false };
        readonly ToolStrip toolbar = new ToolStrip();
        readonly MenuStrip menu = new MenuStrip();
        readonly SectionPanel panel;
        ISection selected;
        bool rebuilding;

        [DllImport("libc")]
        static extern IntPtr signal(int signal, IntPtr handler);

        public NotebookWindow(Notebook notebook)
        {
            // On Windows CloseMainWindow only asks a program's main window to close, and a program just
            // started has none yet; under Mono it sends SIGTERM. An ignored SIGTERM (SIG_IGN) is inherited
            // by the programs the add-ins start, so it stays ignored for the life of this process.
            signal(15, (IntPtr)1);
            this.notebook = notebook;
            Text = "Notebook";
            Size = new Size(1200, 800);
            panel = new SectionPanel(this, this) { Dock = DockStyle.Fill };
            Controls.Add(panel);
            Controls.Add(tree);
            Controls.Add(toolbar);
            Controls.Add(menu);
            MainMenuStrip = menu;
            BuildMenus();
            tree.AfterSelect += delegate { if (!rebuilding && tree.SelectedNode != null && tree.SelectedNode.Tag != selected) SelectedSection = (ISection)tree.SelectedNode.Tag; };
            notebook.Collection.SectionsChanged += delegate { ValidateControls(); };
            Application.Idle += RestoreModalState;
            FormClosed += delegate { Application.Idle -= RestoreModalState; };
            // Watched from the start: Idle may come only after the first dialogs have been answered.
            Watch(this);
            ValidateControls();
            if (notebook.Collection.Sections.Count > 0)
                SelectedSection = notebook.Collection.Sections[0];
        }

        public Notebook Notebook { get { return notebook; } }

        #region Views

        public ISectionSet SectionSet { get { return selected != null ? selected.SectionSet : notebook.Collection.Sections; } }

        public ISection SelectedSection
        {
            get { return selected; }
            set
            {
                selected = value;
                panel.Show(value);
                SelectNode(tree.Nodes, value);
                BuildToolbar();
            }
        }

        /// <summary>For a hosted section, the view of its container's set (this window too).</summary>
        public ISectionSetView ParentSectionSetView
        {
            get { return selected != null && selected.SectionSet.Container is Subsection ? this : null; }
        }

        public bool CanUpdateSections { get { return notebook.Client.IsConnected; } }

        public IENFieldControl GetFieldControl(IField field) { return panel.GetFieldControl(field); }

        public ISection AddSection(ISectionConfiguration sectionType, XmlElement data)
        {
            ENCSectionSet set = selected != null && selected.SectionSet.Container is Subsection
                ? (ENCSectionSet)((Subsection)selected.SectionSet.Container).SectionCell.Section.SectionSet
                : notebook.Collection.Sections;
            ISection section = data == null ? set.AddSection(sectionType, -1) : set.DuplicateSection(sectionType.DefaultData, data, -1);
            SelectedSection = section;
            return section;
        }

        /// <summary>Rebuilds the tree and the selected section's controls from the notebook.</summary>
        public void ValidateControls()
        {
            rebuilding = true;
            tree.BeginUpdate();
            tree.Nodes.Clear();
            AddNodes(tree.Nodes, notebook.Collection.Sections);
            tree.ExpandAll();
            tree.EndUpdate();
            rebuilding = false;
            if (selected != null && selected.SectionSet != null && ((ENCSectionSet)selected.SectionSet).IndexOf(selected) < 0)
                selected = null;
            SelectedSection = selected;
        }

        static void AddNodes(TreeNodeCollection nodes, ISectionSet set)
        {
            foreach (ISection section in set)
            {
                TreeNode node = nodes.Add(section.Name);
                node.Tag = section;
                foreach (SectionCell cell in section.SectionCells)
                    if (cell.Tag is Subsection sub)
                        AddNodes(node.Nodes, sub.HostedSectionSet);
            }
        }

        bool SelectNode(TreeNodeCollection nodes, ISection section)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == section)
                {
                    tree.SelectedNode = node;
                    return true;
                }
                if (SelectNode(node.Nodes, section))
                    return true;
            }
            return false;
        }

        #endregion

        static readonly HashSet<Form> watched = new HashSet<Form>();

        /// <summary>
        /// Under Mono a modal dialog that ends by hiding (the add-ins' progress forms) leaves the
        /// forms it disabled disabled. The host watches itself and every form it sees (when idle, and when a
        /// watched form is disabled by a new dialog), and when one is hidden it enables the
        /// topmost visible modal form, or every form when none is shown, as Windows does.
        /// </summary>
        static void RestoreModalState(object sender, EventArgs e)
        {
            WatchForms(sender, e);
            List<Form> shown = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
            Form modal = shown.LastOrDefault(f => f.Modal);
            foreach (Form form in shown)
                if (!form.Enabled && (modal == null || form == modal))
                    form.Enabled = true;
        }

        static void WatchForms(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                Watch(form);
        }

        static void Watch(Form form)
        {
            if (!watched.Add(form))
                return;
            form.VisibleChanged += RestoreModalState;
            form.EnabledChanged += FormEnabledChanged;
            form.Disposed += delegate(object s, EventArgs a) { watched.Remove((Form)s); };
        }

        /// <summary>A watched form disabled by a new dialog: the dialog is watched once it is listed.</summary>
        static void FormEnabledChanged(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            if (!form.Enabled && form.IsHandleCreated)
                form.BeginInvoke((EventHandler)WatchForms, form, EventArgs.Empty);
        }

        #region Menus and toolbar

        void BuildMenus()
        {
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("Save", null, delegate { notebook.Save(); });
            file.DropDownItems.Add("Versions...", null, delegate { ShowVersions(); });
            file.DropDownItems.Add(new ToolStripMenuItem("Work Offline", null, delegate(object s, EventArgs e) { notebook.Client.IsConnected = !((ToolStripMenuItem)s).Checked; }) { CheckOnClick = true });
            file.DropDownItems.Add("Exit", null, delegate { Close(); });
            menu.Items.Add(file);

            ToolStripMenuItem section = new ToolStripMenuItem("Section");
            ToolStripMenuItem add = new ToolStripMenuItem("Add");
            foreach (SectionType type in notebook.Client.SectionTypes)
            {
                SectionType t = type;
                add.DropDownItems.Add(t.Name, null, delegate { SelectedSection = ((ENCSectionSet)SectionSet).AddSection(t, -1); });
            }
            section.DropDownItems.Add(add);
            ToolStripMenuItem addHosted = new ToolStripMenuItem("Add Hosted");
            foreach (SectionType type in notebook.Client.SectionTypes)
            {
                SectionType t = type;
                addHosted.DropDownItems.Add(t.Name, null, delegate { AddHosted(t); });
            }
            section.DropDownItems.Add(addHosted);
            section.DropDownItems.Add("Duplicate", null, delegate { if (selected != null) SelectedSection = ((ENCSectionSet)selected.SectionSet).Duplicate(selected); });
            section.DropDownItems.Add("Rename...", null, delegate { RenameSelected(); });
            section.DropDownItems.Add("Delete", null, delegate { if (selected != null) ((ENCSectionSet)selected.SectionSet).RemoveSection(selected); });
            menu.Items.Add(section);

            ToolStripMenuItem configure = new ToolStripMenuItem("Configure");
            foreach (ENCAddinHost host in notebook.Client.AddinHosts.Where(h => h.Tag is IENCConfigurableAddin))
            {
                ENCAddinHost h = host;
                string where = h.Container == null ? "" : " (" + h.Container.Name + ")";
                configure.DropDownItems.Add(h.Name + where + "...", null, delegate { Configure(h); });
            }
            menu.Items.Add(configure);
        }

        /// <summary>Adds a section into the selected section's first subsection.</summary>
        void AddHosted(SectionType type)
        {
            Subsection sub = selected == null ? null : selected.SectionCells.Select(c => c.Tag).OfType<Subsection>().FirstOrDefault();
            if (sub != null)
                SelectedSection = sub.HostedSectionSet.AddSection(type, -1);
        }

        void RenameSelected()
        {
            if (selected == null)
                return;
            string name = Prompt("Rename Section", "Name:", selected.Name);
            if (!string.IsNullOrEmpty(name))
                ((ENCSectionSet)selected.SectionSet).Rename(selected, name);
        }

        /// <summary>Shows an add-in's Properties and keeps its new configuration.</summary>
        public void Configure(ENCAddinHost host)
        {
            if (((IENCConfigurableAddin)host.Tag).Properties())
                host.SaveConfigurationObject(host.Tag, "Save Changes to [Object]");
        }

        void BuildToolbar()
        {
            toolbar.Items.Clear();
            foreach (ENCAddinHost host in notebook.Client.AddinHosts)
            {
                IENCommand command = host.Tag as IENCommand;
                if (command == null || (host.Container != null && (selected == null || host.Container != selected.SectionConfiguration)))
                    continue;
                System.Windows.Forms.QuestionEventArgs visible = new System.Windows.Forms.QuestionEventArgs(false);
                command.GetIsVisible(this, visible);
                if (!visible.Response)
                    continue;
                System.Windows.Forms.QuestionEventArgs enabled = new System.Windows.Forms.QuestionEventArgs(true);
                if (selected != null)
                    command.GetIsEnabled(this, enabled);
                ToolGetTypeEventArgs style = new ToolGetTypeEventArgs();
                command.GetStyle(this, style);
                if (style.ToolType == ToolType.Standard || style.ToolType == ToolType.Command)
                {
                    toolbar.Items.Add(new ToolStripButton(host.Name, null, delegate { RunCommand(() => command.Clicked(this, new ToolClickedEventArgs())); }) { Enabled = enabled.Response && selected != null });
                }
                else
                {
                    ToolStripDropDownButton button = new ToolStripDropDownButton(host.Name) { Enabled = enabled.Response && selected != null };
                    button.DropDownItems.Add("(none)");
                    button.DropDownOpening += delegate { LoadMenu(command, button); };
                    toolbar.Items.Add(button);
                }
            }
        }

        void LoadMenu(IENCommand command, ToolStripDropDownButton button)
        {
            button.DropDownItems.Clear();
            ToolMenuLoadEventArgs e = new ToolMenuLoadEventArgs();
            command.LoadMenus(this, e);
            foreach (ToolMenuItem item in e.MenuContainer)
            {
                object tag = item.Tag;
                button.DropDownItems.Add(new ToolStripMenuItem(item.Text, null, delegate { RunCommand(() => command.MenuClicked(this, new ToolMenuItemClickedEventArgs(tag))); })
                    { Enabled = item.Enabled, Checked = item.Checked });
            }
        }

        /// <summary>
        /// Runs a command add-in's click, then shows the selected section anew, as the command may
        /// have changed its cells (unless the command selected another section, which is shown).
        /// </summary>
        void RunCommand(Action click)
        {
            ISection before = selected;
            click();
            if (selected == before)
                SelectedSection = selected;
        }

        /// <summary>The toolbar item of a command add-in, as a person sees it.</summary>
        public ToolStripItem ToolbarItem(string name) { return toolbar.Items.Cast<ToolStripItem>().FirstOrDefault(i => i.Text == name); }

        /// <summary>Opens a menu command's menu and returns its items.</summary>
        public IEnumerable<ToolStripItem> OpenToolbarMenu(string name)
        {
            ToolStripDropDownButton button = (ToolStripDropDownButton)ToolbarItem(name);
            ENCAddinHost host = notebook.Client.AddinHosts.First(h => h.Name == name);
            LoadMenu((IENCommand)host.Tag, button);
            return button.DropDownItems.Cast<ToolStripItem>();
        }

        /// <summary>The window's menu item at a path such as "Section/Duplicate".</summary>
        public ToolStripItem MenuItem(string path)
        {
            ToolStripItemCollection items = menu.Items;
            ToolStripItem item = null;
            foreach (string part in path.Split('/'))
            {
                item = items.Cast<ToolStripItem>().First(i => i.Text == part);
                items = (item as ToolStripMenuItem)?.DropDownItems;
            }
            return item;
        }

        #endregion

        #region Versions

        /// <summary>Lists the saved versions of the selected section's document cells and shows one.</summary>
        void ShowVersions()
        {
            if (selected == null)
                return;
            foreach (SectionCell cell in selected.SectionCells.Where(c => c.Field.Tag is ENField))
            {
                IList<int> keys = notebook.Server.GetVersionKeys(cell);
                string choice = Prompt("Versions of " + cell.Field.Name, "Version key (" + string.Join(", ", keys) + "):", keys.Count > 0 ? keys.Last().ToString() : "");
                int key;
                if (int.TryParse(choice, out key))
                    ShowVersion(cell, key).ShowDialog(this);
            }
        }

        /// <summary>A read-only window showing a cell as it was at a version.</summary>
        public Form ShowVersion(SectionCell cell, int versionKey)
        {
            SectionCell old = new SectionCell(cell.Section, cell.Field) { Version = new ENVersion(new Key(versionKey)) };
            old.Data = notebook.Server.LoadCell(old, old.Version);
            Form form = new Form { Text = cell.Field.Name + " at version " + versionKey, Size = new Size(900, 500) };
            Control control = SectionPanel.CreateControl(old, this, this);
            control.Dock = DockStyle.Fill;
            control.Enabled = false;
            form.Controls.Add(control);
            // Detached when the window closes, as SectionPanel.Show detaches the controls it drops.
            form.FormClosed += delegate
            {
                if (control is ENFieldControl fc)
                    fc.SectionCell = null;
                control.Dispose();
            };
            return form;
        }

        #endregion

        /// <summary>A small text prompt.</summary>
        public static string Prompt(string title, string label, string value)
        {
            using (Form form = new Form { Text = title, Size = new Size(420, 140), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent })
            {
                TextBox box = new TextBox { Text = value, Location = new Point(10, 30), Width = 380 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(230, 60) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(315, 60) };
                form.Controls.AddRange(new Control[] { new Label { Text = label, Location = new Point(10, 8), AutoSize = true }, box, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK ? box.Text : null;
            }
        }
    }

    /// <summary>Shows one section's fields, each with its control.</summary>
    public class SectionPanel : Panel
    {
        readonly ISectionSetView setView;
        readonly ISectionView sectionView;
        readonly Dictionary<string, Control> controls = new Dictionary<string, Control>();

        public SectionPanel(ISectionSetView setView, ISectionView sectionView)
        {
            this.setView = setView;
            this.sectionView = sectionView;
            AutoScroll = true;
        }

        public ISection Section { get; private set; }

        public void Show(ISection section)
        {
            foreach (Control c in controls.Values)
            {
                if (c is ENFieldControl fc)
                    fc.SectionCell = null;
                c.Dispose();
            }
            controls.Clear();
            Controls.Clear();
            Section = section;
            if (section == null)
                return;
            List<Control> boxes = new List<Control>();
            foreach (SectionCell cell in section.SectionCells)
            {
                Control control = CreateControl(cell, setView, sectionView);
                control.Dock = DockStyle.Fill;
                controls[cell.Field.Name] = control;
                GroupBox box = new GroupBox { Text = cell.Field.Name, Dock = DockStyle.Top, Height = cell.Field.Tag is ENField || cell.Field.Tag is SubsectionField ? 320 : 160 };
                box.Controls.Add(control);
                boxes.Add(box);
            }
            // Docked to the top in reverse, so the first field stands first.
            for (int i = boxes.Count - 1; i >= 0; i--)
                Controls.Add(boxes[i]);
        }

        public IENFieldControl GetFieldControl(IField field)
        {
            Control control;
            return field != null && controls.TryGetValue(field.Name, out control) ? control as IENFieldControl : null;
        }

        /// <summary>The control for a cell: the field type's EditType, a grid, or a nested section view.</summary>
        public static Control CreateControl(SectionCell cell, ISectionSetView setView, ISectionView sectionView)
        {
            ENField custom = cell.Field.Tag as ENField;
            if (custom != null && custom.EditType != null)
            {
                ENFieldControl control = (ENFieldControl)Activator.CreateInstance(custom.EditType, true);
                control.Field = cell.Field;
                control.SectionSetView = setView;
                control.SectionView = sectionView;
                control.SectionCell = cell;
                return control;
            }
            if (cell.Tag is GridSectionCell)
                return new GridFieldControl { SectionCell = cell };
            if (cell.Tag is Subsection)
                return new SubsectionView(setView) { SectionCell = cell };
            if (cell.Tag is ChemicalStructure structure)
            {
                AxChemDrawControlConst11.AxChemDrawCtl drawing = new AxChemDrawControlConst11.AxChemDrawCtl();
                if (!string.IsNullOrEmpty(structure.Cdxml))
                    drawing.set_Data("cdxml", structure.Cdxml);
                return drawing;
            }
            return new Label { Text = "(" + cell.Field.Name + ")" };
        }
    }

    /// <summary>An editable grid for a table or property-list cell.</summary>
    public class GridFieldControl : UserControl, IENFieldControl
    {
        readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
        ISectionCell sectionCell;
        bool filling;

        public GridFieldControl()
        {
            Controls.Add(grid);
            grid.CellEndEdit += Grid_CellEndEdit;
        }

        public DataGridView Grid { get { return grid; } }

        public ISectionCell SectionCell
        {
            get { return sectionCell; }
            set
            {
                if (sectionCell != null)
                    ((PropertyGridField)sectionCell.Field.Tag).ValueChanged -= Field_ValueChanged;
                sectionCell = value;
                if (value != null)
                {
                    ((PropertyGridField)value.Field.Tag).ValueChanged += Field_ValueChanged;
                    Fill();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                SectionCell = null;
            base.Dispose(disposing);
        }

        void Field_ValueChanged(object sender, GridCellEventArgs e)
        {
            if (e.SectionCell.Tag == sectionCell.Tag && !filling)
                Fill();
        }

        void Fill()
        {
            filling = true;
            grid.Rows.Clear();
            grid.Columns.Clear();
            if (sectionCell.Tag is TableSectionCell table)
            {
                foreach (TableProperty p in table.TableProperties)
                    grid.Columns.Add(p.Name, p.Nickname);
                foreach (TableRow row in table.TableRows)
                    grid.Rows.Add(row.TableCells.Select(c => (object)c.Value).ToArray());
            }
            else if (sectionCell.Tag is PropertyListCell list)
            {
                grid.Columns.Add("Property", "Property");
                grid.Columns.Add("Value", "Value");
                grid.Columns[0].ReadOnly = true;
                foreach (PropertyInstance p in list.PropertyInstances)
                    grid.Rows.Add(p.Configuration.Nickname, p.Value);
            }
            filling = false;
        }

        /// <summary>Writes an edited value into the cell, as the host's grid does (a property list's row is its property).</summary>
        public void SetValue(int row, int column, string value)
        {
            filling = true;
            try
            {
                if (sectionCell.Tag is TableSectionCell table)
                    table.TableRows[row].TableCells[column].SetCellValue(value);
                else
                    ((PropertyListCell)sectionCell.Tag).PropertyInstances.ElementAt(row).SetCellValue(value);
            }
            finally
            {
                filling = false;
            }
            Fill();
        }

        void Grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (filling)
                return;
            object value = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            // Written after the edit ends, since the grid is filled again from the cell.
            BeginInvoke((Action)(() => SetValue(e.RowIndex, e.ColumnIndex, value == null ? null : value.ToString())));
        }
    }

    /// <summary>A subsection's hosted sections, with the selected one's fields below.</summary>
    public class SubsectionView : UserControl, IENFieldControl, ISectionView
    {
        readonly ListBox list = new ListBox { Dock = DockStyle.Left, Width = 160 };
        readonly SectionPanel panel;
        readonly ISectionSetView parent;
        ISectionCell sectionCell;

        public SubsectionView(ISectionSetView parent)
        {
            this.parent = parent;
            panel = new SectionPanel(this, this) { Dock = DockStyle.Fill };
            Controls.Add(panel);
            Controls.Add(list);
            list.SelectedIndexChanged += delegate { if (list.SelectedItem != panel.Section) SelectedSection = (ISection)list.SelectedItem; };
        }

        public ISectionCell SectionCell
        {
            get { return sectionCell; }
            set
            {
                if (sectionCell != null)
                    HostedSet.Changed -= HostedSet_Changed;
                sectionCell = value;
                if (value != null)
                {
                    HostedSet.Changed += HostedSet_Changed;
                    ValidateControls();
                }
            }
        }

        ENCSectionSet HostedSet { get { return ((Subsection)sectionCell.Tag).HostedSectionSet; } }

        void HostedSet_Changed(object sender, EventArgs e) { ValidateControls(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing && sectionCell != null)
                HostedSet.Changed -= HostedSet_Changed;
            base.Dispose(disposing);
        }

        public ISectionSet SectionSet { get { return HostedSet; } }

        public ISection SelectedSection
        {
            get { return panel.Section; }
            set
            {
                list.SelectedItem = value;
                panel.Show(value);
            }
        }

        public ISectionSetView ParentSectionSetView { get { return parent; } }

        public bool CanUpdateSections { get { return parent is ISectionView v && v.CanUpdateSections; } }

        public IENFieldControl GetFieldControl(IField field) { return panel.GetFieldControl(field); }

        public ISection AddSection(ISectionConfiguration sectionType, XmlElement data)
        {
            ISection section = data == null ? HostedSet.AddSection(sectionType, -1) : HostedSet.DuplicateSection(sectionType.DefaultData, data, -1);
            SelectedSection = section;
            return section;
        }

        public void ValidateControls()
        {
            ISection current = panel.Section;
            list.Items.Clear();
            foreach (ISection s in HostedSet)
                list.Items.Add(s);
            SelectedSection = current != null && HostedSet.IndexOf(current) >= 0 ? current : null;
        }
    }
}
