/*
 * Runs the whole program end to end on its own STA thread and checks what it shows and writes:
 * list rows, tray icon, window title, read-state and log files, and forwarder port. Private fields
 * are reached by reflection, and each check runs on the form's thread through Invoke, polling up
 * to ten seconds where the program works in the background. The constructor empties the
 * notification folder and read state, and Dispose quits through the tray menu and waits for the UI
 * thread to end. Tests run one at a time because they share folder, files and port.
 */
using Dorrinex.Tools.TrayNotification;
using Dorrinex.Tools.TrayNotification.FolderWatcher;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program as Program.Main does, on a UI thread of its own, with the settings
// of src/App.config, whose relative paths lie in the test output folder.
public class MainFormTests : IDisposable
{
    private static readonly string Folder = Program.GetPath("Notifications");
    private static readonly string ReadStateFile = Program.GetPath("ReadState.txt");
    private static readonly string LogFile = Program.GetPath("TrayNotification.log");
    /// <summary>
    /// Read from the same setting as NotificationForwarder, so raw clients connect where the
    /// program listens.
    /// </summary>
    private static readonly int Port = int.Parse(System.Configuration.ConfigurationManager.AppSettings["ForwarderPort"]);
    private MainForm _form;
    private Thread _ui;

    public MainFormTests()
    {
        if (Directory.Exists(Folder))
            Directory.Delete(Folder, true);
        Directory.CreateDirectory(Folder);
        // A test may leave a directory at the read-state path, and File.Delete would throw on a
        // directory.
        if (Directory.Exists(ReadStateFile))
            Directory.Delete(ReadStateFile);
        // File.Delete does not throw when the file is missing.
        File.Delete(ReadStateFile);
    }

    public void Dispose()
    {
        // Skips the click when the program has already quit. Joining ensures the port is free for
        // the next test.
        if (_ui.IsAlive)
            Click("beendenToolStripMenuItem");
        Assert.True(_ui.Join(10000));
    }

    [Fact]
    public void StartShowsTheWindowOnlyForAKnownTarget()
    {
        Start("news");
        Assert.True(Ui(() => _form.Visible));
        // Quits the first instance so the second start binds the port itself instead of
        // forwarding. The framework calls Dispose again afterwards.
        Dispose();
        Start("Unbekannt");
        Assert.False(Ui(() => _form.Visible));
    }

    [Fact]
    public void SecondStartTogglesTheWindowAndEnds()
    {
        Start();
        // Each later start sends ShowDialog: the first shows the window and the second hides it.
        SecondStart();
        WaitFor(() => _form.Visible);
        SecondStart();
        WaitFor(() => !_form.Visible);

        // A line that names no action is logged and not answered.
        using (var client = new TcpClient())
        {
            client.Connect(IPAddress.Loopback, Port);
            var stream = client.GetStream();
            new StreamWriter(stream) { AutoFlush = true }.WriteLine("Unsinn");
            // The listener closes without answering, so ReadLine returns null.
            Assert.Null(new StreamReader(stream).ReadLine());
        }
        Assert.Contains("unbekannte Nachricht Unsinn", File.ReadAllText(LogFile));
    }

    [Fact]
    public void LoadListsTheFilesAndKeepsTheReadState()
    {
        Drop("a.xml", "Gelesen", "Normal");
        Drop("b.xml", "Ungelesen", "Normal");
        // Truncated XML must be logged and left out, which leaves two rows.
        File.WriteAllText(Path.Combine(Folder, "kaputt.xml"), "<NotificationItem>");
        // Written before the start, so a.xml loads as read and is not bold.
        File.WriteAllLines(ReadStateFile, new[] { "a.xml" });
        Start();
        WaitFor(() => List().Items.Count == 2);
        var bold = Ui(() => List().Items.Cast<ListViewItem>().ToDictionary(item => item.Text, item => item.Font.Bold));
        Assert.False(bold["Gelesen"]);
        Assert.True(bold["Ungelesen"]);
        // An unread item puts the red warning resource on the tray icon.
        Assert.Same(ResourceMainForm.Warnung_rot, Ui(() => Get<NotifyIcon>("notifyIcon1").Icon));
        Assert.Contains("kaputt.xml konnte nicht gelesen werden", File.ReadAllText(LogFile));
    }

    [Fact]
    public void ReceivedFileIsListedAndShownInABalloon()
    {
        Start();
        Drop("neu.xml", "Serverwartung", "Critical");
        WaitFor(() => List().Items.Count == 1 && Get<NotifyIcon>("notifyIcon1").BalloonTipText == "Serverwartung");
        Assert.Equal(ToolTipIcon.Error, Ui(() => Get<NotifyIcon>("notifyIcon1").BalloonTipIcon));
    }

