// The SQL Server stand-in. No SQL Server can run on these machines, so this small program stands
// in for one: it listens on 127.0.0.1 at the given port and speaks just enough TDS for
// Microsoft.Data.SqlClient with Encrypt=false (PRELOGIN answered "encryption not supported",
// LOGIN7 answered LOGINACK + DONE, each SQL batch run on the given PostgreSQL database and answered
// as NVARCHAR columns: COLMETADATA, ROW..., DONE; a PostgreSQL error as ERROR + DONE).
// On start it creates there, over pg_catalog, SQL Server's catalogue views sysobjects, syscolumns,
// sysforeignkeys and the function object_name (schema dbo), so that DBOpretor's own SQL Server
// queries run unchanged.
//
//   dotnet run --project stubs/SqlServer -- <port> "<PostgreSQL connection string>"
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Npgsql;

namespace SqlServer
{
    /// <summary>
    /// Answers Microsoft.Data.SqlClient over TDS by running each batch on PostgreSQL. Main creates
    /// the dbo catalogue objects once. Each accepted socket then gets its own task and its own
    /// PostgreSQL connection, opened at LOGIN7, and loops reading requests until the client closes.
    /// ReadMessage joins packets into one message, and each reply is built whole in memory before
    /// Send splits it into packets. Unlike SQL Server, it offers no encryption and checks no
    /// credentials, because the LOGIN7 body is never read.
    /// </summary>
    public static class Program
    {
        #region 目录视图
        /// <summary>
        /// Unlike SQL Server's views, these carry only the columns listed here and only objects of
        /// schema public; a column type outside the mapped list gets a null xtype.
        /// </summary>
        private const string SQL_CATALOGUE = @"
create schema if not exists dbo;
create or replace view dbo.sysobjects as
    select c.relname::varchar as name, c.oid::int as id, case c.relkind when 'v' then 'V' else 'U' end as xtype, 0 as parent_obj
    from pg_class c inner join pg_namespace n on n.oid = c.relnamespace
    where n.nspname = 'public' and c.relkind in ('r', 'v', 'p')
    union all
    select k.conname::varchar, k.oid::int, case k.contype when 'f' then 'F' when 'p' then 'PK' when 'u' then 'UQ' else 'C' end, k.conrelid::int
    from pg_constraint k inner join pg_namespace n on n.oid = k.connamespace
    where n.nspname = 'public';
create or replace view dbo.syscolumns as
    select a.attrelid::int as id, a.attname::varchar as name, a.attnum::int as colid,
        case t.typname when 'int4' then 56 when 'varchar' then 167 when 'text' then 35 when 'uuid' then 36 when 'timestamp' then 61
            when 'bool' then 104 when 'float8' then 62 when 'int8' then 127 when 'money' then 60 end as xtype,
        coalesce(d.oid::int, 0) as cdefault,
        case when a.atttypmod > 4 then a.atttypmod - 4 else a.attlen end as length,
        case when a.attnotnull then 0 else 1 end as isnullable
    from pg_attribute a inner join pg_type t on t.oid = a.atttypid
        left outer join pg_attrdef d on d.adrelid = a.attrelid and d.adnum = a.attnum
    where a.attnum > 0 and not a.attisdropped
    order by a.attrelid, a.attnum;
create or replace view dbo.sysforeignkeys as
    select k.oid::int as constid, k.conrelid::int as fkeyid, c.fkey::int as fkey, k.confrelid::int as rkeyid, c.rkey::int as rkey, c.keyno::int as keyno
    from pg_constraint k, unnest(k.conkey, k.confkey) with ordinality as c(fkey, rkey, keyno)
    where k.contype = 'f';
create or replace function dbo.object_name(int) returns varchar language sql stable as
    $$ select name from dbo.sysobjects where id = $1 $$;
";
        #endregion

