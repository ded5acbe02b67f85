/*
 * Bridges one IPC client to a device engine loaded through DeviceEngineLoader, working in two
 * phases. Construction sends an ArgumentsRequest. The handshake handler waits for
 * ArgumentsResponse, stores its arguments as UniqueDeviceParameters and switches to the dispatch
 * handler; if any arguments came, it calls the engine's Connect with this item. After that, each
 * client message names a device method, which WriteMessageToDevice invokes by reflection, and the
 * result goes back as a Response carrying the request's ID. Device events and exceptions are
 * pushed to the client, and every outgoing message is also raised through OnMessage.
 */
using System;
using System.Collections.Generic;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Feature.Exceptions;
using Calbevan.Loger;
using Calbevan.Tray.Defines;
using Calbevan.Tray.Enums;

namespace Calbevan.Feature.Router.FeatureSide
{
    public class RequestHandlerItem : DeviceBaseInfo
    {
        public event EventHandler<EventArgs> OnDisconnected;
        public event EventHandler<EventArgIPCMessage> OnMessage;
        private readonly String section = "RequestHandlerItem";

        /// <summary>
        /// Holds the concrete pipe item from the constructor's cast. It is null when the passed
        /// object is another IIPCPipeLineItem implementation, and sending checks for that.
        /// </summary>
        private IPCPipeLineItem ClientSocket;

        public RequestHandlerItem( ref Communication.IPC.IIPCPipeLineItem ClientSocket )
        {
            this.ClientSocket = ClientSocket as Communication.IPC.IPCPipeLineItem;
            if ( ClientSocket != null )
            {
                // Starts in handshake mode, with only the argument-gathering handler attached
                // until an ArgumentsResponse arrives.
                this.ClientSocket.OnMessageResive += new EventHandler<EventArgIPCMessage>( GetArgument_ClientSocket_OnMessageResive );
                this.ClientSocket.OnDisconnected += new EventHandler<EventArgs>( ClientSocket_OnDisconnected );
            }

            // The thread is a background thread, so it does not keep the process alive. The 100 ms
            // wait lets the constructor return, and callers subscribe to OnMessage, before the
            // ArgumentsRequest goes out.
            new System.Threading.Thread( () =>
            {
                System.Threading.Thread.Sleep( 100 );
                this.SendArgumentsRequest();
            } )

            { IsBackground = true }.Start();
        }

        /// <summary>
        /// Re-raises the socket's disconnection with this item as sender, so listeners can tell
        /// which client left.
        /// </summary>
        private void ClientSocket_OnDisconnected( object sender, EventArgs e )
        {
            if ( OnDisconnected != null )
                OnDisconnected( this, new EventArgs() );
        }