    [Fact]
    public void OfflineFolderIsShownAndReconnectBringsItsFiles()
    {
        // Without its folder, the first load is offline: the title gets "(offline)", the reconnect
        // item appears, and the system warning icon shows.
        Directory.Delete(Folder);
        Start();
        WaitFor(() => _form.Text.EndsWith("(offline)") && Get<ToolStripMenuItem>("neuVerbindenToolStripMenuItem").Available);
        Assert.Same(SystemIcons.Warning, Ui(() => Get<NotifyIcon>("notifyIcon1").Icon));
        Directory.CreateDirectory(Folder);
        Drop("neu.xml", "Wieder da", "Normal");
        Click("neuVerbindenToolStripMenuItem");
        WaitFor(() => List().Items.Count == 1 && _form.Text == MainForm.ApplicationName);
        Assert.False(Ui(() => Get<ToolStripMenuItem>("neuVerbindenToolStripMenuItem").Available));
    }

    [Fact]
    public void ReadingMarksOneThenAllRead()
    {
        Drop("a.xml", "Erste", "Normal");
        Drop("b.xml", "Zweite", "Normal");
        Start("news");
        WaitFor(() => List().Items.Count == 2);
        // The selection handler saves synchronously on the UI thread, so the file is checked right
        // away without waiting.
        Ui(() => List().Items.Cast<ListViewItem>().First(item => item.Text == "Erste").Selected = true);
        Assert.Equal("Text von Erste", Ui(() => Overview().Controls.OfType<TextBox>().Single().Text));
        Assert.Equal(new[] { "a.xml" }, File.ReadAllLines(ReadStateFile));
        Assert.Equal(1, Ui(() => List().Items.Cast<ListViewItem>().Count(item => item.Font.Bold)));
        Assert.Same(ResourceMainForm.Warnung_rot, Ui(() => Get<NotifyIcon>("notifyIcon1").Icon));

        Ui(() => Overview().Controls.OfType<Button>().Single().PerformClick());
        Assert.Equal(new[] { "a.xml", "b.xml" }, File.ReadAllLines(ReadStateFile).OrderBy(name => name));
        Assert.Equal(0, Ui(() => List().Items.Cast<ListViewItem>().Count(item => item.Font.Bold)));
        Assert.Same(ResourceMainForm.TrayBalloonInfo16, Ui(() => Get<NotifyIcon>("notifyIcon1").Icon));
    }