        #region TDS 常量
        private const byte PACKET_SQLBATCH = 0x01;
        private const byte PACKET_REPLY = 0x04;
        private const byte PACKET_LOGIN7 = 0x10;
        private const byte PACKET_PRELOGIN = 0x12;
        private const byte TOKEN_COLMETADATA = 0x81;
        private const byte TOKEN_ERROR = 0xAA;
        private const byte TOKEN_LOGINACK = 0xAD;
        private const byte TOKEN_ROW = 0xD1;
        private const byte TOKEN_DONE = 0xFD;
        private const ushort DONE_MORE = 0x0001;
        private const ushort DONE_ERROR = 0x0002;
        private const ushort DONE_COUNT = 0x0010;
        private const int MAX_PACKET = 4096;
        // Latin1_General_CI_AS
        private static readonly byte[] COLLATION = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        #endregion

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: dotnet run --project stubs/SqlServer -- <port> \"<PostgreSQL connection string>\"");
                return 1;
            }
            string pg = new NpgsqlConnectionStringBuilder(args[1]) { SearchPath = "public,dbo" }.ConnectionString;
            using (NpgsqlConnection conn = new NpgsqlConnection(pg))
            {
                conn.Open();
                using (NpgsqlCommand cmd = new NpgsqlCommand(SQL_CATALOGUE, conn))
                    cmd.ExecuteNonQuery();
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client, pg));
            }
        }

        private static void Serve(TcpClient client, string pg)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            using (NpgsqlConnection conn = new NpgsqlConnection(pg))
            {
                try
                {
                    while (true)
                    {
                        byte type;
                        byte[] message = ReadMessage(stream, out type);
                        if (type == PACKET_PRELOGIN)
                            Send(stream, PreloginReply());
                        else if (type == PACKET_LOGIN7)
                        {
                            conn.Open();
                            Send(stream, LoginReply());
                        }
                        else if (type == PACKET_SQLBATCH)
                        {
                            // ALL_HEADERS (its length first), then the batch as UTF-16
                            int headers = BitConverter.ToInt32(message, 0);
                            Send(stream, RunBatch(conn, Encoding.Unicode.GetString(message, headers, message.Length - headers)));
                        }
                        else
                            Send(stream, ErrorReply("TDS packet type " + type + " is not supported by the stand-in"));
                    }
                }
                catch (EndOfStreamException)
                {
                }
                catch (IOException)
                {
                }
            }
        }

        #region 包的读写
        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            do
            {
                stream.ReadExactly(header, 0, 8);
                type = header[0];
                byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                stream.ReadExactly(body, 0, body.Length);
                message.Write(body, 0, body.Length);
            } while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private static void Send(Stream stream, byte[] data)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int size = Math.Min(MAX_PACKET - 8, data.Length - offset);
                bool last = offset + size >= data.Length;
                byte[] header = { PACKET_REPLY, (byte)(last ? 0x01 : 0x00), (byte)((size + 8) >> 8), (byte)(size + 8), 0, 0, packetId++, 0 };
                stream.Write(header, 0, 8);
                stream.Write(data, offset, size);
                offset += size;
            } while (offset < data.Length);
            stream.Flush();
        }
        #endregion

        #region 回答
        private static byte[] PreloginReply()
        {
            // VERSION (6 bytes at 11), ENCRYPTION (1 byte at 17): ENCRYPT_NOT_SUP
            return new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0, 0, 0, 0, 0x02 };
        }

        private static byte[] LoginReply()
        {
            MemoryStream data = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(data);
            byte[] name = Encoding.Unicode.GetBytes("SqlServer stand-in");
            writer.Write(TOKEN_LOGINACK);
            writer.Write((ushort)(1 + 4 + 1 + name.Length + 4));
            writer.Write((byte)1);
            writer.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            writer.Write((byte)(name.Length / 2));
            writer.Write(name);
            writer.Write(new byte[] { 15, 0, 0, 0 });
            WriteDone(writer, 0, 0);
            return data.ToArray();
        }

        private static byte[] RunBatch(NpgsqlConnection conn, string sql)
        {
            MemoryStream data = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(data);
            try
            {
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    bool more;
                    do
                    {
                        long rows = 0;
                        if (reader.FieldCount > 0)
                        {
                            WriteColumns(writer, reader);
                            for (; reader.Read(); rows++)
                                WriteRow(writer, reader);
                        }
                        else
                            rows = Math.Max(reader.RecordsAffected, 0);
                        more = reader.NextResult();
                        WriteDone(writer, (ushort)(DONE_COUNT | (more ? DONE_MORE : 0)), rows);
                    } while (more);
                }
                return data.ToArray();
            }
            catch (NpgsqlException e)
            {
                // Only PostgreSQL errors become an ERROR token; any other exception leaves Serve
                // and ends this client's session.
                return ErrorReply(e.Message);
            }
        }

        private static byte[] ErrorReply(string message)
        {
            MemoryStream data = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(data);
            byte[] text = Encoding.Unicode.GetBytes(message);
            writer.Write(TOKEN_ERROR);
            writer.Write((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + 1 + 4));
            // Unlike SQL Server, every error carries this same number, state and severity,
            // whatever PostgreSQL reported, and no server or procedure name.
            writer.Write(50000);
            writer.Write((byte)1);
            writer.Write((byte)16);
            writer.Write((ushort)(text.Length / 2));
            writer.Write(text);
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write(1);
            WriteDone(writer, DONE_ERROR, 0);
            return data.ToArray();
        }

        private static void WriteColumns(BinaryWriter writer, NpgsqlDataReader reader)
        {
            writer.Write(TOKEN_COLMETADATA);
            writer.Write((ushort)reader.FieldCount);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                byte[] name = Encoding.Unicode.GetBytes(reader.GetName(i));
                writer.Write(0);                  // UserType
                writer.Write((ushort)0x0001);     // nullable
                // Every column is declared NVARCHAR whatever its PostgreSQL type, so clients read
                // strings where SQL Server would send typed values.
                writer.Write((byte)0xE7);         // NVARCHAR(4000)
                writer.Write((ushort)8000);
                writer.Write(COLLATION);
                writer.Write((byte)(name.Length / 2));
                writer.Write(name);
            }
        }

        private static void WriteRow(BinaryWriter writer, NpgsqlDataReader reader)
        {
            writer.Write(TOKEN_ROW);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (reader.IsDBNull(i))
                {
                    writer.Write((ushort)0xFFFF);
                    continue;
                }
                byte[] value = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture));
                // Text longer than 8000 bytes (4000 UTF-16 units) is cut to fit the declared
                // column width.
                writer.Write((ushort)Math.Min(value.Length, 8000));
                writer.Write(value, 0, Math.Min(value.Length, 8000));
            }
        }

        private static void WriteDone(BinaryWriter writer, ushort status, long rows)
        {
            writer.Write(TOKEN_DONE);
            writer.Write(status);
            writer.Write((ushort)0);
            writer.Write(rows);
        }
        #endregion
    }
}
