/*
 * Runs a tray-resident window that hosts a notification overview control fed by a notification
 * watcher, with a forwarder feeding in outside messages. The constructor builds the overview and
 * forwarder around one watcher and then shows the tray icon. Events from the overview and
 * forwarder may arrive on other threads, so each handler re-enters itself through Invoke before it
 * touches controls. Whether the window may appear is held in _visibleHack, which SetVisibleCore
 * enforces, and minimizing sends the window back to the tray. Closing from the title bar is turned
 * into a minimize. Only the exit menu (DoClose), a shutdown, an exit call or Task Manager leads to
 * TearDown, which saves, waits for the overview, disposes the forwarder and watcher and, when
 * asked, exits.
 */
using Dorrinex.Tools.TrayNotification.FolderWatcher;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Dorrinex.Tools.TrayNotification
{
    public class MainForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Used as the tray tooltip, the base of the window title, the caption of message boxes,
        /// and as the argument passed to the overview control.
        /// </summary>
        public const string ApplicationName = "ZENREVEL: Wichtige Nachrichten/Informationen";

        private WkNotificationWatcher _watcher;
        private INotificationOverview _overviewControl;
        private NotificationForwarder _forwarder;
        /// <summary>
        /// True when the window is meant to be shown. While false, SetVisibleCore forces every show
        /// request to false. It is set in the constructor for any start target other than None, and
        /// by MakeVisible and MakeInvisible.
        /// </summary>
        private bool _visibleHack;
        /// <summary>
        /// Set when the balloon tip is clicked, so that NotifyIcon1_Click ignores exactly one
        /// following click and then clears the flag. MakeInvisible also clears it.
        /// </summary>
        private bool _balloonTipClickedHack;
        private bool _hasNewUnreadItem;
        private NotificationItem.TargetTypes _startedBy;
        private bool _doClose;
        /// <summary>
        /// True while MakeVisible or MakeInvisible change WindowState, so MainForm_Resize does not
        /// react to those changes and call MakeInvisible again.
        /// </summary>
        private bool _internalUpdate;
        /// <summary>
        /// Set on the first pass of TearDown, so later calls from Dispose, FormClosing or StartMode
        /// progress return at once. The StartMode branch also checks it before tearing down.
        /// </summary>
        private bool _disposeCalled;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraTab.XtraTabControl xtraTabControlViews;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip contextMenuStripNotify;
        private ToolStripMenuItem übersichtÖffnenToolStripMenuItem;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.Bar barStatus;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarEditItem barEditItemProgress;
        private DevExpress.XtraEditors.Repository.RepositoryItemMarqueeProgressBar repositoryItemMarqueeProgressBar1;
        private ToolStripMenuItem beendenToolStripMenuItem;
        private ToolStripMenuItem neuVerbindenToolStripMenuItem;
        private DevExpress.XtraBars.BarStaticItem barStaticItemProgresstext;

        #region ctor

        /// <summary>
        /// Setting this to true hides the close box and shows the wait cursor, which marks that
        /// shutdown is in progress. Setting it back to false restores both.
        /// </summary>
        private bool DoClose
        {
            get
            {
                return _doClose;
            }
            set
            {
                _doClose = value;
                CloseBox = !_doClose;
                Cursor = _doClose ? Cursors.WaitCursor : Cursors.Default;
            }
        }

        /// <summary>
        /// The order matters here. Skins are registered before InitializeComponent, the overview
        /// loads from the watcher before its events are hooked up, and the forwarder singleton is
        /// created from that same watcher before it is initialized.
        /// </summary>
        public MainForm(NotificationItem.TargetTypes startedByTarget)
        {
            ErrorLog.Instance.WriteEntry("MainForm ctor");
            _startedBy = startedByTarget;
            // A start target other than None means the window may be shown from the beginning.
            // Otherwise it starts hidden in the tray.
            if (_startedBy != NotificationItem.TargetTypes.None)
                _visibleHack = true;
            DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.Dorrinex.StandardSkin).Assembly);
            DevExpress.Skins.SkinManager.EnableFormSkins();
            LookAndFeel.SkinName = "Dorrinex";
            InitializeComponent();
            _watcher = new WkNotificationWatcher();
            ErrorLog.Instance.WriteEntry("MainForm watcher erstellt");
            _overviewControl = new NewsOverviewControl(ApplicationName);
            _overviewControl.LoadData(_watcher);
            _overviewControl.ProgressChanged += _overviewControl_ProgressChanged;
            _overviewControl.ItemReceived += _overviewControl_ItemReceived;
            _overviewControl.AllItemsRead += _overviewControl_AllItemsRead;
            ((UserControl)_overviewControl).Dock = DockStyle.Fill;
            xtraTabPage1.Controls.Add(_overviewControl.GetUserControl());
            ErrorLog.Instance.WriteEntry("MainForm overview hinzugefügt");
            NotificationForwarder.Create(_watcher);
            _forwarder = NotificationForwarder.Instance;
            _forwarder.MsgReceived += _forwarder_MsgReceived;
            var initMsg = _forwarder.Initialize();
            ErrorLog.Instance.WriteEntry("MainForm load fw initialisiert");
            // A non-empty message from the forwarder means it failed to start. The error is shown
            // and the watcher is left uninitialized, but the tray icon is still set up below.
            if (!string.IsNullOrEmpty(initMsg))
            {
                MessageBox.Show(initMsg, ApplicationName + ": Fehler beim Starten", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                _watcher.Initialize();
            InitializeNotifyIcon();
            ErrorLog.Instance.WriteEntry("MainForm ctor ende");
        }

        private void _overviewControl_AllItemsRead(object sender, EventArgs e)
        {
            SetStatusTrayIconAndText();
        }

        #endregion ctor

        /// <summary>
        /// Show requests are gated here. For example, Application.Run asks for true while
        /// _visibleHack is false, so false is passed on and the form stays hidden. Once
        /// _visibleHack is true, the requested value passes through unchanged.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(_visibleHack ? value : _visibleHack);
        }

        #region Threadsafe methods

        /// <summary>
        /// While controls are disabled, the status bar with its marquee and message is visible and
        /// the tray context menu is disabled. Enabling again hides the bar.
        /// </summary>
        private void EnableControls(bool enable, string disableMessage)
        {
            _overviewControl.EnableControls(enable);
            Cursor = enable ? Cursors.Default : Cursors.WaitCursor;
            barStatus.Visible = !enable;
            barStaticItemProgresstext.Caption = disableMessage;
            contextMenuStripNotify.Enabled = enable;
        }

        private void NotifyIcon1_BalloonTipClicked(object sender, EventArgs e)
        {
            _balloonTipClickedHack = true;
            ShowOrBringToFront();
        }

        private delegate void ShowBaloonDlg(NotificationItem item);

        /// <summary>
        /// Severity picks the balloon icon. Critical maps to Error and Warning maps to Warning.
        /// Normal, and any other value, keeps Info. The tray icon and text are refreshed before the
        /// balloon is shown with a 40000 ms timeout.
        /// </summary>
        private void ShowBaloon(NotificationItem item)
        {
            if (InvokeRequired)
            {
                Invoke(new ShowBaloonDlg(ShowBaloon), new object[] { item });
                return;
            }

            notifyIcon1.BalloonTipText = item.Title;
            notifyIcon1.BalloonTipTitle = "Neue Nachricht von ZENREVEL";
            SetStatusTrayIconAndText();

            ToolTipIcon ballonTipIcon = ToolTipIcon.Info;
            switch (item.Severity)
            {
                case NotificationItem.SeverityType.Critical:
                    ballonTipIcon = ToolTipIcon.Error;
                    break;
                case NotificationItem.SeverityType.Normal:
                    break;
                case NotificationItem.SeverityType.Warning:
                    ballonTipIcon = ToolTipIcon.Warning;
                    break;
            }
            notifyIcon1.BalloonTipIcon = ballonTipIcon;
            notifyIcon1.ShowBalloonTip(40000);
        }

        private void _overviewControl_ItemReceived(object sender, ItemReceivedEventArgs e)
        {
            ErrorLog.Instance.WriteEntry("_overviewControl_ItemReceived");
            ShowBaloon(e.Item);
        }

        private delegate void MsgReceivedDlg(MsgReceivedArgs messageArgs);

        /// <summary>
        /// Only the ShowDialog action is handled, and it toggles the window between shown and
        /// hidden. Any other action is ignored.
        /// </summary>
        private void ProcessReceivedMsg(MsgReceivedArgs messageArgs)
        {
            if (InvokeRequired)
            {
                Invoke(new MsgReceivedDlg(ProcessReceivedMsg), new object[] { messageArgs });
                return;
            }
            if (messageArgs.Action == MsgReceivedArgs.ReceivedAction.ShowDialog)
            {
                ToggleVisibility();
                return;
            }
        }

        private void _forwarder_MsgReceived(object sender, MsgReceivedArgs e)
        {
            ProcessReceivedMsg(e);
        }

        /// <summary>
        /// A left click shows or raises the window, and a right click opens the icon's context
        /// menu. In every case except the swallowed click after a balloon, the tray state is
        /// refreshed afterwards.
        /// </summary>
        private void NotifyIcon1_Click(object sender, MouseEventArgs e)
        {
            if (_balloonTipClickedHack)
            {
                _balloonTipClickedHack = false;
                return;
            }
            switch (e.Button)
            {
                case MouseButtons.Left:
                    ShowOrBringToFront();
                    break;

                case MouseButtons.Right:
                    var notifyIcon = sender as NotifyIcon;
                    notifyIcon.ContextMenuStrip.Show();
                    break;
            }
            SetStatusTrayIconAndText();
        }

        /// <summary>
        /// States are checked in this order. If any watcher is offline, the warning icon, the
        /// "(offline)" suffix and the reconnect menu item are shown. Otherwise, a positive count of
        /// new items for target None selects the red icon. With no new items, the info icon is
        /// used. The form title is always kept equal to the tray text.
        /// </summary>
        private void SetStatusTrayIconAndText()
        {
            if (_watcher.AnyWatchersOffline)
            {
                notifyIcon1.Icon = SystemIcons.Warning;
                notifyIcon1.Text = Text = ApplicationName + " (offline)";
                neuVerbindenToolStripMenuItem.Visible = true;
            }
            else
            {
                if (_watcher.GetNewNotificationsCount(NotificationItem.TargetTypes.None) > 0)
                {
                    notifyIcon1.Icon = ResourceMainForm.Warnung_rot;
                    notifyIcon1.Text = Text = ApplicationName;
                }
                else
                {
                    notifyIcon1.Icon = ResourceMainForm.TrayBalloonInfo16;
                    notifyIcon1.Text = Text = ApplicationName;
                }
                neuVerbindenToolStripMenuItem.Visible = false;
            }
        }

        #endregion Threadsafe methods

        #region Control methods

        private void ToggleVisibility()
        {
            if (!_visibleHack)
                MakeVisible();
            else
                MakeInvisible();
        }

        [DllImport("user32.dll")]
        private static extern int BringWindowToTop(IntPtr hwnd);

        [DllImport("User32.dll")]
        private static extern int GetSystemMetrics(int smIndex);

        /// <summary>
        /// If the window is hidden it is made visible. If it is already shown, it is raised and
        /// activated instead.
        /// </summary>
        private void ShowOrBringToFront()
        {
            ErrorLog.Instance.WriteEntry("ShowOrBringToFront: " + _visibleHack);
            if (!_visibleHack)
                MakeVisible();
            else
            {
                BringWindowToTop(Handle);
                Activate();
            }
        }

        /// <summary>
        /// _visibleHack must become true before Visible is set, or SetVisibleCore would turn the
        /// show into a hide. _internalUpdate keeps the WindowState change from reaching the
        /// minimize-to-tray logic in MainForm_Resize.
        /// </summary>
        private void MakeVisible()
        {
            _internalUpdate = true;
            Cursor = Cursors.WaitCursor;
            _visibleHack = true;
            ShowInTaskbar = true;
            Visible = true;
            WindowState = FormWindowState.Normal;
            BringWindowToTop(Handle);
            SetStatusTrayIconAndText();
            Cursor = Cursors.Default;
            _internalUpdate = false;
        }

        /// <summary>
        /// _visibleHack is cleared first, so any later show request stays blocked until MakeVisible
        /// runs. Minimizing here happens under _internalUpdate, so MainForm_Resize does not call
        /// this method again.
        /// </summary>
        private void MakeInvisible()
        {
            _internalUpdate = true;
            _visibleHack = false;
            _balloonTipClickedHack = false;
            ShowInTaskbar = false;
            Visible = false;
            WindowState = FormWindowState.Minimized;
            SetStatusTrayIconAndText();
            _internalUpdate = false;
        }

        private void _overviewControl_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ProgressChanged(e);
        }

        private delegate void ProgressChangedDlg(ProgressChangedEventArgs args);

        /// <summary>
        /// Start disables the controls with its message and Step changes nothing. Every other
        /// progress value re-enables them. Only those other values, such as Finished or Error, go
        /// on to the per-action handling below.
        /// </summary>
        private void ProgressChanged(ProgressChangedEventArgs args)
        {
            if (InvokeRequired)
            {
                Invoke(new ProgressChangedDlg(ProgressChanged), new object[] { args });
                return;
            }

            switch (args.Progress)
            {
                case ProgressChangedEventArgs.ProgressType.Start:
                    EnableControls(false, args.Message);
                    break;

                case ProgressChangedEventArgs.ProgressType.Step:
                    break;

                default:
                    EnableControls(true, "");
                    break;
            }
            if (args.Progress == ProgressChangedEventArgs.ProgressType.Start ||
                args.Progress == ProgressChangedEventArgs.ProgressType.Step)
                return;
            ErrorLog.Instance.WriteEntry("MainForm progresschanged " + args.Progress + " " + args.ActionType);
            switch (args.ActionType)
            {
                case ProgressChangedEventArgs.Action.StartFileWatchers:
                    if (args.Progress == ProgressChangedEventArgs.ProgressType.Finished)
                    {
                        // Once the start succeeds, the file watchers are started and the tray icon
                        // shows the loaded items.
                        _watcher.StartFileWatchers(false);
                        SetStatusTrayIconAndText();
                    }
                    else
                    if (args.Progress == ProgressChangedEventArgs.ProgressType.Error)
                    {
                        SetStatusTrayIconAndText();
                    }
                    break;

                case ProgressChangedEventArgs.Action.ClearNewItems:
                    if (args.Progress != ProgressChangedEventArgs.ProgressType.Error)
                    {
                        if (args.Progress == ProgressChangedEventArgs.ProgressType.Finished)
                        {
                            SetStatusTrayIconAndText();
                        }
                    }
                    break;

                case ProgressChangedEventArgs.Action.FileSaved:
                    SetStatusTrayIconAndText();
                    break;

                case ProgressChangedEventArgs.Action.StartMode:
                    // This branch only acts while closing is requested and teardown has not yet
                    // run. On an error the user is asked whether to close anyway. Answering No
                    // resets DoClose, which brings back the close box and skips TearDown.
                    if (DoClose && !_disposeCalled)
                    {
                        if (args.Progress == ProgressChangedEventArgs.ProgressType.Error)
                        {
                            var dr = ShowErrorMsg(args.Message + Environment.NewLine + "Soll die Anwendung trotzdem geschlossen werden?", true);
                            DoClose = dr == DialogResult.Yes;
                        }
                        if (DoClose)
                        {
                            TearDown(true);
                        }
                    }
                    break;
            }
        }

        private delegate void InitializeDlg();

        /// <summary>
        /// Refreshes the icon before making it visible, then hooks up the click and balloon
        /// handlers. Both handlers assume the form's controls exist.
        /// </summary>
        private void InitializeNotifyIcon()
        {
            if (InvokeRequired)
            {
                Invoke(new InitializeDlg(InitializeNotifyIcon));
                return;
            }
            SetStatusTrayIconAndText();
            notifyIcon1.Visible = true;
            notifyIcon1.MouseClick += NotifyIcon1_Click;
            notifyIcon1.BalloonTipClicked += NotifyIcon1_BalloonTipClicked;
        }

        private delegate DialogResult ShowErrorMsgDlg(string msg, bool question);

        /// <summary>
        /// Brings the window up first so the message box is not hidden behind other windows. The
        /// question form uses Yes/No buttons and the plain form uses OK.
        /// </summary>
        private DialogResult ShowErrorMsg(string msg, bool question)
        {
            if (InvokeRequired)
            {
                Invoke(new ShowErrorMsgDlg(ShowErrorMsg), new object[] { msg, question });
                return DialogResult.OK;
            }
            ShowOrBringToFront();
            return MessageBox.Show(msg, ApplicationName, question ? MessageBoxButtons.YesNo : MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion Control methods

        #region Events

        private void MainForm_VisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// When the user minimizes a shown window, it is hidden to the tray. Changes made during
        /// MakeVisible or MakeInvisible are skipped.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (!_internalUpdate)
                if (WindowState == FormWindowState.Minimized)
                    if (_visibleHack)
                    {
                        MakeInvisible();
                    }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ErrorLog.Instance.WriteEntry("FORMCLOSED");
        }

        /// <summary>
        /// Unless closing was requested through the menu, or Windows, an exit call or Task Manager
        /// is closing the form, the close is cancelled and the form minimized. The minimize then
        /// hides it to the tray through MainForm_Resize. In the other cases TearDown runs without
        /// calling Close again.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ErrorLog.Instance.WriteEntry("FORMCLOSING");
            ErrorLog.Instance.WriteEntry("reason: " + e.CloseReason);
            if (!DoClose &&
                e.CloseReason != CloseReason.WindowsShutDown &&
                e.CloseReason != CloseReason.ApplicationExitCall &&
                e.CloseReason != CloseReason.TaskManagerClosing)
            {
                e.Cancel = true;
                WindowState = FormWindowState.Minimized;
                ErrorLog.Instance.WriteEntry("Closing Cancelled");
            }
            else
                TearDown(false);
        }

        private delegate void TearDownDlg(bool close);

        /// <summary>
        /// The guard comes before Invoke, so a second call from any thread returns without waiting.
        /// After saving, CanClose is polled up to 40 times at 500 ms, which blocks the UI thread
        /// for at most 20 seconds. With close set, Close raises FormClosing, whose TearDown(false)
        /// call returns at once because _disposeCalled is already true.
        /// </summary>
        private void TearDown(bool close)
        {
            if (_disposeCalled)
                return;

            if (InvokeRequired)
            {
                Invoke(new TearDownDlg(TearDown), new object[] { close });
                return;
            }
            ErrorLog.Instance.WriteEntry("TearDown");
            _disposeCalled = true;
            _overviewControl.Save();
            int sleep = 0;
            while (!_overviewControl.CanClose() && sleep < 40)
            {
                sleep++;
                Thread.Sleep(500);
            }
            ErrorLog.Instance.WriteEntry("Slept: " + sleep);
            // The handler is detached before the forwarder is disposed, so no message can reach
            // this form while it is being torn down.
            _forwarder.MsgReceived -= _forwarder_MsgReceived;
            _forwarder.Dispose();
            _overviewControl.Close();
            _watcher?.Dispose();
            if (close)
            {
                ErrorLog.Instance.WriteEntry("Close MainForm");
                notifyIcon1.Visible = false;
                Close();
                Application.Exit();
            }
            ErrorLog.Instance.WriteEntry("TearDown - END");
        }

        public const int WM_QUERYENDSESSION = 0x11;

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
        }

        #endregion Events

        #region Menu events

        private void übersichtÖffnenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowOrBringToFront();
        }

        /// <summary>
        /// Does nothing once closing is already requested. If the overview can close, DoClose is
        /// set and the data saved; TearDown then runs when a StartMode progress result arrives.
        /// Otherwise the user is told the application cannot close.
        /// </summary>
        private void beendenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DoClose)
                return;

            if (_overviewControl.CanClose())
            {
                DoClose = true;
                _overviewControl.Save();
            }
            else MessageBox.Show(ApplicationName + " kann nicht geschlossen werden.");
        }

        /// <summary>
        /// Restarts the file watchers. The menu item is only visible while SetStatusTrayIconAndText
        /// reports a watcher as offline.
        /// </summary>
        private void neuVerbindenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _watcher.StartFileWatchers(false);
        }

        #endregion Menu events

        #region Form closing

        #region Implementation IDisposable

        /// <summary>
        /// Saves the overview each time the window loses activation.
        /// </summary>
        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            _overviewControl.Save();
        }

        /// <summary>
        /// TearDown runs first and is a no-op if it already ran, so disposing after a normal exit
        /// does not repeat the save and wait.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            TearDown(false);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Implementation IDisposable

        #endregion Form closing

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the designer layout: a tab control without headers that fills the client area, a
        /// tray icon bound to the three-item context menu, and a bar manager. The bar manager's
        /// status bar holds the marquee progress and the text that EnableControls shows. The form's
        /// event handlers are attached near the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            xtraTabControlViews = new DevExpress.XtraTab.XtraTabControl();
            xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            notifyIcon1 = new NotifyIcon(components);
            contextMenuStripNotify = new ContextMenuStrip(components);
            neuVerbindenToolStripMenuItem = new ToolStripMenuItem();
            übersichtÖffnenToolStripMenuItem = new ToolStripMenuItem();
            beendenToolStripMenuItem = new ToolStripMenuItem();
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            bar2 = new DevExpress.XtraBars.Bar();
            barStatus = new DevExpress.XtraBars.Bar();
            barEditItemProgress = new DevExpress.XtraBars.BarEditItem();
            repositoryItemMarqueeProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemMarqueeProgressBar();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            barStaticItemProgresstext = new DevExpress.XtraBars.BarStaticItem();
            ((System.ComponentModel.ISupportInitialize)xtraTabControlViews).BeginInit();
            xtraTabControlViews.SuspendLayout();
            contextMenuStripNotify.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)barManager1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemMarqueeProgressBar1).BeginInit();
            SuspendLayout();
            //
            // xtraTabControlViews
            //
            xtraTabControlViews.Dock = DockStyle.Fill;
            xtraTabControlViews.Location = new Point(0, 20);
            xtraTabControlViews.Name = "xtraTabControlViews";
            xtraTabControlViews.SelectedTabPage = xtraTabPage1;
            xtraTabControlViews.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
            xtraTabControlViews.Size = new Size(741, 314);
            xtraTabControlViews.TabIndex = 0;
            xtraTabControlViews.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { xtraTabPage1, xtraTabPage2 });
            //
            // xtraTabPage1
            //
            xtraTabPage1.Name = "xtraTabPage1";
            xtraTabPage1.Size = new Size(735, 308);
            xtraTabPage1.Text = "xtraTabPage1";
            //
            // xtraTabPage2
            //
            xtraTabPage2.Name = "xtraTabPage2";
            xtraTabPage2.Size = new Size(735, 309);
            xtraTabPage2.Text = "xtraTabPage2";
            //
            // notifyIcon1
            //
            notifyIcon1.ContextMenuStrip = contextMenuStripNotify;
            notifyIcon1.Visible = true;
            //
            // contextMenuStripNotify
            //
            contextMenuStripNotify.Items.AddRange(new ToolStripItem[] { neuVerbindenToolStripMenuItem, übersichtÖffnenToolStripMenuItem, beendenToolStripMenuItem });
            contextMenuStripNotify.Name = "contextMenuStripNotify";
            contextMenuStripNotify.Size = new Size(163, 70);
            //
            // neuVerbindenToolStripMenuItem
            //
            neuVerbindenToolStripMenuItem.Name = "neuVerbindenToolStripMenuItem";
            neuVerbindenToolStripMenuItem.Size = new Size(162, 22);
            neuVerbindenToolStripMenuItem.Text = "Neu verbinden";
            neuVerbindenToolStripMenuItem.Click += neuVerbindenToolStripMenuItem_Click;
            //
            // übersichtÖffnenToolStripMenuItem
            //
            übersichtÖffnenToolStripMenuItem.Name = "übersichtÖffnenToolStripMenuItem";
            übersichtÖffnenToolStripMenuItem.Size = new Size(162, 22);
            übersichtÖffnenToolStripMenuItem.Text = "Übersicht öffnen";
            übersichtÖffnenToolStripMenuItem.Click += übersichtÖffnenToolStripMenuItem_Click;
            //
            // beendenToolStripMenuItem
            //
            beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
            beendenToolStripMenuItem.Size = new Size(162, 22);
            beendenToolStripMenuItem.Text = "Beenden";
            beendenToolStripMenuItem.Click += beendenToolStripMenuItem_Click;
            //
            // barManager1
            //
            barManager1.AllowCustomization = false;
            barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar2, barStatus });
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { barEditItemProgress, barStaticItemProgresstext });
            barManager1.MainMenu = bar2;
            barManager1.MaxItemId = 2;
            barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemMarqueeProgressBar1 });
            barManager1.StatusBar = barStatus;
            //
            // bar2
            //
            bar2.BarName = "Main menu";
            bar2.DockCol = 0;
            bar2.DockRow = 0;
            bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar2.OptionsBar.MultiLine = true;
            bar2.OptionsBar.UseWholeRow = true;
            bar2.Text = "Main menu";
            bar2.Visible = false;
            //
            // barStatus
            //
            barStatus.BarName = "Status bar";
            barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            barStatus.DockCol = 0;
            barStatus.DockRow = 0;
            barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[]
            {
                new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, barEditItemProgress, "", false, true, true, 204),
                new DevExpress.XtraBars.LinkPersistInfo(barStaticItemProgresstext)
            });
            barStatus.OptionsBar.AllowQuickCustomization = false;
            barStatus.OptionsBar.DisableClose = true;
            barStatus.OptionsBar.DisableCustomization = true;
            barStatus.OptionsBar.DrawDragBorder = false;
            barStatus.OptionsBar.UseWholeRow = true;
            barStatus.Text = "Status bar";
            //
            // barEditItemProgress
            //
            barEditItemProgress.Caption = "barEditItemProgress";
            barEditItemProgress.Edit = repositoryItemMarqueeProgressBar1;
            barEditItemProgress.Id = 0;
            barEditItemProgress.Name = "barEditItemProgress";
            //
            // repositoryItemMarqueeProgressBar1
            //
            repositoryItemMarqueeProgressBar1.Name = "repositoryItemMarqueeProgressBar1";
            //
            // barDockControlTop
            //
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Location = new Point(0, 0);
            barDockControlTop.Manager = barManager1;
            barDockControlTop.Size = new Size(741, 20);
            //
            // barDockControlBottom
            //
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Location = new Point(0, 334);
            barDockControlBottom.Manager = barManager1;
            barDockControlBottom.Size = new Size(741, 25);
            //
            // barDockControlLeft
            //
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Location = new Point(0, 20);
            barDockControlLeft.Manager = barManager1;
            barDockControlLeft.Size = new Size(0, 314);
            //
            // barDockControlRight
            //
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Location = new Point(741, 20);
            barDockControlRight.Manager = barManager1;
            barDockControlRight.Size = new Size(0, 314);
            //
            // barStaticItemProgresstext
            //
            barStaticItemProgresstext.Id = 1;
            barStaticItemProgresstext.Name = "barStaticItemProgresstext";
            //
            // MainForm
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(741, 359);
            Controls.Add(xtraTabControlViews);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Icon = (Icon)resources.GetObject("$this.Icon");
            LookAndFeel.SkinName = "Dorrinex";
            LookAndFeel.UseDefaultLookAndFeel = false;
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "ZENREVEL Tray Notifications";
            Deactivate += MainForm_Deactivate;
            FormClosing += MainForm_FormClosing;
            FormClosed += MainForm_FormClosed;
            VisibleChanged += MainForm_VisibleChanged;
            Resize += MainForm_Resize;
            ((System.ComponentModel.ISupportInitialize)xtraTabControlViews).EndInit();
            xtraTabControlViews.ResumeLayout(false);
            contextMenuStripNotify.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)barManager1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemMarqueeProgressBar1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Form Designer generated code
    }
}