    [Fact]
    public void WindowIsShownFromTheTrayAndHiddenByTheCloseBox()
    {
        Start();
        Click("übersichtÖffnenToolStripMenuItem");
        Assert.True(Ui(() => _form.Visible));
        // Closing a window that is not yet mapped would not behave as in normal use.
        Thread.Sleep(1000); // the window manager maps the window
        Ui(() => _form.Close());
        WaitFor(() => !_form.Visible);
        // A balloon click cannot be simulated, so its private handler is called by reflection.
        Ui(() => typeof(MainForm).GetMethod("NotifyIcon1_BalloonTipClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_form, new object[] { null, EventArgs.Empty }));
        Assert.True(Ui(() => _form.Visible));
    }

    [Fact]
    public void QuitAsksWhenTheReadStateCannotBeSaved()
    {
        // A directory at the read-state path makes saving the read state fail.
        Directory.CreateDirectory(ReadStateFile);
        Start();
        WaitFor(() => !Get<WkNotificationWatcher>("_watcher").IsLoading);
        // BeginInvoke, because the click opens a modal message box that would keep Invoke from
        // returning.
        Click("beendenToolStripMenuItem", false);
        // Answering No keeps the program running with _doClose false.
        Answer(MainForm.ApplicationName, DialogResult.No);
        WaitFor(() => !Get<bool>("_doClose"));
        Directory.Delete(ReadStateFile);
        Click("beendenToolStripMenuItem");
        Assert.True(_ui.Join(10000));
        Assert.True(File.Exists(ReadStateFile));
    }

    [Fact]
    public void TakenForwarderPortShowsTheErrorAndWatchesNothing()
    {
        Drop("a.xml", "Nicht geladen", "Normal");
        // Taking the port first makes Initialize fail. SendToRunningInstance reaches this
        // listener, gets no answer within its 2 s timeout, and so the program starts anyway.
        var other = new TcpListener(IPAddress.Loopback, Port);
        other.Start();
        try
        {
            // No waiting for the loop, since the error box blocks the form's constructor.
            Start(false);
            Answer(MainForm.ApplicationName + ": Fehler beim Starten", DialogResult.OK);
            Poll(() => Get<NotifyIcon>("notifyIcon1").Icon != null); // the constructor has ended
            Assert.Empty(Ui(() => List().Items));
            Assert.False(Ui(() => Get<WkNotificationWatcher>("_watcher").IsLoading));
        }
        finally
        {
            other.Stop();
        }
    }

    [Fact]
    public void LogHoldsEveryEntryWithDateAndTime()
    {
        Start();
        var log = File.ReadAllText(LogFile);
        // Multiline anchors with an optional carriage return match one whole CRLF line in
        // ErrorLog's date and time format.
        Assert.Matches(new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d MainForm ctor ende\r?$", RegexOptions.Multiline), log);
    }

    private void Start(params string[] args)
    {
        Start(true, args);
    }

    // Runs Program.Main and takes its MainForm from the new forwarder, which MainForm subscribes to.
    private void Start(bool waitForLoop, params string[] args)
    {
        // Kept so the poll waits for the forwarder that this start creates, not one left by an
        // earlier test.
        var previous = NotificationForwarder.Instance;
        // The event's backing field holds the subscribed delegate, which leads to the form.
        var msgReceived = typeof(NotificationForwarder).GetField("MsgReceived", BindingFlags.NonPublic | BindingFlags.Instance);
        _ui = new Thread(() => Program.Main(args)) { IsBackground = true };
        _ui.SetApartmentState(ApartmentState.STA);
        _ui.Start();
        Poll(() => NotificationForwarder.Instance != previous && msgReceived.GetValue(NotificationForwarder.Instance) != null);
        // The delegate's Target is the object that subscribed the handler.
        _form = (MainForm)((Delegate)msgReceived.GetValue(NotificationForwarder.Instance)).Target;
        if (waitForLoop)
            WaitFor(() => !Get<WkNotificationWatcher>("_watcher").IsLoading && !_form.Cursor.Equals(Cursors.WaitCursor));
    }

    // A second start has to end at once, without a window of its own.
    private static void SecondStart()
    {
        var start = new Thread(() => Program.Main(new string[0])) { IsBackground = true };
        start.Start();
        // A Main that does not return within 5 s has started its own window, which fails the test.
        Assert.True(start.Join(5000));
    }

    private static void Drop(string name, string title, string severity)
    {
        // Element names match NotificationItem's properties. Target is always News.
        File.WriteAllText(Path.Combine(Folder, name), "<NotificationItem><Title>" + title + "</Title><Text>Text von " + title +
            "</Text><Severity>" + severity + "</Severity><Target>News</Target></NotificationItem>");
    }

    // Closes the message box with that caption once it shows.
    private static void Answer(string caption, DialogResult result)
    {
        Form box = null;
        // MainForm is excluded because its title can equal the caption.
        Poll(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text == caption && !(form is MainForm))) != null);
        // Setting DialogResult on a modal form closes it.
        box.Invoke(new Action(() => box.DialogResult = result));
    }

    private void Click(string menuItem, bool wait = true)
    {
        Action click = () => Get<ToolStripMenuItem>(menuItem).PerformClick();
        if (wait)
            _form.Invoke(click);
        else
            _form.BeginInvoke(click);
    }

    private T Get<T>(string field)
    {
        // Looks up fields by name, so renaming one in MainForm breaks these tests with a null
        // reference.
        return (T)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
    }

    private NewsOverviewControl Overview()
    {
        return Get<NewsOverviewControl>("_overviewControl");
    }

    private ListView List()
    {
        return Overview().Controls.OfType<ListView>().Single();
    }

    private T Ui<T>(Func<T> func)
    {
        return (T)_form.Invoke(func);
    }

    private void Ui(Action action)
    {
        _form.Invoke(action);
    }

    private void WaitFor(Func<bool> condition)
    {
        // Showing and hiding set ShowInTaskbar, which makes the form's window anew; meanwhile
        // nothing can be invoked on it.
        Poll(() =>
        {
            try
            {
                return Ui(condition);
            }
            catch (InvalidOperationException)
            {
                // Polling retries instead of failing while the window is being recreated.
                return false;
            }
        });
    }

    private static void Poll(Func<bool> condition)
    {
        var until = DateTime.Now.AddSeconds(10);
        // The condition is checked again after the deadline, so the last state decides the assert.
        while (!condition() && DateTime.Now < until)
            Thread.Sleep(50);
        Assert.True(condition());
    }
}
