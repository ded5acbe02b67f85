// Missing from the first commit: the core of the SrvIdCaller program, which FrmServiceLog starts, stops and restarts.
// It connects the caller-ID adapters (Danjeh, POS95x, Tilda recorder), logs each line event of their devices and sends it
// to the TCP clients connected on Port as a ClsSocketClient text line (SendClientLineEvent); a client's
// ClientCheckServerAlive is answered with the same.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SrvIdCaller.Classes;
using SrvIdCaller.Exceptions;

namespace SrvIdCaller
{
    /// <summary>
    /// Runs the caller-ID service: OnStart opens a TCP listener on Port and connects three
    /// adapters, and each line event of their devices is logged and sent to every connected client.
    /// OnStop undoes both, and Started stops repeated calls from doing anything twice.
    /// </summary>
    public class ClsSrvIdCaller
    {
        /// <summary> The TCP port the event clients connect to </summary>
        public static int Port = 7070;

        enCategory LogCategory = enCategory.service;
        /// <summary>
        /// Filled once in the constructor and not changed afterwards, so the loops over it need no
        /// lock.
        /// </summary>
        readonly List<ICallerIDAdapter> Adapters = new List<ICallerIDAdapter>();
        /// <summary>
        /// Callbacks on other threads add clients here while line events send to them and drop
        /// them, so each use holds a lock on this list.
        /// </summary>
        readonly List<ClsSocketClient> Clients = new List<ClsSocketClient>();
        TcpListener Listener;
        bool Started;

        public event EventHandler OnPosNotInstalled;
        public event EventHandler OnDanjehNotInstalled;

        /// <summary>
        /// Builds a new list on each read from the devices that all adapters hold at that moment.
        /// </summary>
        public List<ICallerIDDevice> Devices { get { return Adapters.SelectMany(adapter => adapter.Devices).ToList(); } }

        public ClsSrvIdCaller()
        {
            Adapters.Add(new ClsDanjehAdapter());
            Adapters.Add(new ClsPos95xAdapter());
            Adapters.Add(new ClsTHidRecAdapter());
            // Devices may be added after Connect, so each adapter reports new devices through this
            // event and its line handlers are attached then.
            foreach (ICallerIDAdapter adapter in Adapters)
                adapter.OnDeviceAdded += Adapter_OnDeviceAdded;
        }

        public void OnStart()
        {
            if (Started)
                return;
            Started = true;
            Program.addLog("Service start, clients on port " + Port, EventLogEntryType.Information, enLogEventID.ServiceStart, LogCategory);
            // If the port cannot be opened, the error is logged and the adapters are still
            // connected, so line events are logged even with no clients.
            try
            {
                Listener = new TcpListener(IPAddress.Any, Port);
                Listener.Start();
                Listener.BeginAcceptSocket(Listener_Accept, Listener);
            }
            catch (Exception ex)
            {
                Program.addLog("Port " + Port + ": " + ex.Message, EventLogEntryType.Error, enLogEventID.ServiceStart, LogCategory);
            }
            foreach (ICallerIDAdapter adapter in Adapters)
            {
                try
                {
                    adapter.Connect();
                }
                catch (Exception ex)
                {
                    Program.addLog(adapter.GetType().Name + ": " + ex.Message, EventLogEntryType.Error, enLogEventID.AdapterConnect, LogCategory);
                    // The two not-installed exceptions are passed on as events, with the adapter
                    // as sender; any other failure is only logged.
                    if (ex is ExceptionAdapterNotInstallPos)
                        OnPosNotInstalled?.Invoke(adapter, EventArgs.Empty);
                    if (ex is ExceptionAdapterNotInstallDanjeh)
                        OnDanjehNotInstalled?.Invoke(adapter, EventArgs.Empty);
                }
            }
        }

