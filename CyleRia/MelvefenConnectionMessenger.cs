/*
 * Sends and receives baggable messages framed as HTTP POST requests over a Connection2. The body
 * is either a single shorthand byte or a full BaggableSerializer payload, and a ContentLength of 1
 * tells the reader it is shorthand. Each messenger keeps its own type and handler registrations
 * and dispatches every message it reads to the handlers whose type matches. The byte-to-type
 * shorthand table is static and shared by all messengers, and it is filled only by
 * RegisterForMessages, so a shorthand byte can be decoded only after some messenger registered its
 * type.
 */
using System;
using System.Net.Sockets;
using System.Reflection;
using Melvefen.Serialization;
using Melvefen.Logging;
using System.Collections.Generic;

namespace CyleRia
{
    public delegate void ConnectionMessageEventHandler(Object sender, ConnectionMessageEventArgs args);

    public delegate void MelvefenConnectionMessageEventHandler(Object sender, MelvefenConnectionMessageEventArgs args);

    public delegate void MessageEventHandler(Object sender, ProcessableBaggableEventArgs args);

    public class MelvefenConnectionMessenger : IDisposable
    {
        private bool isDisposed = false;

        private List<KeyValuePair<Type, ProcessableBaggableEventHandler>> messageEventHandlers
            = new List<KeyValuePair<Type, ProcessableBaggableEventHandler>>();

        /// <summary>
        /// Filled by RegisterForMessages and read by ConvertShorthandToMessage, always under a lock
        /// on the dictionary itself.
        /// </summary>
        private static Dictionary<byte, TypeInstancePair> shorthandMessages
            = new Dictionary<byte, TypeInstancePair>();

        /// <summary>
        /// Holds a registered shorthand type and the single instance created for it on first use.
        /// </summary>
        private class TypeInstancePair
        {
            private Type type;
            private IBaggable instance;

            public TypeInstancePair(Type type)
            {
                this.type = type;
            }

            public Type Type
            {
                get { return type; }
            }

            public IBaggable Instance
            {
                get { return instance; }
                set { instance = value; }
            }
        }

        public static IBaggable ReadObject(Connection2 connection, HttpHeader header)
        {
            // A header with no body yields null, and no handler is called.
            if (header.ContentLength == 0)
            {
                Log.Debug("HTTP Message arrived with no Baggable Object attached");
                return null;
            }
            byte[] data = HttpMessageReader.ReadContent(connection, header);
            if (data == null)
            {
                Log.Debug("HTTP Message arrived with a specified content length, but no Baggable Object could be read.");
                return null;
            }

            IBaggable baggableObject;            
            // Any one-byte body is decoded as shorthand; a byte with no registered type yields
            // null.
            if (header.ContentLength == 1)//it will be sending shorthand
            {
                baggableObject = ConvertShorthandToMessage(data);
            }
            else
                baggableObject = BaggableSerializer.Deserialize(data);
            
            
            if (baggableObject == null)
            {
                Log.Debug("HTTP Message arrived with a byte[] attached, but deserializing it returned null");
                return null;
            }

            return baggableObject;
        }

        public static void WriteObject(Connection2 connection, IBaggable baggableObject)
        {
            // Shorthand types go out as one byte, and everything else falls back to full
            // serialization.
            byte[] data = GetShorthand(baggableObject);            
            if (data == null)
                data = BaggableSerializer.Serialize(baggableObject);
            
            WriteObjectData(connection, data);
        }

        /// <summary>
        /// Returns the serialzed message as a 1 byte - OR null, if it's NOT a shorthand message.
        /// </summary>
        private static byte[] GetShorthand(IBaggable baggableObject)
        {
            byte[] data = null;
            // The interface is found by name, and the method is then called through reflection.
            if (baggableObject.GetType().GetInterface("IShorthandMessage") != null)
            {
                try
                {
                    Type type = baggableObject.GetType();
                    MethodInfo methodInfo = type.GetMethod("GetShorthand");
                    // Invoking with the object as target also works for a static method, because
                    // the target is ignored there.
                    object retval = methodInfo.Invoke(baggableObject, null);

                    // Unboxing throws unless the method returns a byte; that failure is logged and
                    // the message is then fully serialized.
                    byte shorthandByte = (byte)retval;
                    data = new byte[1] { shorthandByte };

                }
                catch (Exception)
                {
                    Log.Warning("Type " + baggableObject.GetType().Name +
                        " implements IShorthand, but does not implement \"static byte GetShorthand()\"");
                }
            }
            return data;
        }

