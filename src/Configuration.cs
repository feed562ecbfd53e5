/*
 * Reads and writes values in a Windows INI file through the kernel32 private-profile functions.
 * Callers set IniFile and Section first, since every read and write uses that pair, so one
 * instance addresses one section at a time. Integers come straight from the API, floats and
 * booleans are parsed from ReadString, and whole sections are read or written as one block.
 */
using System;
using System.Runtime.InteropServices;


public class Configuration
{
    [DllImport("kernel32", EntryPoint = "GetPrivateProfileIntA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
    private static extern int GetPrivateProfileInt(string lpApplicationName, string lpKeyName, int nDefault, string lpFileName);
    [DllImport("kernel32", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
    private static extern int GetPrivateProfileString(string lpApplicationName, string lpKeyName, string lpDefault, string lpReturnedString, int nSize, string lpFileName);
    [DllImport("kernel32", EntryPoint = "WritePrivateProfileStringW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
    private static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpString, string lpFileName);
    [DllImport("kernel32", EntryPoint = "GetPrivateProfileSectionW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true)]
    private static extern int GetPrivateProfileSection(string lpAppName, [Out] char[] lpReturnedString, int nSize, string lpFileName);
    [DllImport("kernel32", EntryPoint = "WritePrivateProfileSectionA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
    private static extern int WritePrivateProfileSection(string lpAppName, string lpString, string lpFileName);

    public string IniFile = "";
    public string Section = "";

    public int ReadNumber(string Variable)
    {
        return ReadNumber(Variable, 0);
    }

    public int ReadNumber(string Variable, int ValDefault)
    {
        // GetPrivateProfileInt gives back ValDefault when the key is missing from the section.
        return GetPrivateProfileInt(Section, Variable, ValDefault, IniFile);
    }

    public float ReadSingle(string Variable)
    {
        return ReadSingle(Variable, 0);
    }

    public float ReadSingle(string Variable, float ValDefault)
    {
        // A missing key comes back as empty text and returns ValDefault; text that float.Parse
        // rejects under the current culture also leaves fVal at ValDefault, so a bad value never
        // throws.
        string sVal = ReadString(Variable, "");
        float fVal = ValDefault;

        if (string.IsNullOrEmpty(sVal))
        {
            return ValDefault;
        }
        else
        {
            try { fVal = float.Parse(sVal); }
            catch { }
        }

        return fVal;
    }

    public bool ReadLogical(string Variable)
    {
        return ReadLogical(Variable, false);
    }

    public bool ReadLogical(string Variable, bool ValDefault)
    {
        bool bVal = false;

        // Matching ignores case after trimming, so " yes " and "-1" give true. An empty or missing
        // value gives ValDefault, and any other text, such as "no" or "1", gives false whatever
        // ValDefault is.
        switch (ReadString(Variable).Trim().ToUpper())
        {
            case "":
                bVal = ValDefault;
                break;
            case "TRUE":
            case "YES":
            case "ON":
            case "-1":
                bVal = true;
                break;
        }
        return bVal;
    }

    public string ReadString(string Variable)
    {
        return ReadString(Variable, "");
    }

    public string ReadString(string Variable, string ValDefault)
    {
        // The 2048-space string is the buffer the API writes into. Its return value is the count
        // of characters copied, so Substring drops the unused padding; longer values come back cut
        // to the buffer size.
        int hSize = 2048;
        string sVal = new string(' ', hSize);

        hSize = GetPrivateProfileString(Section, Variable, ValDefault, sVal, hSize, IniFile);
        sVal = sVal.Substring(0, hSize);

        return sVal;
    }

    public void WriteString(string Field, string Info)
    {
        WritePrivateProfileString(Section, Field, Info, IniFile);
    }

    public string ReadINISection()
    {
        string values = "";
        char[] strTemp = new char[short.MaxValue];
        // The section comes back as key=value entries separated by null characters, and i counts
        // the characters copied; an empty or missing section leaves values empty.
        int i = GetPrivateProfileSection(Section, strTemp, short.MaxValue, IniFile);
        if (i > 0)
            values = new string(strTemp, 0, i);

        return values;
    }

    public void WriteINISection(string Info)
    {
        WritePrivateProfileSection(Section, Info, IniFile);
    }

}
