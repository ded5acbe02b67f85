/*
 * Exchanges messages over a socket that is already connected, in one of two wire formats chosen at
 * construction: BinaryFormatter-serialized MessageEventArgs objects, or single text lines. The
 * constructor starts a background thread that loops in Receive. For each message, that thread
 * raises OnResive and sets receiveDone when a caller has assigned it. SendData writes on the
 * caller's thread to the same NetworkStream. MessageBinder limits which types deserialization may
 * create.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace SrvIdCaller.Classes
{
    class ClsSocketClient
    {
        /// <summary>
        /// True selects binary serialization for both sending and receiving; false selects text
        /// lines for both.
        /// </summary>
        bool SendComponent;
        Socket m_socket;
        internal bool Connected { get => m_socket.Connected; }
        NetworkStream networkStr;
        public event EventHandler<MessageEventArgs> OnResive;
        public string Response { get; private set; }
        public ManualResetEvent receiveDone;
        public Thread m_clientListenerThread = null;

        /// <summary>
        /// The receive thread is a background thread, so it does not keep the process alive.
        /// </summary>
        public ClsSocketClient(Socket socket, bool inSendComponent)
        {
            SendComponent = inSendComponent;
            m_socket = socket;
            networkStr = new NetworkStream(m_socket);
            Thread recive = new Thread(Receive);
            recive.IsBackground = true;
            recive.Start();
        }
        /// <summary>
        /// In text mode it writes one line: "1MID;", a field count, ";", the Work name, then any
        /// extra fields. For example, ClientCheckServerAlive gives "1MID;1;ClientCheckServerAlive".
        /// </summary>
        public bool SendData(MessageEventArgs value)
        {
            try
            {
                if (SendComponent)
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    networkStr.Flush();
                    bf.Serialize(networkStr, value);
                    networkStr.Flush();
                }
                else
                {
                    StreamWriter strW = new StreamWriter(networkStr);
                    int devicememno = 1;
                    string moredata = "";
                    // When Args is null, or Work matches no case below, the count stays 1 and no
                    // extra fields are added.
                    if (value.Args != null)
                    {

                        switch (value.Work)
                        {
                            case enMessageWork.ClientCheckClientAlive:
                            case enMessageWork.ClientCheckServerAlive:
                                devicememno = 1;
                                moredata = "";
                                break;
                            case enMessageWork.SendClientDeviceEvent:
                            case enMessageWork.SendServerDeviceEvent:
                                // For example, device "A7" with event Connected gives
                                // "1MID;3;SendServerDeviceEvent,A7,Connected".
                                devicememno = 3;
                                CallerIDMessagePackage temp = value.Args as CallerIDMessagePackage;
                                moredata = "," + temp.Device + "," + temp.Event.ToString();
                                break;
                            case enMessageWork.SendClientLineEvent:
                                // The count is 8 for every line event, although the fields that
                                // follow differ. CallRecived adds line, city code, phone and date;
                                // PhoneHookOn ends at the line; any other event ends with a
                                // trailing comma.
                                devicememno = 8;
                                CallerIDMessagePackage temp1 = value.Args as CallerIDMessagePackage;
                                if (temp1.Event == enLineEvent.CallRecived)
                                    moredata = "," + temp1.Device + "," + temp1.Event.ToString() + "," + temp1.Line.ToStringMinimal() + "," + temp1.Line.TelCityCode + "," + temp1.Line.TelPhone + "," + temp1.Line.TelDate;
                                else if (temp1.Event == enLineEvent.PhoneHookOn)
                                    moredata = "," + temp1.Device + "," + temp1.Event.ToString() + "," + temp1.Line.ToStringMinimal();
                                else
                                    moredata = "," + temp1.Device + "," + temp1.Event.ToString() + "," + temp1.Line.ToStringMinimal() + ",";
                                break;
                        }
                    }
                    strW.Flush();
                    strW.WriteLine("1MID;" + devicememno + ";" + value.Work.ToString() + moredata);
                    strW.Flush();
                }
                return true;
            }
            catch
            {
                // Any exception, in either format, is reported only as false.
                return false;
            }
        }

        /// <summary>
        /// Loops forever on the receive thread. A message read successfully resets the failure
        /// counter; each failure sleeps 100 ms. Tracing cont: failures 1 to 20 raise it to 20, and
        /// the 21st consecutive failure returns. The thread therefore ends after about 2 seconds of
        /// back-to-back errors.
        /// </summary>
        private void Receive()
        {
            int cont = 0;
            StreamReader strR = null;
            while (true)
            {
                try
                {
                    MessageEventArgs value;
                    if (SendComponent)
                    {
                        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        bf.Binder = new MessageBinder();
                        value = (MessageEventArgs)bf.Deserialize(networkStr);
                    }
                    else
                    {
                    // A single reader is reused because StreamReader buffers ahead. A new reader
                    // for each line would lose bytes already buffered for the lines that follow.
                    if (strR == null)
                        strR = new StreamReader(networkStr);
                        value = new MessageEventArgs(strR.ReadLine());
                    }
                    // Handlers run synchronously on this thread, so a slow handler delays the next
                    // read.
                    if (OnResive != null)
                        OnResive(this, value);

                    cont = 0;
                    if (receiveDone != null)
                        receiveDone.Set();
                }
                catch (Exception ex)
                {
                    if (cont == 20) return;//connection timedout!!
                    cont++;
                    Thread.Sleep(100);
                    Console.WriteLine(ex.ToString());
                }

            }
        }

        /// <summary>
        /// After the socket closes, reads in Receive fail, and the loop ends through its retry
        /// limit.
        /// </summary>
        internal void Close()
        {
            m_socket.Disconnect(false);
            m_socket.Close();
        }

        /// <summary> Lets the binary formatter make only the types a MessageEventArgs of the peer holds </summary>
        class MessageBinder : System.Runtime.Serialization.SerializationBinder
        {
            static readonly Type[] MessageTypes = { typeof(MessageEventArgs), typeof(enMessageWork), typeof(CallerIDMessagePackage), typeof(enLineEvent),
                typeof(ClsPhoneLine), typeof(enLineState), typeof(enSaveState), typeof(System.Collections.Generic.List<object>) };

            /// <summary>
            /// Accepts a type only when both its full name and its assembly's simple name match an
            /// entry in MessageTypes. Anything else throws SerializationException, which Receive
            /// counts as a failed read.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Type type in MessageTypes)
                    if (type.FullName == typeName && type.Assembly.GetName().Name == new System.Reflection.AssemblyName(assemblyName).Name)
                        return type;
                throw new System.Runtime.Serialization.SerializationException(typeName + " is not in a message");
            }
        }
    }
}