        /// <summary>
        /// Handshake handler that ignores every message except ArgumentsResponse; any parse or cast
        /// failure is only logged.
        /// </summary>
        private void GetArgument_ClientSocket_OnMessageResive( object sender, EventArgIPCMessage e )
        {
            try
            {
                IPCMessage<MessageParameterItem<MessageArgumentSelect>> Message
                    = new IPCMessage<MessageParameterItem<MessageArgumentSelect>>( (Dictionary<string, object>)e.Message );

                if ( Message.Message == EnIPCMessageClientAndTray.ArgumentsResponse.ToString() )
                {
                    // The list constructor copies the arguments, so the stored parameters do not
                    // share storage with the message.
                    this.UniqueDeviceParameters = new List<object>( Message.Argument.Item.Arguments );

                    if ( this.ClientSocket != null )
                    {
                        // Delegate removal matches by target and method, so this new delegate
                        // detaches the existing one. Later messages then reach
                        // ClientSocket_OnMessageResive for device dispatch.
                        this.ClientSocket.OnMessageResive -= new EventHandler<EventArgIPCMessage>( GetArgument_ClientSocket_OnMessageResive );
                        this.ClientSocket.OnMessageResive += new EventHandler<EventArgIPCMessage>( ClientSocket_OnMessageResive );
                    }

                    // With no arguments, the handler is still switched, but the device engine is
                    // never told to connect.
                    if ( this.UniqueDeviceParameters.Count > 0 )
                    {
                        this.SendConnectToDeviceEngine();
                    }
                }
            }
            catch ( Exception ex )
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Invokes the loaded device type's Connect method by reflection, passing this item.
        /// Failures are both logged and sent to the client as an ExceptionResponse.
        /// </summary>
        private void SendConnectToDeviceEngine()
        {
            try
            {
                DeviceEngineLoader.Instance.DeviceType.GetMethod( "Connect" ).Invoke( DeviceEngineLoader.Instance.DeviceInstance,
                    new object[ ] { this } );
            }
            catch ( Exception ex )
            {
                Log.Instance.WriteNew(ex);
                // Reflection wraps exceptions thrown inside Connect in a
                // TargetInvocationException, whose text includes the inner exception.
                this.SendErrorToClient( ex );
            }
        }

        private void SendArgumentsRequest()
        {
            // Sent with ID 0 and no argument; the client's reply is handled by the handshake
            // handler.
            this.WriteMessageToClient( new IPCMessage<object>( EnIPCMessageClientAndTray.ArgumentsRequest.ToString(), 0, null ) );
        }

        /// <summary>
        /// Writes to the pipe when one exists, then echoes the same message to OnMessage listeners
        /// even when there is no pipe. A throw from either step is logged and swallowed, and a
        /// failed write skips the echo.
        /// </summary>
        public void WriteMessageToClient( IPCMessage<object> iPCMessage )
        {
            try
            {
                if ( ClientSocket != null )
                {
                    ClientSocket.WriteMessage( iPCMessage );
                }

                if ( OnMessage != null )
                    OnMessage( this, new EventArgIPCMessage() { Message = iPCMessage } );
            }
            catch ( Exception ex )
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Forwards a device event to this client as an Event message with ID 0, only when IsMine
        /// accepts it. Errors go to the client but not to the log.
        /// </summary>
        public void RequestHandlerItem_OnEvent( object Sender, EventArgsOnEvent e )
        {
            try
            {
                if ( this.IsMine( e ) )
                {
                    this.WriteMessageToClient( new IPCMessage<object>( EnIPCMessageClientAndTray.Event.ToString(), 0, e.Argument ) );
                }
            }
            catch ( Exception ex )
            {
                this.SendErrorToClient( ex );
            }
        }

        /// <summary>
        /// Normal mode: runs the requested device method, then answers with a "Response" carrying
        /// the request's ID, so the client can match reply to request.
        /// </summary>
        private void ClientSocket_OnMessageResive( object sender, EventArgIPCMessage e )
        {
            try
            {
                object Result = this.WriteMessageToDevice( e.Message );
                IPCMessage<Dictionary<String, Object>> Request = new IPCMessage<Dictionary<string, object>>( (Dictionary<string, object>)e.Message );

                MessageParameterItem<MessageArgumentParameter<object>> Response = new MessageParameterItem<MessageArgumentParameter<object>>()
                {
                    Item = new MessageArgumentParameter<object>()
                };

                // Both branches send the same reply. Enumerable results, strings included, go
                // through the IEnumerable cast. A null result, from a control message or a failed
                // call, is still sent as a Response with a null Parameter, after any
                // ExceptionResponse.
                if ( Result != null && typeof( System.Collections.IEnumerable ).IsAssignableFrom( Result.GetType() ) )
                {
                    Response.Item.Parameter = (System.Collections.IEnumerable)Result;
                    var res = new IPCMessage<object>( "Response", Request.ID, Response );
                    this.WriteMessageToClient( res );
                }
                else
                {
                    Response.Item.Parameter = Result;
                    var res = new IPCMessage<object>( "Response", Request.ID, Response );
                    this.WriteMessageToClient( res );
                }
            }
            catch ( Exception ex )
            {
                Log.Instance.WriteNew(ex);
                this.SendErrorToClient( ex );
            }
        }

        /// <summary>
        /// Accepts a message already typed as IPCMessage&lt;object&gt; or a raw dictionary. The
        /// dynamic conversion throws at run time on a type mismatch, and the catch then rebuilds
        /// the message from the dictionary.
        /// </summary>
        public object WriteMessageToDevice( dynamic messageIn )
        {
            IPCMessage<object> message = null;
            try
            {
                 message= messageIn;
            }
            catch 
            {
                if (messageIn is Dictionary<string,object>)
                {
                    message  = new IPCMessage<object>( (Dictionary<string,object>)messageIn);
                }
                else
                {
                    message= messageIn;
                }
                
            }
         

            // An ArgumentsResponse is also handled as a handshake here, and the method returns
            // null without touching the device.
            if ( !IsControlMessage( message ) )
            {
                try
                {
                    // The message text is the device method name; an unknown name throws and is
                    // reported to the client.
                    var method = DeviceEngineLoader.Instance.DeviceType.GetMethod( message.Message );
                    if ( method == null )
                    {
                        throw new ExceptionFeatureMethodDidntExist( message.Message );
                    }

                    // This item is always the first argument. When the method takes more, only the
                    // second is filled, created through Activator from message.Argument for that
                    // parameter's type.
                    var parameters = new List<object>() { this };
                    var methodParameters = method.GetParameters();
                    if ( methodParameters.Length > 1 )
                    {
                        var methodParameterTypes = methodParameters[ 1 ].ParameterType;
                        var param = Activator.CreateInstance( methodParameterTypes, message.Argument );
                        parameters.Add( param );
                    }
                    // Methods whose names IFeatureScaleDevice also declares are bracketed by
                    // OnMethodBegin and OnMethodEnd on the device, each given this item.
                    if ( typeof( IFeatureScaleDevice ).GetMethod( message.Message ) != null )
                    {
                        DeviceEngineLoader.Instance.DeviceType.GetMethod( "OnMethodBegin" ).Invoke( DeviceEngineLoader.Instance.DeviceInstance, new object[ ] { this } );
                    }
                    var res = method.Invoke( DeviceEngineLoader.Instance.DeviceInstance, parameters.ToArray() );
                    if ( typeof( IFeatureScaleDevice ).GetMethod( message.Message ) != null )
                    {
                        DeviceEngineLoader.Instance.DeviceType.GetMethod( "OnMethodEnd" ).Invoke( DeviceEngineLoader.Instance.DeviceInstance, new object[ ] { this } );
                    }
                    return res;
                }
                catch ( Exception ex )
                {
                    Log.Instance.WriteNew(ex);
                    this.SendErrorToClient( ex );
                }
            }
            return null;
        }

        /// <summary>
        /// Sends the exception's full text, named "Exception", as an ExceptionResponse with ID 0,
        /// so it is not tied to the request that failed. Its own failures are only logged.
        /// </summary>
        private void SendErrorToClient( Exception response )
        {
            try
            {
                MessageParameterItem<MessageArgumentEventItem<String>> Response = new MessageParameterItem<MessageArgumentEventItem<string>>()
                {
                    Item = new MessageArgumentEventItem<string>() { Item
                    = response.ToString(), Name
                    = "Exception" }
                };



                this.WriteMessageToClient( new IPCMessage<object>( EnIPCMessageClientAndTray.ExceptionResponse.ToString(), 0, Response ) );
            }
            catch ( Exception ex )
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Returns true only for ArgumentsResponse, after storing the arguments and connecting as
        /// the handshake handler does. The message is first converted directly, or otherwise
        /// rebuilt from its Argument dictionary.
        /// </summary>
        private bool IsControlMessage( dynamic eMessage )
        {
            if ( eMessage.Message == EnIPCMessageClientAndTray.ArgumentsResponse.ToString() )
            {
                Log.Instance.WriteNew( LogMesssageType.Debug, "IsControlMessage", eMessage );
                MessageParameterItem<MessageArgumentSelect> message = null;
                try
                {
                    message = eMessage;
                }
                catch
                {
                    message= new MessageParameterItem<MessageArgumentSelect>( (Dictionary<string, object>)eMessage.Argument);
                }
                

                this.UniqueDeviceParameters = new List<object>( message.Item.Arguments );
                if ( this.UniqueDeviceParameters.Count > 0 )
                {
                    this.SendConnectToDeviceEngine();
                }
                return true;
            }
            return false;
        }
    }
}
