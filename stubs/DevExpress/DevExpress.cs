// Stand-in for the DevExpress WinForms types that MainForm uses (no package source here serves
// them), with only the members MainForm calls, built on plain WinForms. It draws no skins.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
        public bool UseDefaultLookAndFeel { get; set; }
    }
}

namespace DevExpress.Skins
{
    public class SkinManager
    {
        public static SkinManager Default { get; } = new SkinManager();

        public void RegisterAssembly(Assembly assembly) { }

        public static void EnableFormSkins() { }
    }
}

namespace DevExpress.UserSkins.Dorrinex
{
    // Stand-in for the maker's skin assembly: it holds no skin.
    public class StandardSkin { }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();

        // Plain WinForms can hide the close box only with the whole control box.
        public bool CloseBox
        {
            get { return ControlBox; }
            set { ControlBox = value; }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component
    {
        public string Name { get; set; }
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItem, ISupportInitialize
    {
        public void BeginInit() { }

        public void EndInit() { }
    }
}

namespace DevExpress.XtraTab
{
    public class XtraTabPage : Panel { }

    // Shows the selected page filling the control. No tab header is drawn.
    public class XtraTabControl : Panel, ISupportInitialize
    {
        private XtraTabPage _selectedTabPage;

        public List<XtraTabPage> TabPages { get; } = new List<XtraTabPage>();
        public Utils.DefaultBoolean ShowTabHeader { get; set; }

        public XtraTabPage SelectedTabPage
        {
            get { return _selectedTabPage; }
            set
            {
                _selectedTabPage = value;
                Controls.Clear();
                value.Dock = DockStyle.Fill;
                Controls.Add(value);
            }
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Top, Bottom, Left, Right }

    public enum BarCanDockStyle { Bottom }

    public enum BarLinkUserDefines { Width }

    public class BarOptions
    {
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
    }

    public class BarItem
    {
        private string _caption;

        public int Id { get; set; }
        public string Name { get; set; }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; if (View != null) View.Text = value; }
        }

        // The control that shows the item in its bar; made when the bar is first shown.
        internal Control View { get; private set; }

        internal Control GetView(int width)
        {
            if (View == null)
            {
                View = CreateView();
                View.Text = Caption;
                if (width > 0)
                    View.Width = width;
            }
            return View;
        }

        protected virtual Control CreateView()
        {
            return new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 0) };
        }
    }

    public class BarStaticItem : BarItem { }

    public class BarEditItem : BarItem
    {
        public XtraEditors.Repository.RepositoryItem Edit { get; set; }

        protected override Control CreateView()
        {
            return new ProgressBar { Style = ProgressBarStyle.Marquee };
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(BarLinkUserDefines.Width, item, "", false, true, true, 0) { }

        public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string caption, bool beginGroup, bool visible, bool enabled, int width)
        {
            Item = item;
            Width = width;
        }

        public BarItem Item { get; }
        public int Width { get; }
    }

    public class Bar
    {
        private bool _visible = true;

        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        internal BarManager Manager { get; set; }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; Manager?.UpdateDockControls(); }
        }
    }

    // A dock control shows the items of the visible bars docked on its side, left to right, and
    // is hidden while no such bar is visible.
    public class BarDockControl : FlowLayoutPanel
    {
        public BarManager Manager { get; set; }
    }

    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        public bool AllowCustomization { get; set; }
        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public List<XtraEditors.Repository.RepositoryItem> RepositoryItems { get; } = new List<XtraEditors.Repository.RepositoryItem>();
        public Form Form { get; set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public int MaxItemId { get; set; }

        public void BeginInit() { }

        public void EndInit()
        {
            Bars.ForEach(bar => bar.Manager = this);
            UpdateDockControls();
            // The bars live in the form's window, so the manager makes it at once, even while the
            // form stays hidden. Calls from other threads can then be invoked on the form.
            _ = Form.Handle;
        }

        internal void UpdateDockControls()
        {
            foreach (var dock in DockControls)
            {
                var bars = Bars.Where(bar => bar.Visible && (DockStyle)bar.DockStyle == dock.Dock).ToList();
                dock.Controls.Clear();
                foreach (var link in bars.SelectMany(bar => bar.LinksPersistInfo))
                    dock.Controls.Add(link.Item.GetView(link.Width));
                dock.Visible = bars.Count > 0;
            }
        }
    }
}
