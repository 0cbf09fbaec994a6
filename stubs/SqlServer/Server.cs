// Stand-in for SQL Server: listens on 127.0.0.1 and speaks enough of TDS for
// System.Data.SqlClient (Encrypt=false), running each statement unchanged on an in-memory SQLite
// database through Microsoft.Data.Sqlite, with the schema of src/schema.sql applied at start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    /// <summary>
    /// Answers PRELOGIN, LOGIN7, SQL batches and sp_executesql calls. Every column goes back as a
    /// nullable NVARCHAR holding the text of its value.
    /// </summary>
    public static class Server
    {
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static SqliteConnection Db;

        public static void Main(string[] args)
        {
            int port = Start(args.Length > 0 ? int.Parse(args[0]) : 1433);
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + port);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Opens a new empty database with the schema applied and listens on the port, or on a
        /// free one when the port is 0. Returns the port.
        /// </summary>
        public static int Start(int port)
        {
            // Each Start opens a new empty in-memory database that replaces the last, and its data
            // is gone when the process ends, unlike a SQL Server database.
            Db = new SqliteConnection("Data Source=:memory:");
            Db.Open();
            new SqliteCommand("ATTACH DATABASE ':memory:' AS dbo", Db).ExecuteNonQuery();
            new SqliteCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")), Db).ExecuteNonQuery();

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream s = client.GetStream();
                try
                {
                    // Only these four packet types get an answer. Any other, such as an attention,
                    // gets no reply, where SQL Server acknowledges an attention with a DONE.
                    while (true)
                    {
                        byte type;
                        byte[] m = Read(s, out type);
                        if (type == 0x12)
                        {
                            // VERSION and ENCRYPTION (0x02: not supported).
                            Send(s, new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2 });
                        }
                        else if (type == 0x10)
                        {
                            // Any LOGIN7 is acknowledged without reading its user, password or
                            // database, whereas SQL Server checks the login.
                            Send(s, Bytes(w =>
                            {
                                Token(w, 0xE3, Bytes(b => { b.Write((byte)7); b.Write((byte)5); b.Write(Collation); b.Write((byte)0); }));
                                Token(w, 0xAD, Bytes(b => { b.Write((byte)1); b.Write(new byte[] { 0x74, 0, 0, 4 }); BVarChar(b, "SqlServer"); b.Write(new byte[] { 16, 0, 0, 0 }); }));
                                Done(w, 0, 0);
                            }));
                        }
                        else if (type == 0x01)
                        {
                            int h = BitConverter.ToInt32(m, 0);
                            Send(s, Execute(Encoding.Unicode.GetString(m, h, m.Length - h), new List<SqliteParameter>()));
                        }
                        else if (type == 0x03)
                        {
                            Send(s, Rpc(m));
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// Reads one client message, joining its packets up to the one marked end of message.
        /// </summary>
        static byte[] Read(Stream s, out byte type)
        {
            MemoryStream m = new MemoryStream();
            byte[] h = new byte[8];
            do
            {
                s.ReadExactly(h);
                byte[] body = new byte[(h[2] << 8 | h[3]) - 8];
                s.ReadExactly(body);
                m.Write(body);
            } while ((h[1] & 1) == 0);
            type = h[0];
            return m.ToArray();
        }

        /// <summary>
        /// Sends a reply as tabular result packets of at most 4096 bytes.
        /// </summary>
        static void Send(Stream s, byte[] data)
        {
            byte id = 1;
            int at = 0;
            do
            {
                int n = Math.Min(4088, data.Length - at);
                byte status = (byte)(at + n == data.Length ? 1 : 0);
                s.Write(new byte[] { 4, status, (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 });
                s.Write(data, at, n);
                at += n;
            } while (at < data.Length);
        }

        /// <summary>
        /// Runs an sp_executesql call: the statement, its parameter declarations (not needed by
        /// SQLite), then the parameters, each NVARCHAR or INTN.
        /// </summary>
        static byte[] Rpc(byte[] m)
        {
            // Skips the headers, the procedure ID and the option flags.
            int p = BitConverter.ToInt32(m, 0) + 6;
            List<object> values = new List<object>();
            List<SqliteParameter> args = new List<SqliteParameter>();
            while (p < m.Length)
            {
                string name = Encoding.Unicode.GetString(m, p + 1, m[p] * 2);
                p += 1 + m[p] * 2 + 1;
                byte type = m[p++];
                object value;
                int n;
                if (type == 0x26)
                {
                    n = m[p + 1];
                    p += 2;
                    value = n == 0 ? DBNull.Value : n == 1 ? m[p] : n == 2 ? BitConverter.ToInt16(m, p) : n == 4 ? BitConverter.ToInt32(m, p) : BitConverter.ToInt64(m, p);
                }
                else if (type == 0xE7)
                {
                    n = BitConverter.ToUInt16(m, p + 7);
                    p += 9;
                    value = n == 0xFFFF ? DBNull.Value : Encoding.Unicode.GetString(m, p, n);
                    // A NULL, length 0xFFFF, has no bytes after its length.
                    n %= 0xFFFF;
                }
                else
                {
                    // The exception ends this connection, whereas SQL Server accepts parameters of
                    // all its types.
                    throw new IOException("Parameter type 0x" + type.ToString("X2") + " is not supported.");
                }
                p += n;
                values.Add(value);
                if (values.Count > 2)
                {
                    args.Add(new SqliteParameter(name, value));
                }
            }
            return Execute((string)values[0], args);
        }

        /// <summary>
        /// Runs the statements and writes each result set, then a DONE with the rows changed, or
        /// an ERROR with SQLite's message.
        /// </summary>
        static byte[] Execute(string sql, List<SqliteParameter> args)
        {
            return Bytes(w =>
            {
                try
                {
                    // One database serves all connections, each batch running under this lock with
                    // no isolation level or transaction handling of its own.
                    lock (Db)
                    {
                        SqliteCommand c = new SqliteCommand(sql, Db);
                        c.Parameters.AddRange(args);
                        using (SqliteDataReader r = c.ExecuteReader())
                        {
                            do
                            {
                                if (r.FieldCount == 0)
                                {
                                    continue;
                                }
                                w.Write((byte)0x81);
                                w.Write((ushort)r.FieldCount);
                                for (int i = 0; i < r.FieldCount; i++)
                                {
                                    w.Write(0);
                                    w.Write((ushort)1);
                                    w.Write((byte)0xE7);
                                    w.Write((ushort)8000);
                                    w.Write(Collation);
                                    BVarChar(w, r.GetName(i));
                                }
                                long rows = 0;
                                for (; r.Read(); rows++)
                                {
                                    w.Write((byte)0xD1);
                                    for (int i = 0; i < r.FieldCount; i++)
                                    {
                                        byte[] v = r.IsDBNull(i) ? null : Encoding.Unicode.GetBytes(Convert.ToString(r.GetValue(i), CultureInfo.InvariantCulture));
                                        w.Write((ushort)(v == null ? 0xFFFF : v.Length));
                                        w.Write(v ?? new byte[0]);
                                    }
                                }
                                Done(w, 0x11, rows);
                            } while (r.NextResult());
                            Done(w, r.RecordsAffected < 0 ? 0 : 0x10, r.RecordsAffected);
                        }
                    }
                }
                catch (SqliteException e)
                {
                    Token(w, 0xAA, Bytes(b =>
                    {
                        // Every error goes back as number 50000, state 1 and severity 16 with
                        // SQLite's message text, not with SQL Server's own error numbers.
                        b.Write(50000);
                        b.Write((byte)1);
                        b.Write((byte)16);
                        b.Write((ushort)e.Message.Length);
                        b.Write(Encoding.Unicode.GetBytes(e.Message));
                        BVarChar(b, "SqlServer");
                        BVarChar(b, "");
                        b.Write(1);
                    }));
                    Done(w, 2, 0);
                }
            });
        }

        static byte[] Bytes(Action<BinaryWriter> write)
        {
            MemoryStream m = new MemoryStream();
            write(new BinaryWriter(m));
            return m.ToArray();
        }

        static void Token(BinaryWriter w, byte type, byte[] body)
        {
            w.Write(type);
            w.Write((ushort)body.Length);
            w.Write(body);
        }

        static void BVarChar(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }

        static void Done(BinaryWriter w, int status, long rows)
        {
            w.Write((byte)0xFD);
            w.Write((ushort)status);
            w.Write((ushort)0);
            w.Write(rows);
        }
    }
}
