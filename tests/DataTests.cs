using System;
using System.Data.Common;
using Xunit;

public class DataTests
{
    static dbReader Connect(out dbDispatch dispatch)
    {
        dispatch = new dbDispatch();
        dispatch.ConnectionType = dbDispatch.ConnectionTypes.Access;
        dispatch.DataPath = dxBasics.FindRootPath("Config.ini") + @"\" + @"Data\";
        dispatch.Add("TorvoVex.mdb");
        dispatch.Connect();
        return new dbReader(dispatch);
    }

    [Fact]
    public void TheCardsAreReadFromTheDatabase()
    {
        dbDispatch dispatch;
        dbReader db = Connect(out dispatch);
        db.Open("SELECT * FROM Cards");
        int rows = 0, correct = 0;
        while (db.Read())
        {
            rows++;
            if (db.ReadLogical("Correct")) correct++;
            Assert.InRange(db.ReadNumber("Column"), 0, 5);
            Assert.EndsWith("Front.png", db.ReadString("Front"));
        }
        db.Open("SELECT * FROM Cards WHERE ID = 1");
        Assert.True(db.Read());
        Assert.Equal("The Printing Press", db.ReadString("Caption"));
        db.Dispose();
        dispatch.Dispose();

        Assert.Equal(10, rows);
        Assert.InRange(correct, 1, 9);
    }

    [Fact]
    public void ASelectOnAMissingTableFails()
    {
        dbDispatch dispatch;
        dbReader db = Connect(out dispatch);
        DbException e = Assert.ThrowsAny<DbException>(() => db.Open("SELECT * FROM Missing"));
        Assert.Contains("Missing", e.Message);
        dispatch.Dispose();
    }
}
