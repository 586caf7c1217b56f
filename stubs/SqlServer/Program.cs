// Stand-in for Microsoft SQL Server, which can't be had here. It listens on 127.0.0.1 and speaks the
// part of TDS that Mono's SqlClient uses: PRELOGIN (answered with no encryption), LOGIN7 (any login
// is accepted), SQL batches and RPC sp_executesql with NVARCHAR/NCHAR parameters. Every statement
// runs, with its parameters bound as parameters, on an in-memory SQLite database loaded at start
// from the script given as the first argument; the rows SQLite computes are sent back.
// Usage: SqlServer SCRIPT.sql [PORT]
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

var db = new SqliteConnection("Data Source=:memory:");
db.Open();
using (var load = db.CreateCommand())
{
    load.CommandText = File.ReadAllText(args[0]);
    load.ExecuteNonQuery();
}
byte[] collation = [0x09, 0x04, 0xD0, 0x00, 0x34]; // Latin1_General_CI_AS
var listener = new TcpListener(IPAddress.Loopback, args.Length > 1 ? int.Parse(args[1]) : 1433);
listener.Start();
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => Serve(client)).Start();
}

void Serve(TcpClient client)
{
    using var stream = client.GetStream();
    try
    {
        while (true)
        {
            var (type, msg) = Receive(stream);
            if (type == 0x12) // PRELOGIN: VERSION and ENCRYPTION, the latter NOT_SUP.
                Send(stream, [0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 0, 0, 0, 0, 2]);
            else if (type == 0x10) // LOGIN7
                Send(stream, LoginAck());
            else if (type == 0x01) // SQL batch after its ALL_HEADERS
            {
                int headers = BitConverter.ToInt32(msg, 0);
                Send(stream, Run(Encoding.Unicode.GetString(msg, headers, msg.Length - headers), [], 0xFD));
            }
            else if (type == 0x03)
                Send(stream, Rpc(msg));
        }
    }
    catch (EndOfStreamException) { }
    catch (Exception e)
    {
        Console.Error.WriteLine(e.Message);
    }
}

// Reads one message, joining its packets until the one marked end of message.
(byte, byte[]) Receive(Stream stream)
{
    var msg = new MemoryStream();
    byte[] header = new byte[8];
    do
    {
        stream.ReadExactly(header);
        byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
        stream.ReadExactly(body);
        msg.Write(body);
    } while ((header[1] & 1) == 0);
    return (header[0], msg.ToArray());
}

// Sends a tabular result in packets of at most 4096 bytes.
void Send(Stream stream, byte[] data)
{
    int id = 1, at = 0;
    do
    {
        int n = Math.Min(4088, data.Length - at);
        int length = n + 8;
        stream.Write([4, (byte)(at + n == data.Length ? 1 : 0), (byte)(length >> 8), (byte)length, 0, 0, (byte)id++, 0]);
        stream.Write(data, at, n);
        at += n;
    } while (at < data.Length);
}

byte[] LoginAck()
{
    var o = new MemoryStream();
    var w = new BinaryWriter(o);
    byte[] name = Encoding.Unicode.GetBytes("SqlServer stand-in");
    w.Write((byte)0xAD);
    w.Write((ushort)(10 + name.Length));
    w.Write([1, 0x74, 0, 0, 4, (byte)(name.Length / 2)]); // interface, TDS 7.4 (high byte first)
    w.Write(name);
    w.Write([15, 0, 0, 0]);
    w.Write([0xE3, 8, 0, 7, 5]); // ENVCHANGE: the collation the client gives its string parameters
    w.Write(collation);
    w.Write((byte)0);
    Done(w, 0xFD, 0, 0);
    return o.ToArray();
}

// sp_executesql: the statement, the parameter declarations, then the parameters themselves.
byte[] Rpc(byte[] msg)
{
    int p = BitConverter.ToInt32(msg, 0);
    int nameLength = BitConverter.ToUInt16(msg, p);
    p += 2 + (nameLength == 0xFFFF ? 2 : nameLength * 2) + 2; // procedure id or name, option flags
    var values = new List<(string, object)>();
    while (p < msg.Length)
    {
        string name = Encoding.Unicode.GetString(msg, p + 1, msg[p] * 2);
        p += 1 + msg[p] * 2 + 1 + 1 + 2 + 5; // name, status, type, max length, collation
        int length = BitConverter.ToUInt16(msg, p);
        p += 2;
        values.Add((name, length == 0xFFFF ? DBNull.Value : Encoding.Unicode.GetString(msg, p, length)));
        if (length != 0xFFFF) p += length;
    }
    return Run((string)values[0].Item2, values.Skip(2), 0xFE);
}

// Runs one statement and encodes its columns, rows and done token.
byte[] Run(string sql, IEnumerable<(string, object)> parameters, byte done)
{
    var rows = new List<object[]>();
    var names = new List<string>();
    lock (db)
    {
        using var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (name, value) in parameters)
            cmd.Parameters.AddWithValue(name, value);
        using var reader = cmd.ExecuteReader();
        for (int i = 0; i < reader.FieldCount; i++)
            names.Add(reader.GetName(i));
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            rows.Add(row);
        }
    }
    var o = new MemoryStream();
    var w = new BinaryWriter(o);
    if (names.Count > 0)
    {
        var whole = names.Select((_, i) => rows.Exists(r => r[i] is long)).ToArray();
        w.Write((byte)0x81); // COLMETADATA
        w.Write((ushort)names.Count);
        for (int i = 0; i < names.Count; i++)
        {
            w.Write(0); // user type
            w.Write((ushort)1); // nullable
            if (whole[i])
                w.Write([0x26, 8]); // INTN(8)
            else
            {
                w.Write([0xE7, 0x40, 0x1F]); // NVARCHAR(4000)
                w.Write(collation);
            }
            w.Write((byte)names[i].Length);
            w.Write(Encoding.Unicode.GetBytes(names[i]));
        }
        foreach (var row in rows)
        {
            w.Write((byte)0xD1); // ROW
            for (int i = 0; i < row.Length; i++)
            {
                if (whole[i])
                {
                    w.Write((byte)(row[i] is DBNull ? 0 : 8));
                    if (row[i] is not DBNull) w.Write(Convert.ToInt64(row[i]));
                }
                else if (row[i] is DBNull)
                    w.Write((ushort)0xFFFF);
                else
                {
                    byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(row[i]));
                    w.Write((ushort)text.Length);
                    w.Write(text);
                }
            }
        }
    }
    Done(w, done, 0x10, rows.Count);
    return o.ToArray();
}

// DONE or DONEPROC, with the row count.
void Done(BinaryWriter w, byte token, ushort status, long count)
{
    w.Write(token);
    w.Write(status);
    w.Write((ushort)0xC1);
    w.Write(count);
}