        private static IBaggable ConvertShorthandToMessage(byte[] data)
        {
            IBaggable baggableObject = null;
            // The caller guarantees one byte, since this runs only when ContentLength is 1.
            byte shorthandByte = data[0];
            // Locked because messengers on other threads register types in the shared table.
            lock (shorthandMessages)
            {
                if (shorthandMessages.ContainsKey(shorthandByte))
                {
                    TypeInstancePair typeInstancePair = shorthandMessages[shorthandByte];
                    baggableObject = typeInstancePair.Instance;
                    if (baggableObject == null)
                    {
                        // The first message with a given byte creates the instance, which needs a
                        // parameterless constructor. Every later message with that byte returns
                        // the same cached object.
                        baggableObject = Activator.CreateInstance(typeInstancePair.Type) as IBaggable;
                        typeInstancePair.Instance = baggableObject;
                    }
                }
            }

            return baggableObject;
        }

        public static void WriteObjectData(Connection2 connection, byte[] data)
        {
            HttpHeader header = new HttpHeader(HttpHeader.HTTPMessageType.Request);
            header.ContentLength = data.Length;
            header.Method = "POST";
            header.URL = "/";
            header.Protocol = "HTTP/1.1";
            header.SetHeader("User-Agent", "Melvefen");

            // The connection is taken before anything is written and released in the finally
            // block, even when a write throws.
            connection.UseConnection();

            try
            {
                // Header first, then the body of ContentLength bytes, then a flush; the reader
                // relies on the header's length to find the body.
                header.StreamToConnection(connection);
                connection.Write(data, 0, data.Length);
                connection.Flush();
            }
            catch (Exception exc)
            {
                Log.Exception("MelvefenConnectionMessenger: WriteObjectData() error on " + connection.ToString(), exc);
                // Failures are logged and rethrown, so callers such as the heartbeat can close the
                // link.
                throw;
            }
            finally
            {
                connection.ReleaseConnection();
            }
        }

        public static void WriteResponseOK(Connection2 connection)
        {
            // A 200 OK header with no body, written under the same use and release bracket.
            HttpHeader header = new HttpHeader(HttpHeader.HTTPMessageType.Response);
            header.ResponseCode = "200";
            header.ResponseMessage = "OK";
            header.SetHeader("User-Agent", "Melvefen");

            connection.UseConnection();

            try
            {
                header.StreamToConnection(connection);
                connection.Flush();
            }
            catch (Exception exc)
            {
                Log.Exception("MelvefenConnectionMessenger: WriteResponseOK() error on " + connection.ToString(), exc);
                throw;
            }
            finally
            {
                connection.ReleaseConnection();
            }
        }

        public void RegisterForMessages(Type type, ProcessableBaggableEventHandler handler)
        {
            // The handler is stored even when the type is not a shorthand type or its shorthand
            // lookup fails.
            lock (messageEventHandlers)
                messageEventHandlers.Add(
                    new KeyValuePair<Type, ProcessableBaggableEventHandler>(type, handler));

            if (type.GetInterface("IShorthandMessage") == null)
                return;

            MethodInfo methodInfo = type.GetMethod("GetShorthand");
            try
            {
                // Invoked with the Type object as target, which is ignored for a static method. An
                // instance method or a non-byte return throws into the catch below.
                byte shorthand = (byte)methodInfo.Invoke(type, null);
                lock (shorthandMessages)
                    if (!shorthandMessages.ContainsKey(shorthand))
                        shorthandMessages.Add(shorthand, new TypeInstancePair(type));

            }
            catch (Exception)
            {
                Log.Warning("Type " + type.Name + 
                    " implements IShorthand, but does not implement \"static byte GetShorthand()\"");
            }
        }