        public void OnStop()
        {
            if (!Started)
                return;
            Started = false;
            Program.addLog("Service stop", EventLogEntryType.Information, enLogEventID.ServiceStop, LogCategory);
            foreach (ICallerIDAdapter adapter in Adapters)
            {
                try
                {
                    adapter.Disconnect();
                }
                catch (Exception ex)
                {
                    Program.addLog(adapter.GetType().Name + ": " + ex.Message, EventLogEntryType.Error, enLogEventID.AdapterDisconnect, LogCategory);
                }
            }
            // Stopping the listener makes the pending accept callback throw; that callback sees
            // Started is false and logs nothing.
            Listener?.Stop();
            // Each client is closed on its own so that one failing close does not leave the others
            // open.
            lock (Clients)
            {
                foreach (ClsSocketClient client in Clients)
                    try { client.Close(); } catch { }
                Clients.Clear();
            }
        }

        private void Listener_Accept(IAsyncResult result)
        {
            TcpListener listener = (TcpListener)result.AsyncState;
            // Records whether the next accept is already queued, so the catch below does not queue
            // a second one.
            bool accepting = false;
            try
            {
                Socket socket = listener.EndAcceptSocket(result);
                // The next accept is queued before this client is set up, so a failure while
                // adding this client does not stop further clients from connecting.
                listener.BeginAcceptSocket(Listener_Accept, listener);
                accepting = true;
                ClsSocketClient client = new ClsSocketClient(socket, false);
                lock (Clients)
                    Clients.Add(client);
                client.OnResive += (sender, e) =>
                {
                    // A client checking whether the server is alive gets the same message back.
                    // The lock keeps this reply from running at the same time as a line event sent
                    // to the same client.
                    if (e.Work == enMessageWork.ClientCheckServerAlive)
                        lock (Clients)
                            client.SendData(new MessageEventArgs(enMessageWork.ClientCheckServerAlive, null));
                };
                Program.addLog("Client " + socket.RemoteEndPoint + " connected", EventLogEntryType.Information, enLogEventID.ConnectDevice, LogCategory);
            }
            catch (Exception ex)
            {
                // Errors from a listener that OnStop has stopped or replaced are ignored.
                if (listener == Listener && Started)
                {
                    Program.addLog("Client: " + ex.Message, EventLogEntryType.Error, enLogEventID.ConnectDevice, LogCategory);
                    if (!accepting)
                        try { listener.BeginAcceptSocket(Listener_Accept, listener); }
                        catch (Exception ex2) { Program.addLog("Port " + Port + ": " + ex2.Message, EventLogEntryType.Error, enLogEventID.ConnectDevice, LogCategory); }
                }
            }
        }

        private void Adapter_OnDeviceAdded(object sender, EventArgDevice e)
        {
            ICallerIDDevice device = e.Device;
            // Hook-off and line-disconnected events both go out as the generic Event type, so a
            // client cannot tell them apart.
            device.OnCallerIDRecive += (s, line) => LineEvent(device, line, enLineEvent.CallRecived);
            device.OnRing += (s, line) => LineEvent(device, line, enLineEvent.Ring);
            device.OnHookOn += (s, line) => LineEvent(device, line, enLineEvent.PhoneHookOn);
            device.OnHookOff += (s, line) => LineEvent(device, line, enLineEvent.Event);
            device.OnLineDisconnected += (s, line) => LineEvent(device, line, enLineEvent.Event);
            device.OnKeyPressed += (s, line) => LineEvent(device, line, enLineEvent.keyPress);
        }

        private void LineEvent(ICallerIDDevice device, EventArgPhone e, enLineEvent lineEvent)
        {
            // Devices can still raise events after OnStop, and those events are dropped here.
            if (!Started)
                return;
            Program.addLog(device.SerialNumber + " " + lineEvent + ": " + e, EventLogEntryType.Information, enLogEventID.EventDevice, LogCategory);
            MessageEventArgs message = new MessageEventArgs(enMessageWork.SendClientLineEvent, new CallerIDMessagePackage(device, e.Line, lineEvent));
            lock (Clients)
                Clients.RemoveAll(client => !client.SendData(message));
        }
    }
}
