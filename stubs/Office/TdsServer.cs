// Stand-in for the office's Microsoft SQL Server: a small TDS endpoint, without encryption, that
// runs each SQL batch on a SQLite file through Mono.Data.Sqlite after turning the T-SQL that SCAN
// sends into SQLite's (SELECT TOP n -> LIMIT n, output INSERTED.x -> RETURNING x). Rows come back
// with their column types: integers as int (bigint when too large), reals as float, the rest as
// nvarchar. Any login is accepted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Office
{
    public class TdsServer
    {
        private const int PacketSize = 4096;
        private readonly string dbPath;

        public TdsServer(string dbPath)
        {
            this.dbPath = dbPath;
        }

        public void Start(IPAddress ip, int port)
        {
            Program.Listen(ip, port, Serve);
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + dbPath + ";Default Timeout=10"))
            {
                conn.Open();
                try
                {
                    int type;
                    byte[] message;
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        TokenWriter reply = new TokenWriter();
                        switch (type)
                        {
                            case 0x12: // PRELOGIN
                                reply = Prelogin();
                                break;
                            case 0x10: // LOGIN7
                                Login(reply);
                                break;
                            case 0x01: // SQL batch
                                int headers = BitConverter.ToInt32(message, 0);
                                RunBatch(conn, Encoding.Unicode.GetString(message, headers, message.Length - headers), reply);
                                break;
                            case 0x06: // attention
                                reply.Done(0x20, 0);
                                break;
                            default:
                                reply.Error("Unsupported request type " + type);
                                reply.Done(0x02, 0);
                                break;
                        }
                        Send(stream, reply.ToArray());
                    }
                }
                catch (IOException)
                {
                    // the client went away
                }
            }
        }

        /// <summary>Reads one whole message (all its packets); null when the stream ends.</summary>
        private static byte[] ReadMessage(Stream stream, out int type)
        {
            MemoryStream message = new MemoryStream();
            type = 0;
            while (true)
            {
                byte[] header = ReadExactly(stream, 8);
                if (header == null) return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] body = ReadExactly(stream, length - 8);
                if (body == null) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return null;
                read += n;
            }
            return buffer;
        }

        /// <summary>Sends a tabular result as packets of at most PacketSize bytes.</summary>
        private static void Send(Stream stream, byte[] payload)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int size = Math.Min(PacketSize - 8, payload.Length - offset);
                bool last = offset + size == payload.Length;
                byte[] packet = new byte[size + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((size + 8) >> 8);
                packet[3] = (byte)(size + 8);
                packet[6] = packetId++;
                Array.Copy(payload, offset, packet, 8, size);
                stream.Write(packet, 0, packet.Length);
                offset += size;
            } while (offset < payload.Length);
        }

        private static TokenWriter Prelogin()
        {
            // options: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS (off)
            byte[][] data =
            {
                new byte[] { 15, 0, 0x07, 0xD0, 0, 0 },
                new byte[] { 0x02 },
                new byte[] { 0x00 },
                new byte[] { 0, 0, 0, 0 },
                new byte[] { 0x00 },
            };
            TokenWriter w = new TokenWriter();
            int offset = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                w.Byte(i);
                w.UShortBE(offset);
                w.UShortBE(data[i].Length);
                offset += data[i].Length;
            }
            w.Byte(0xFF);
            foreach (byte[] d in data) w.Bytes(d);
            return w;
        }

        private static void Login(TokenWriter w)
        {
            TokenWriter ack = new TokenWriter();
            ack.Byte(1);
            ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            ack.BVarChar("Microsoft SQL Server");
            ack.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            w.Byte(0xAD);
            w.UShort(ack.Length);
            w.Bytes(ack.ToArray());

            TokenWriter env = new TokenWriter();
            env.Byte(4); // packet size
            env.BVarChar(PacketSize.ToString());
            env.BVarChar(PacketSize.ToString());
            w.Byte(0xE3);
            w.UShort(env.Length);
            w.Bytes(env.ToArray());

            w.Done(0, 0);
        }

        private static void RunBatch(SqliteConnection conn, string tsql, TokenWriter w)
        {
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(Translate(tsql), conn))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.FieldCount == 0)
                    {
                        w.Done(0x10, Math.Max(reader.RecordsAffected, 0));
                        return;
                    }
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                    WriteResult(reader, rows, w);
                }
            }
            catch (Exception e)
            {
                w.Error(e.Message);
                w.Done(0x02, 0);
            }
        }

        private enum ColumnType { Int, BigInt, Float, NVarChar }

        private static void WriteResult(SqliteDataReader reader, List<object[]> rows, TokenWriter w)
        {
            int count = reader.FieldCount;
            ColumnType[] types = new ColumnType[count];
            for (int c = 0; c < count; c++)
            {
                types[c] = TypeOf(rows, c);
            }

            w.Byte(0x81); // COLMETADATA
            w.UShort(count);
            for (int c = 0; c < count; c++)
            {
                w.Bytes(new byte[] { 0, 0, 0, 0 }); // user type
                w.UShort(0x0001); // nullable
                switch (types[c])
                {
                    case ColumnType.Int: w.Byte(0x26); w.Byte(4); break;
                    case ColumnType.BigInt: w.Byte(0x26); w.Byte(8); break;
                    case ColumnType.Float: w.Byte(0x6D); w.Byte(8); break;
                    default:
                        w.Byte(0xE7);
                        w.UShort(8000);
                        w.Bytes(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }); // Latin1_General_CI_AS
                        break;
                }
                w.BVarChar(reader.GetName(c));
            }

            foreach (object[] row in rows)
            {
                w.Byte(0xD1); // ROW
                for (int c = 0; c < count; c++)
                {
                    object v = row[c];
                    switch (types[c])
                    {
                        case ColumnType.Int:
                            if (v is DBNull) { w.Byte(0); break; }
                            w.Byte(4); w.Bytes(BitConverter.GetBytes(Convert.ToInt32(v)));
                            break;
                        case ColumnType.BigInt:
                            if (v is DBNull) { w.Byte(0); break; }
                            w.Byte(8); w.Bytes(BitConverter.GetBytes(Convert.ToInt64(v)));
                            break;
                        case ColumnType.Float:
                            if (v is DBNull) { w.Byte(0); break; }
                            w.Byte(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(v)));
                            break;
                        default:
                            if (v is DBNull) { w.UShort(0xFFFF); break; }
                            string s = Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
                            if (s.Length > 4000) s = s.Substring(0, 4000);
                            byte[] text = Encoding.Unicode.GetBytes(s);
                            w.UShort(text.Length);
                            w.Bytes(text);
                            break;
                    }
                }
            }
            w.Done(0x10, rows.Count);
        }

        /// <summary>The type that holds every value of column c.</summary>
        private static ColumnType TypeOf(List<object[]> rows, int c)
        {
            ColumnType type = ColumnType.Int;
            foreach (object[] row in rows)
            {
                object v = row[c];
                if (v is DBNull) continue;
                if (v is long || v is int)
                {
                    long n = Convert.ToInt64(v);
                    if ((n < int.MinValue || n > int.MaxValue) && type == ColumnType.Int) type = ColumnType.BigInt;
                }
                else if (v is double || v is float || v is decimal)
                {
                    if (type != ColumnType.NVarChar) type = ColumnType.Float;
                }
                else
                {
                    return ColumnType.NVarChar;
                }
            }
            return rows.Count == 0 ? ColumnType.NVarChar : type;
        }

        /// <summary>
        /// Turns the T-SQL that SCAN sends into SQLite's: SELECT TOP n becomes LIMIT n at the end of
        /// that SELECT, and output INSERTED.x becomes RETURNING x at the end of the statement.
        /// </summary>
        private static string Translate(string sql)
        {
            Regex top = new Regex(@"\bSELECT\s+TOP\s+(\d+)\s+", RegexOptions.IgnoreCase);
            Match m;
            while ((m = top.Match(sql)).Success)
            {
                int end = EndOfSelect(sql, m.Index + m.Length);
                sql = sql.Substring(0, end) + " LIMIT " + m.Groups[1].Value + sql.Substring(end);
                sql = sql.Substring(0, m.Index) + "SELECT " + sql.Substring(m.Index + m.Length);
            }

            m = Regex.Match(sql, @"\boutput\s+INSERTED\.(\w+)\s*", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                sql = sql.Remove(m.Index, m.Length).TrimEnd().TrimEnd(';') + " RETURNING " + m.Groups[1].Value;
            }
            return sql;
        }

        // Where the SELECT that starts before start ends: its closing parenthesis, a ';' or the end.
        private static int EndOfSelect(string sql, int start)
        {
            int depth = 0;
            for (int i = start; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    i = sql.IndexOf('\'', i + 1);
                    if (i < 0) break;
                }
                else if (c == '(') depth++;
                else if (c == ')' && depth-- == 0) return i;
                else if (c == ';' && depth == 0) return i;
            }
            return sql.TrimEnd().Length;
        }

        private class TokenWriter
        {
            private readonly MemoryStream buffer = new MemoryStream();

            public int Length { get { return (int)buffer.Length; } }
            public byte[] ToArray() { return buffer.ToArray(); }
            public void Byte(int b) { buffer.WriteByte((byte)b); }
            public void Bytes(byte[] b) { buffer.Write(b, 0, b.Length); }
            public void UShort(int v) { Byte(v & 0xFF); Byte((v >> 8) & 0xFF); }
            public void UShortBE(int v) { Byte((v >> 8) & 0xFF); Byte(v & 0xFF); }

            public void BVarChar(string s)
            {
                Byte(s.Length);
                Bytes(Encoding.Unicode.GetBytes(s));
            }

            public void Done(int status, long rowCount)
            {
                Byte(0xFD);
                UShort(status);
                UShort(0);
                Bytes(BitConverter.GetBytes(rowCount));
            }

            public void Error(string message)
            {
                TokenWriter e = new TokenWriter();
                e.Bytes(BitConverter.GetBytes(50000));
                e.Byte(1); // state
                e.Byte(16); // class
                e.UShort(message.Length);
                e.Bytes(Encoding.Unicode.GetBytes(message));
                e.BVarChar("");
                e.BVarChar("");
                e.Bytes(BitConverter.GetBytes(1));
                Byte(0xAA);
                UShort(e.Length);
                Bytes(e.ToArray());
            }
        }
    }
}
