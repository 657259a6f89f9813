/*
 * Runs a small TCP link on one background thread, either as a server that accepts any number of
 * clients or as a client with one connection. The worker polls its streams once a second. It turns
 * incoming UTF-16 text into one nachricht_erhalten event per newline-terminated line. While
 * Binärmodus is positive, it collects that many raw bytes into binärpaket and raises
 * binärpaket_erhalten. Sending writes to each non-null stream from the caller's thread, using a
 * snapshot of the list taken under its lock. All events are raised on the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.IO;

namespace RTRSP2.NETZWERK
{
    public class Netzwerk
    {
        /// <summary>
        /// One worker is tracked per instance; another start_* call replaces the reference.
        /// </summary>
        ThreadStart threadstart;
        Thread thread;

        /// <summary>
        /// Connected streams in connection order, shared between the worker and callers and guarded
        /// by lock (ns). Deactivated entries become null instead of being removed, so each client
        /// keeps its index.
        /// </summary>
        List<NetworkStream> ns = new List<NetworkStream>();

        int port = 11001;
        string host = "";

        /// <summary>
        /// Checked once per loop pass, so after beende_thread the worker may run up to one more
        /// second before it stops and releases its sockets.
        /// </summary>
        bool beenden;
        public int Port
        {
            get { return port; }
            set { port = value; }
        }
        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        /// <summary>
        /// Bytes still expected as binary payload. The caller sets it before those bytes arrive,
        /// and receive counts it down to 0.
        /// </summary>
        long binärmodus = 0;
        MemoryStream binärpaket = new MemoryStream();
        /// <summary>
        /// Text received without a closing newline, kept until a later read completes the line.
        /// </summary>
        string noch_nicht_fertiger_text = "";

        public Netzwerk()
        {

        }
        public Netzwerk(string host, int port)
        {
            Host = host;
            Port = port;
        }

        ~Netzwerk()
        {
 
        }

        public void start_server()
        {
            // workthread erstellen
            threadstart = new ThreadStart(server);
            thread = new Thread(threadstart);
            thread.Start();
        }
        /// <summary>
        /// Thread des Servers
        /// </summary>
        private void server()
        {
            ist_server = true;
            TcpListener server;
            // With no host, the listener binds to every local address on the port.
            if (host != "")
            {
                server = new TcpListener(IPAddress.Parse(host), port);
            }
            else // hinsichtlich des Serverstatus keinen Verbindungspartner angeben
            {
                server = new TcpListener(port);
            }
            server.Start();

            // One 1000-byte buffer is reused for every stream, so a single read takes at most 1000
            // bytes.
            byte[] buffer = new byte[1000];

            while (!beenden)
            {
                // NetworkStreams abfragen nach Nachrichten
                foreach (NetworkStream stream in hole_streams())
                {
                    if (stream != null && stream.DataAvailable)
                    {
                        try
                        {
                            receive(stream, buffer);
                        }
                        catch (IOException)
                        {
                            // der Client hat die Verbindung abgebrochen; der Server bedient die anderen weiter
                        }
                    }
                }

                // Auf neuen Client überprüfen
                if (server.Pending())
                {
                    // Pending is checked first so AcceptTcpClient returns at once instead of
                    // blocking the polling loop.
                    TcpClient client = server.AcceptTcpClient();
                    lock (ns)
                        ns.Add(client.GetStream());

                    // The verbunden event receives the client's remote endpoint as text.
                    ist_verbunden = true;
                    Verbunden_Args e = new Verbunden_Args(client.Client.RemoteEndPoint.ToString());
                    EventHandler<Verbunden_Args> handler = verbunden;
                    if (handler != null)
                    {
                        handler(this, e);
                    }
                }

                // ein wenig warten
                Thread.Sleep(1000);
            }
            // Port und Verbindungen freigeben
            server.Stop();
            foreach (NetworkStream stream in hole_streams())
            {
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Eine Kopie der Streams, damit andere Threads beitreten und deaktivieren können, während sie durchlaufen wird
        /// </summary>
        private NetworkStream[] hole_streams()
        {
            lock (ns)
                return ns.ToArray();
        }

        public long Binärmodus
        {
            get { return binärmodus; }
            set { binärmodus = value; }
        }

        /// <summary>
        /// Walks the bytes of one read, switching between binary and text as binärmodus says, until
        /// bufferposition passes anzahl. Setting bufferposition to buffer.Length is how a branch
        /// ends the walk.
        /// </summary>
        private void receive(NetworkStream n, byte[] buffer)
        {
            int bufferposition = 0;
            // Gib den bisherigen Buffer-Inhalt frei
            Array.Clear(buffer, 0, buffer.Length);

            // Lies Datenstrom in den Puffer ein und sende ein Ereignis, falls etwas Sinnvolles vorhanden ist
            int anzahl = n.Read(buffer, 0, buffer.Length);
            // Bytes als Unicode-Text (UTF-16) auswerten
            while (bufferposition < anzahl)
            {
                if (binärmodus > 0)
                {
                    // Example: with binärmodus 1500, a full read of 1000 bytes stores all 1000 and
                    // leaves 500. If the next read brings 800, the first 500 finish the packet and
                    // the event fires, and the other 300 are read as text.
                    if (binärmodus + bufferposition > anzahl)
                    {
                        binärmodus -= (anzahl - bufferposition);
                        binärpaket.Write(buffer, bufferposition, anzahl - bufferposition);
                        bufferposition = buffer.Length;
                    }
                    else
                    {
                        binärpaket.Write(buffer, bufferposition, (int)binärmodus);
                        bufferposition += (int)binärmodus;
                        binärmodus = 0;
                        binärereignis();
                    }
                }
                else if (binärmodus <= 0)
                {
                    // Decodes up to the end of the buffer; bytes past anzahl are zero because of
                    // the Array.Clear, and the \0 cut removes them.
                    string nachricht = Encoding.Unicode.GetString(buffer,
                        bufferposition, buffer.Length - bufferposition);
                    // String abschneiden bei (unsichtbarem) \0
                    if (nachricht.IndexOf('\0') != -1)
                    {
                        nachricht = nachricht.Substring(0, nachricht.IndexOf('\0'));
                    }

                    // Prüfen ob String evtl. doch zweiter Teil einer unvollständigen Nachricht ist
                    // tritt aber nur auf wenn die Nachricht nicht mehr im selben Datenpacket reinpasst
                    // eher theoretisch
                    if (nachricht.IndexOf('\n') != -1)
                    {
                        // Example: the line ab followed by a newline is 6 bytes, so bufferposition
                        // advances by 6 to the start of the next line.
                        nachricht = nachricht.Substring(0, nachricht.IndexOf('\n'));
                        // Versetze den Index des aktuellen Strings um Länge + 1 (für \n), bei Unicode
                        // zwei Bytes pro Zeichen
                        bufferposition += (nachricht.Length + 1) * 2;
                        // A line started in an earlier read is joined here with its end.
                        if (noch_nicht_fertiger_text != "")
                        {
                            nachricht = noch_nicht_fertiger_text + nachricht;
                            noch_nicht_fertiger_text = "";
                        }
                        // Empty lines raise no event.
                        if (nachricht != "")
                        {
                            Nachricht_erhalten_Args e = new Nachricht_erhalten_Args(nachricht);
                            EventHandler<Nachricht_erhalten_Args> handler = nachricht_erhalten;
                            if (handler != null)
                            {
                                handler(this, e);
                            }
                        }
                    }
                    else
                    {
                        // With no newline in the rest of the read, the text is kept to wait for
                        // more.
                        noch_nicht_fertiger_text += nachricht;
                        bufferposition = buffer.Length; // Setze Index ans Ende der Nachricht damit Schleife verlassen wird
                    }
                }
            }
        }

        /// <summary>
        /// der Client-Thread
        /// </summary>
        private void client()
        {
            // Connects once to host and port. Any failure, including one while polling, is passed
            // to Exception_aufgetreten, and the connection is closed.
            TcpClient client = null;
            try
            {
                ist_server = false;
                client = new TcpClient(host, port);
                lock (ns)
                    ns.Add(client.GetStream());

                // für den Status
                ist_verbunden = true;
                Verbunden_Args e = new Verbunden_Args(client.Client.RemoteEndPoint.ToString());
                EventHandler<Verbunden_Args> handler = verbunden;
                if (handler != null)
                {
                    handler(this, e);
                }

                byte[] buffer = new byte[1000];
                while (!beenden)
                {
                    // In client mode the single connection sits at index 0.
                    if (ns[0].DataAvailable)
                    {
                        receive(ns[0], buffer);
                    }
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                sende_exception(ex);
            }
            finally
            {
                if (client != null)
                    client.Close();
            }
        }
        /// <summary>
        /// binärpaket is emptied right after the handlers return, so a handler must read the stream
        /// during the call.
        /// </summary>
        private void binärereignis()
        {
            Binärpaket_erhalten_Args e = new Binärpaket_erhalten_Args(binärpaket);
            EventHandler<Binärpaket_erhalten_Args> handler = binärpaket_erhalten;
            if (handler != null)
            {
                handler(this, e);
            }
            binärpaket.SetLength(0);
        }
        /// <summary>
        /// Each line ends with a newline in UTF-16, which is what receive splits on. A stream that
        /// fails to write is skipped so the others still get the message.
        /// </summary>
        public void sende_nachricht(string nachricht)
        {
            Console.WriteLine("Sende Nachricht: " + DateTime.Now.ToString() + " " + nachricht);
            nachricht += '\n';
            byte[] buffer = Encoding.Unicode.GetBytes(nachricht);
            foreach (NetworkStream n in hole_streams())
            {
                try
                {
                    if ((n != null) && (n.CanWrite))
                    {
                        n.Write(buffer, 0, buffer.Length);
                        n.Flush();
                    }
                }
                catch
                {

                }
            }
        }

        public void start_client()
        {
            // workthread erstellen
            threadstart = new ThreadStart(client);
            thread = new Thread(threadstart);
            thread.Start();
        }

        public class Nachricht_erhalten_Args : EventArgs
        {
            string nachricht;
            public Nachricht_erhalten_Args(string nachricht)
            {
                Nachricht = nachricht;
            }
            public string Nachricht
            {
                get { return nachricht; }
                set { nachricht = value; }
            }
        }
        public event EventHandler<Nachricht_erhalten_Args> nachricht_erhalten;
        public class Verbunden_Args : EventArgs
        {
            string client;
            public Verbunden_Args(string client)
            {
                this.Client = client;
            }
            public string Client
            {
                get { return client; }
                set { client = value; }
            }
        }
        public event EventHandler<Verbunden_Args> verbunden;

        /// <summary>
        /// Sends raw bytes with no framing. The receiving side must have Binärmodus set to their
        /// length, or they are decoded as text.
        /// </summary>
        public void sende_bytes(byte[] bytes)
        {
            foreach (NetworkStream n in hole_streams())
            {
                if (n == null)
                    continue;
                // wie in sende_nachricht: ein Spieler, der gegangen ist, hält die anderen nicht auf
                try
                {
                    n.Write(bytes, 0, bytes.Length);
                    n.Flush();
                }
                catch
                {

                }
            }
        }
        public class Binärpaket_erhalten_Args : EventArgs
        {
            MemoryStream binärdaten;

            public Binärpaket_erhalten_Args(MemoryStream binärdaten)
            {
                Binärdaten = binärdaten;
            }
            public Binärpaket_erhalten_Args()
            { }
            public MemoryStream Binärdaten
            {
                get { return binärdaten; }
                set { binärdaten = value; }
            }
        }
        public event EventHandler<Binärpaket_erhalten_Args> binärpaket_erhalten;

        /// <summary>
        /// Only sets the stop flag and drops the thread reference, so Ist_gestartet turns false at
        /// once while the worker ends on its own later.
        /// </summary>
        public void beende_thread()
        {
            if (thread != null)
            {
                beenden = true;
                thread = null;
            }
        }

        public bool Ist_verbunden
        {
            get { return ist_verbunden; }
            // Assignments are ignored; only the worker sets ist_verbunden, and nothing here clears
            // it.
            set { }
        }

        public bool Ist_gestartet
        {
            get { return thread != null; }
            set { }
        }

        /// <summary>
        /// nr is the index in connection order. The stream is not closed here; it is only left out
        /// of later reads and sends.
        /// </summary>
        public void deaktiviere_client_nr(int nr)
        {
            lock (ns)
                ns[nr] = null;
        }

        public bool Ist_server
        {
            get { return ist_server; }
            set { ist_server = value; }
        }

        public class Exception_Args : EventArgs
        {
            private Exception exception;

            public Exception_Args(Exception e)
            {
                Exception = e;
            }

            public Exception Exception
            {
                get { return exception; }
                set { exception = value; }
            }
        }

        /// <summary>
        /// Raised only from the client thread; on the server, an error on a stream is swallowed.
        /// </summary>
        public event EventHandler<Exception_Args> Exception_aufgetreten;

        private bool ist_verbunden = false;
        private bool ist_server = false;

        private void sende_exception(Exception e)
        {
            Exception_Args args = new Exception_Args(e);
            EventHandler<Exception_Args> handler = Exception_aufgetreten;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
