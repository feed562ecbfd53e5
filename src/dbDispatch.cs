using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;

/// <summary>
/// dbDispatch opens the database files added to it, each through the ADO.NET provider of its connection type.
/// </summary>
public class dbDispatch
{
    public enum ConnectionTypes
    {
        Access
    }

    public ConnectionTypes ConnectionType = ConnectionTypes.Access;
    public string DataPath = "";

    List<string> files = new List<string>();
    List<DbConnection> connections = new List<DbConnection>();

    public void Add(string FileName)
    {
        files.Add(FileName);
    }

    public void Connect()
    {
        DbProviderFactory factory = null;

        // A provider that the program's own config registers for the name comes before the framework's
        DataSet config = ConfigurationManager.GetSection("system.data") as DataSet;
        if (config != null)
            foreach (DataRow row in config.Tables[0].Select("InvariantName = 'System.Data.OleDb'"))
                factory = DbProviderFactories.GetFactory(row);
        if (factory == null)
            factory = DbProviderFactories.GetFactory("System.Data.OleDb");
        foreach (string file in files)
        {
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DataPath + file;
            connection.Open();
            connections.Add(connection);
        }
    }

    public DbConnection Connection(int Index)
    {
        return connections[Index];
    }

    public void Dispose()
    {
        foreach (DbConnection connection in connections)
            connection.Dispose();
        connections.Clear();
    }
}
