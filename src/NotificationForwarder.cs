/*
 * Lets a later start of the program reach the running one over a loopback TCP port taken from the
 * ForwarderPort setting. Create sets the static Instance, Initialize binds the port and starts a
 * background Listen thread, and Dispose stops the listener, which ends that thread. The sending
 * side is static, so Program.Main can use it before any instance exists.
 */
using Dorrinex.Tools.TrayNotification.FolderWatcher;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Dorrinex.Tools.TrayNotification
{
    // Takes messages from other starts of the program on a loopback port: each connection sends
    // one line, the name of a MsgReceivedArgs.ReceivedAction, and is answered with "OK".
    public class NotificationForwarder : IDisposable
    {
        /// <summary>
        /// A missing or non-numeric setting makes the first use of this type fail.
        /// </summary>
        private static readonly int Port = int.Parse(ConfigurationManager.AppSettings["ForwarderPort"]);
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, Port);

        public static NotificationForwarder Instance { get; private set; }

        public event EventHandler<MsgReceivedArgs> MsgReceived;

        public static void Create(WkNotificationWatcher watcher)
        {
            // Each call replaces Instance with a new forwarder that does not listen until
            // Initialize.
            Instance = new NotificationForwarder();
        }

        // Sends the action to a running instance; true only when it answers "OK" in time.
        public static bool SendToRunningInstance(MsgReceivedArgs.ReceivedAction action)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    // With no listener, Connect throws SocketException, the result is false, and
                    // the caller starts normally.
                    client.Connect(IPAddress.Loopback, Port);
                    // A listener that accepts but never answers makes ReadLine throw IOException
                    // after 2000 ms, which gives false.
                    client.ReceiveTimeout = 2000;
                    var stream = client.GetStream();
                    // The action is written by its enum name, for example "ShowDialog", which
                    // Listen checks with Enum.IsDefined. AutoFlush sends the line before the read
                    // below.
                    new StreamWriter(stream) { AutoFlush = true }.WriteLine(action);
                    // A connection closed without an answer yields null, which is not "OK".
                    return new StreamReader(stream).ReadLine() == "OK";
                }
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException)
            {
                return false;
            }
        }

        public string Initialize()
        {
            try
            {
                // Binding fails with SocketException when the port is taken. An empty return
                // string means success.
                _listener.Start();
            }
            catch (SocketException ex)
            {
                ErrorLog.Instance.WriteEntry("Forwarder: " + ex.Message);
                return "Die Weiterleitung konnte nicht gestartet werden, Port " + Port + " ist belegt: " + ex.Message;
            }
            new Thread(Listen) { IsBackground = true }.Start();
            return "";
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void Listen()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    // Blocks until a client connects, and Stop makes it throw, which ends the
                    // loop.
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
                {
                    return; // stopped by Dispose
                }
                try
                {
                    using (client)
                    {
                        // A client that sends nothing is dropped after 2 s through IOException,
                        // which is logged, and the loop continues.
                        client.ReceiveTimeout = 2000;
                        var stream = client.GetStream();
                        var line = new StreamReader(stream).ReadLine();
                        // Enum.IsDefined throws on null, so a closed connection is checked as an
                        // empty string. The name match is case-sensitive.
                        if (!Enum.IsDefined(typeof(MsgReceivedArgs.ReceivedAction), line ?? ""))
                        {
                            ErrorLog.Instance.WriteEntry("Forwarder: unbekannte Nachricht " + line);
                            // The using block still disposes the client. No answer is sent, so the
                            // sender reads null.
                            continue;
                        }
                        // The answer goes out before the event, so the sender does not wait for
                        // the handler. The handler runs on this listener thread.
                        new StreamWriter(stream) { AutoFlush = true }.WriteLine("OK");
                        MsgReceived?.Invoke(this, new MsgReceivedArgs((MsgReceivedArgs.ReceivedAction)Enum.Parse(typeof(MsgReceivedArgs.ReceivedAction), line)));
                    }
                }
                catch (IOException ex)
                {
                    ErrorLog.Instance.WriteEntry("Forwarder: " + ex.Message);
                }
            }
        }
    }
}
