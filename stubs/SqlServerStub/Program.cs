// SQL Server 替身(stand-in),不是 SQL Server:测试和示例用它代替这里无法得到的 SQL Server。
// 在 127.0.0.1 上以 TDS 7.4 应答 SqlClient 的 pre-login、login 和存储过程调用(RPC),
// 以登录的用户名、密码和数据库登录 MariaDB,经 MySqlConnector 执行同名的 PROCEDURE 或 FUNCTION:
// 结果集、OUT 参数和 FUNCTION 的值(作为存储过程返回值)照 TDS 送回,MariaDB 的错误作为 ERROR 送回。
// 不支持 SQL 批处理、事务和 TLS。
// 用法:SqlServerStub [TDS 端口,默认 1433] [MariaDB 端口,默认 3306]
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MySqlConnector;

Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
int dbPort = args.Length > 1 ? int.Parse(args[1]) : 3306;
TcpListener listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine("SqlServerStub listening on 127.0.0.1:" + port + ", MariaDB port " + dbPort);
while (true)
{
    TcpClient client = listener.AcceptTcpClient();
    new Thread(() => new Session(client.GetStream(), dbPort).Run()) { IsBackground = true }.Start();
}

/// <summary>
/// 一个 TDS 连接:一个 MariaDB 连接
/// </summary>
class Session
{
    static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };  // Chinese_PRC_CI_AS,代码页 936
    static readonly Encoding Gbk = Encoding.GetEncoding(936);
    readonly Stream stream;
    readonly int dbPort;
    MySqlConnection db;

    public Session(Stream stream, int dbPort)
    {
        this.stream = stream;
        this.dbPort = dbPort;
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                MemoryStream body = new MemoryStream();
                byte[] header;
                do
                {
                    header = new byte[8];
                    stream.ReadExactly(header);
                    byte[] part = new byte[(header[2] << 8 | header[3]) - 8];
                    stream.ReadExactly(part);
                    body.Write(part);
                } while ((header[1] & 0x01) == 0);  // 最后一个包的状态带 EOM

                switch (header[0])
                {
                    case 0x12: Send(new byte[] { 0x01, 0x00, 0x06, 0x00, 0x01, 0xFF, 0x02 }); break;  // ENCRYPTION: ENCRYPT_NOT_SUP
                    case 0x10:
                        if (!Login(body.ToArray()))
                        {
                            return;
                        }
                        break;
                    case 0x03: Rpc(body.ToArray()); break;
                    // A cancel request (attention packet, type 0x06) also lands here and ends the
                    // connection, whereas SQL Server acknowledges it and keeps the session.
                    default: throw new NotSupportedException("TDS packet type 0x" + header[0].ToString("X2"));
                }
            }
        }
        catch (EndOfStreamException)
        {
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
        finally
        {
            stream.Dispose();
            db?.Dispose();
        }
    }

    /// <summary>
    /// 以登录的用户名、密码和数据库登录 MariaDB;失败时送回 ERROR
    /// </summary>
    bool Login(byte[] d)
    {
        byte[] password = new byte[BitConverter.ToUInt16(d, 46) * 2];
        for (int i = 0; i < password.Length; i++)
        {
            byte b = (byte)(d[BitConverter.ToUInt16(d, 44) + i] ^ 0xA5);
            password[i] = (byte)((b << 4) | (b >> 4));
        }
        MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder
        {
            Server = "127.0.0.1", Port = (uint)dbPort, SslMode = MySqlSslMode.None,
            UserID = Field(d, 40), Password = Encoding.Unicode.GetString(password), Database = Field(d, 68)
        };
        BinaryWriter w = new BinaryWriter(new MemoryStream());
        try
        {
            db = new MySqlConnection(builder.ConnectionString);
            db.Open();
        }
        catch (MySqlException e)
        {
            Error(w, 18456, e.Message, 14);
            Done(w, 0xFD, 0x02, 0);
            Send(w);
            return false;
        }
        Sized(w, 0xE3, b =>  // ENVCHANGE: SQL 排序规则
        {
            b.Write((byte)7);
            b.Write((byte)5);
            b.Write(Collation);
            b.Write((byte)0);
        });
        Sized(w, 0xAD, b =>  // LOGINACK
        {
            b.Write((byte)1);
            b.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(b, "SqlServerStub");
            b.Write(new byte[] { 16, 0, 0, 0 });
        });
        Done(w, 0xFD, 0, 0);
        Send(w);
        return true;
    }

    void Rpc(byte[] d)
    {
        BinaryWriter w = new BinaryWriter(new MemoryStream());
        try
        {
            int p = BitConverter.ToInt32(d, 0);  // 跳过 ALL_HEADERS
            string name = Encoding.Unicode.GetString(d, p + 2, BitConverter.ToUInt16(d, p) * 2);
            p += 2 + name.Length * 2 + 2;  // 名称和 OptionFlags
            List<(string Name, bool Output, (byte, int) Type, object Value)> parameters = new();
            while (p < d.Length)
            {
                string parameterName = Encoding.Unicode.GetString(d, p + 1, d[p] * 2);
                p += 1 + parameterName.Length * 2;
                bool output = (d[p++] & 0x01) != 0;
                (byte, int) type = ReadType(d, ref p);
                parameters.Add((parameterName, output, type, ReadValue(d, ref p, type)));
            }
            Execute(w, name, parameters);
        }
        catch (Exception e)
        {
            // Anything already written for this call is dropped, so a failing procedure returns
            // only the error, while SQL Server sends the result sets produced before the error.
            w = new BinaryWriter(new MemoryStream());
            // MariaDB error numbers are passed on unchanged as the SqlException number and any
            // other failure becomes 50000, so callers do not see SQL Server's own error numbers.
            Error(w, (e as MySqlException)?.Number ?? 50000, e.Message, 16);
            Done(w, 0xFE, 0x02, 0);
        }
        Send(w);
    }

    void Execute(BinaryWriter w, string name, List<(string Name, bool Output, (byte, int) Type, object Value)> parameters)
    {
        MySqlCommand lookup = new MySqlCommand("SELECT ROUTINE_TYPE FROM information_schema.ROUTINES " +
                                               "WHERE ROUTINE_SCHEMA = DATABASE() AND ROUTINE_NAME = @name", db);
        lookup.Parameters.AddWithValue("@name", name);
        bool isFunction = "FUNCTION".Equals(lookup.ExecuteScalar());

        MySqlCommand command = new MySqlCommand(name, db) { CommandType = CommandType.StoredProcedure };
        foreach (var parameter in parameters)
        {
            command.Parameters.Add(new MySqlParameter(parameter.Name, parameter.Value)
            {
                Direction = parameter.Output ? ParameterDirection.InputOutput : ParameterDirection.Input
            });
        }
        MySqlParameter returnValue = new MySqlParameter { ParameterName = "@RETURN_VALUE", Direction = ParameterDirection.ReturnValue };
        if (isFunction)
        {
            command.Parameters.Add(returnValue);
        }

        using (MySqlDataReader reader = command.ExecuteReader())
        {
            do
            {
                if (reader.FieldCount == 0)
                {
                    continue;
                }
                (byte, int)[] types = new (byte, int)[reader.FieldCount];
                w.Write((byte)0x81);  // COLMETADATA
                w.Write((ushort)types.Length);
                for (int i = 0; i < types.Length; i++)
                {
                    types[i] = TypeOf(reader.GetFieldType(i));
                    w.Write(0);
                    // Every column is declared nullable here, while SQL Server reports each
                    // column's real nullability.
                    w.Write((ushort)0x0001);  // 可为空
                    WriteType(w, types[i]);
                    BVarChar(w, reader.GetName(i));
                }
                long rows = 0;
                for (; reader.Read(); rows++)
                {
                    w.Write((byte)0xD1);  // ROW
                    for (int i = 0; i < types.Length; i++)
                    {
                        WriteValue(w, types[i], reader.GetValue(i));
                    }
                }
                Done(w, 0xFF, 0x11, rows);  // DONEINPROC: MORE | COUNT
            } while (reader.NextResult());
        }

        w.Write((byte)0x79);  // RETURNSTATUS
        // A PROCEDURE always reports return status 0 in this stub, while SQL Server sends the
        // value of its RETURN n; only a MariaDB FUNCTION's result fills the status that
        // SQLHelper.ExecuteNonQuery reads as @RETURN_VALUE.
        w.Write(isFunction ? Convert.ToInt32(returnValue.Value) : 0);
        for (int i = 0; i < parameters.Count; i++)
        {
            if (parameters[i].Output)
            {
                w.Write((byte)0xAC);  // RETURNVALUE
                w.Write((ushort)i);
                BVarChar(w, parameters[i].Name);
                w.Write((byte)0x01);
                w.Write(0);
                w.Write((ushort)0);
                WriteType(w, parameters[i].Type);
                WriteValue(w, parameters[i].Type, command.Parameters[i].Value);
            }
        }
        Done(w, 0xFE, 0, 0);  // DONEPROC
    }

    /// <summary>
    /// 结果列的 TDS 类型:整数、浮点数、日期,其余作为 NVARCHAR
    /// </summary>
    static (byte, int) TypeOf(Type type)
    {
        if (type == typeof(int)) return (0x26, 4);
        if (type == typeof(long)) return (0x26, 8);
        if (type == typeof(float)) return (0x6D, 4);
        if (type == typeof(double)) return (0x6D, 8);
        if (type == typeof(DateTime)) return (0x6F, 8);
        // Any other column type, such as decimal, short or bool, comes back as NVARCHAR text, so a
        // DataSet column that SQL Server would type as decimal or bit is a string column here.
        return (0xE7, 8000);
    }

    static (byte, int) ReadType(byte[] d, ref int p)
    {
        byte id = d[p++];
        if (id == 0xE7 || id == 0xA7)  // NVARCHAR、VARCHAR:最大长度和排序规则
        {
            int size = BitConverter.ToUInt16(d, p);
            p += 7;
            return (id, size);
        }
        if (id == 0x26 || id == 0x6D || id == 0x6F)  // INTN、FLTN、DATETIMN
        {
            return (id, d[p++]);
        }
        // Parameters sent as any other TDS type, such as bit, decimal or datetime2, fail the call
        // with error 50000, whereas SQL Server accepts them.
        throw new NotSupportedException("TDS type 0x" + id.ToString("X2"));
    }

    static object ReadValue(byte[] d, ref int p, (byte Id, int Size) type)
    {
        bool varLength = type.Id >= 0xA0;
        int length = varLength ? BitConverter.ToUInt16(d, p) : d[p];
        p += varLength ? 2 : 1;
        if (length == 0xFFFF || (length == 0 && !varLength))
        {
            return DBNull.Value;
        }
        object value = type.Id switch
        {
            0x26 => length == 4 ? BitConverter.ToInt32(d, p) : BitConverter.ToInt64(d, p),
            0x6D => length == 4 ? BitConverter.ToSingle(d, p) : BitConverter.ToDouble(d, p),
            0x6F => new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(d, p))
                                            .AddMilliseconds(Math.Round(BitConverter.ToUInt32(d, p + 4) * 10 / 3.0)),
            0xA7 => Gbk.GetString(d, p, length),
            _ => Encoding.Unicode.GetString(d, p, length)
        };
        p += length;
        return value;
    }

    static void WriteType(BinaryWriter w, (byte Id, int Size) type)
    {
        w.Write(type.Id);
        if (type.Id >= 0xA0)
        {
            w.Write((ushort)type.Size);
            w.Write(Collation);
        }
        else
        {
            w.Write((byte)type.Size);
        }
    }

    static void WriteValue(BinaryWriter w, (byte Id, int Size) type, object value)
    {
        bool varLength = type.Id >= 0xA0;
        if (value == null || value is DBNull)
        {
            if (varLength) w.Write((ushort)0xFFFF); else w.Write((byte)0);
            return;
        }
        byte[] bytes = type.Id switch
        {
            0x26 => type.Size == 4 ? BitConverter.GetBytes(Convert.ToInt32(value)) : BitConverter.GetBytes(Convert.ToInt64(value)),
            0x6D => type.Size == 4 ? BitConverter.GetBytes(Convert.ToSingle(value)) : BitConverter.GetBytes(Convert.ToDouble(value)),
            0x6F => DateTimeBytes(Convert.ToDateTime(value)),
            0xA7 => Gbk.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture)),
            _ => Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture))
        };
        if (varLength) w.Write((ushort)bytes.Length); else w.Write((byte)bytes.Length);
        w.Write(bytes);
    }

    /// <summary>
    /// DATETIME:自 1900-01-01 起的天数和当日的 1/300 秒数
    /// </summary>
    static byte[] DateTimeBytes(DateTime value)
    {
        byte[] bytes = new byte[8];
        BitConverter.TryWriteBytes(bytes, (value.Date - new DateTime(1900, 1, 1)).Days);
        BitConverter.TryWriteBytes(bytes.AsSpan(4), (uint)Math.Round(value.TimeOfDay.TotalMilliseconds * 0.3));
        return bytes;
    }

    static string Field(byte[] d, int at)
    {
        return Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, at), BitConverter.ToUInt16(d, at + 2) * 2);
    }

    static void BVarChar(BinaryWriter w, string text)
    {
        w.Write((byte)text.Length);
        w.Write(Encoding.Unicode.GetBytes(text));
    }

    static void Error(BinaryWriter w, int number, string message, byte severity)
    {
        Sized(w, 0xAA, b =>
        {
            b.Write(number);
            b.Write((byte)1);
            b.Write(severity);
            b.Write((ushort)message.Length);
            b.Write(Encoding.Unicode.GetBytes(message));
            BVarChar(b, "SqlServerStub");
            BVarChar(b, "");
            b.Write(0);
        });
    }

    static void Done(BinaryWriter w, byte token, ushort status, long rowCount)
    {
        w.Write(token);
        w.Write(status);
        w.Write((ushort)0);
        w.Write(rowCount);
    }

    /// <summary>
    /// 带两字节长度的令牌
    /// </summary>
    static void Sized(BinaryWriter w, byte token, Action<BinaryWriter> write)
    {
        MemoryStream content = new MemoryStream();
        write(new BinaryWriter(content));
        w.Write(token);
        w.Write((ushort)content.Length);
        w.Write(content.ToArray());
    }

    /// <summary>
    /// 以表格结果包(0x04)送出,每包至多 4096 字节
    /// </summary>
    void Send(BinaryWriter w)
    {
        Send(((MemoryStream)w.BaseStream).ToArray());
    }

    void Send(byte[] body)
    {
        for (int offset = 0, id = 1; ; offset += 4088, id++)
        {
            int length = Math.Min(4088, body.Length - offset);
            bool last = offset + length >= body.Length;
            stream.Write(new byte[] { 0x04, (byte)(last ? 0x01 : 0x00), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, (byte)id, 0 });
            stream.Write(body, offset, length);
            if (last)
            {
                break;
            }
        }
    }
}