        public void DeregisterForMessages(Type type, ProcessableBaggableEventHandler handler)
        {
            // Nullable because KeyValuePair is a struct and so cannot be null to mean "not found".
            KeyValuePair<Type, ProcessableBaggableEventHandler>? kvp = null;

            lock (messageEventHandlers)
            {
                foreach (KeyValuePair<Type, ProcessableBaggableEventHandler> aKeyValuePair in messageEventHandlers)
                {
                    if (aKeyValuePair.Key == type && aKeyValuePair.Value == handler)
                    {
                        kvp = aKeyValuePair;
                        break;
                    }
                }

                // Only the first matching pair is removed, so a handler registered twice must be
                // deregistered twice.
                if (kvp != null)
                    messageEventHandlers.Remove(kvp.Value);
            }
        }

        public void ProcessConnection(Connection2 connection, HttpHeader header)
        {
            Log.Debug("Messages are passed to here to farm out.");
            // The caller has already read the header; this reads only the body.
            IBaggable baggableObject = ReadObject(connection, header);
            if (baggableObject == null)
                return;

            ConnectionMessageEventArgs args = new ConnectionMessageEventArgs(baggableObject, connection);

            OnMessage(args);
        }

        public void ProcessMelvefenConnection(MelvefenConnection melvefenConnection)
        {
            // The connection is held while the header and body are read and released before the
            // handlers run.
            melvefenConnection.Connection.UseConnection();
            bool read = false;
            IBaggable baggableObject = null;
            try
            {
                HttpHeader header = HttpMessageReader.ReadHeader(melvefenConnection.Connection);
                baggableObject = ReadObject(melvefenConnection.Connection, header);
                read = true;
            }
            catch (Exception exc)
            {
                Log.Exception("MelvefenConnectionMessenger: ProcessMelvefenConnection() error on " + melvefenConnection.ToString(), exc);
                throw;
            }
            finally
            {
                melvefenConnection.Connection.ReleaseConnection();
            }

            // Handlers run only after a complete read that produced an object.
            if (read && baggableObject != null)
            {
                MelvefenConnectionMessageEventArgs args
                    = new MelvefenConnectionMessageEventArgs(baggableObject, melvefenConnection);

                OnMessage(args);
            }
        }

        /// <summary>
        /// Every matching handler is called, in the order it was registered. The handlers are
        /// taken from a copy, so a handler may register or deregister one while it is called.
        /// </summary>
        protected void OnMessage(ProcessableBaggableEventArgs args)
        {
            // Matching uses the runtime type, so a handler registered for a base class or
            // interface also gets derived messages.
            Type type = args.BaggableObject.GetType();

            Log.Debug("OK, lets find a listener for this message: " + type.ToString());

            KeyValuePair<Type, ProcessableBaggableEventHandler>[] handlers;
            lock (messageEventHandlers)
                handlers = messageEventHandlers.ToArray();
            foreach (KeyValuePair<Type, ProcessableBaggableEventHandler> kvp in handlers)
            {
                if (IsSubtypeOf(type, kvp.Key))
                {
                    Log.Debug("And we have a listener registered for this message:");
                    kvp.Value(this, args);
                }
            }
        }

        private static bool IsSubtypeOf(Type type, Type knownType)
        {
            if (type == knownType)
                return true;

            // Interfaces are matched through GetInterface by the interface's simple name.
            if (knownType.IsInterface)
                return type.GetInterface(knownType.Name) != null;

            return type.IsSubclassOf(knownType);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(bool isDisposing)
        {
            if (!isDisposed)
            {
                if (isDisposing)
                {
                    // Clearing and nulling the list drops every handler on the first Dispose.
                    if (messageEventHandlers != null)
                    {
                        messageEventHandlers.Clear();
                        messageEventHandlers = null;
                    }
                }
                isDisposed = true;
            }
        }
    }
}
