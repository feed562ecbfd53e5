using System;
using System.Data.Common;

/// <summary>
/// dbReader runs a SELECT on the first connection of a dbDispatch and reads its rows' fields by name.
/// </summary>
public class dbReader
{
    dbDispatch dispatch;
    DbDataReader reader;

    public dbReader(dbDispatch Dispatch)
    {
        dispatch = Dispatch;
    }

    public void Open(string SQL)
    {
        Close();
        DbCommand command = dispatch.Connection(0).CreateCommand();
        command.CommandText = SQL;
        reader = command.ExecuteReader();
    }

    public bool Read()
    {
        return reader.Read();
    }

    public string ReadString(string Field)
    {
        return Convert.ToString(reader[Field]);
    }

    public int ReadNumber(string Field)
    {
        return Convert.ToInt32(reader[Field]);
    }

    public bool ReadLogical(string Field)
    {
        return Convert.ToBoolean(reader[Field]);
    }

    public void Close()
    {
        if (reader != null)
            reader.Dispose();
        reader = null;
    }

    public void Dispose()
    {
        Close();
        dispatch = null;
    }
}
