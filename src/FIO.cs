using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Static File IO, due to the nature of statics and file IO.
/// Completely different and can only be wrote since files get overwritten
/// </summary>

public static class FIO
{

    public static string Name
    {
        get
        {
            // Takes the second-to-last segment of dataPath split on '/', which is the folder
            // holding the data folder. For example, "/Projects/Run/Assets" gives "Run".
            string[] split = Application.dataPath.Split("/"[0]);
            return split[split.Length - 2];
        }
    }

    /// <summary>
    /// Returns true if the directory exists
    /// </summary>
    public static bool CheckDirectory(string path)
    {
        if (Directory.Exists(path))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true if the file exists
    /// </summary>
    public static bool CheckFile(string path)
    {
        if (File.Exists(path))
        {
            return true;
        }
        return false;
    }

    static void CreateDirectory(string path)
    {
        Directory.CreateDirectory(path);
    }

    /// <summary>
    /// Returns the combined path of two strings
    /// </summary>
    public static string Combine(string path, string extra)
    {
        return Path.Combine(path, extra);
    }

    public static string PathTo(string file)
    {
        // The path is relative to Application.dataPath. An absolute file path is returned
        // unchanged by Path.Combine.
        return Path.Combine(Application.dataPath, file);
    }

    /// <summary>
    /// Reads all kinds of text in any files, logs if path is invalid.
    /// </summary>
    public static string[] ReadFile(string path)
    {
        // Returns null when the file cannot be opened, after logging why. Empty lines are dropped,
        // so indexes do not match the file's line numbers.
        Queue<string> temp = new Queue<string>();
        StreamReader reader = null;
        string[] returnArray = null;
        try
        {
            // Only the three caught exceptions are logged. Any other exception propagates after
            // the finally block runs.
            reader = new StreamReader(path);
        }
        catch (UnauthorizedAccessException)
        {
            Logger.Add("Access is denied: " + path);
        }
        catch (PathTooLongException)
        {
            Logger.Add("Path Exceeds 259 characters: " + path);
        }
        catch (FileNotFoundException)
        {
            Logger.Add("File not found: " + path);
        }
        finally
        {
            // Reading happens in finally. If opening failed, reader is still null and nothing is
            // read.
            if (reader != null)
            {
                string str;
                while ((str = reader.ReadLine()) != null)
                {
                    if (str.Length > 0)
                    {
                        temp.Enqueue(str);
                    }
                }
                reader.Close();
                // The queue keeps the file order when lines are copied into the array.
                returnArray = new string[temp.Count];
                int x = 0;

                while (temp.Count > 0)
                {
                    returnArray[x++] = temp.Dequeue();
                }
            }
        }
        return returnArray;
    }

    /// <summary>
    /// Overwrites the file if it exist, otherwise creates a new one.
    /// </summary>
    public static void OverwriteFile(string path, string[] data)
    {
        WriteFile(path, data, false);
    }

    /// <summary>
    /// Adds lines to a file, if its empty, it will treat it like an overwrite
    /// </summary>
    public static void AddToFile(string path, string[] data)
    {
        WriteFile(path, data, true);
    }

    static void WriteFile(string path, string[] data, bool append)
    {
        StreamWriter writer = null;
        try
        {
            // With append false, an existing file is replaced. With append true, the file is
            // created if it is missing.
            writer = new StreamWriter(path, append);
        }
        catch (PathTooLongException)
        {
            Logger.Add("Path is too long");
        }
        catch (UnauthorizedAccessException)
        {
            Logger.Add("Access is denied.");
        }
        finally
        {
            if (writer != null)
            {
                // Every line except the last is followed by a newline, so {"a","b"} writes "a", a
                // newline, then "b". An append to a file with lines starts on a new line.
                if (append && writer.BaseStream.Length > 0)
                {
                    writer.WriteLine();
                }
                for (int i = 0; i < data.Length; i++)
                {
                    if (i <= data.Length - 2)
                    {
                        writer.WriteLine(data[i]);
                    }
                    else
                    {
                        writer.Write(data[i]);
                    }
                }
                writer.Close();
            }
        }
    }

    /// <summary>
    /// Takes in a bytes array and writes it to a file
    /// </summary>
    public static void ByteArrToFile(string path, byte[] data)
    {
        FileStream outStream = null;
        try
        {
            // FileMode.Create truncates an existing file.
            outStream = new FileStream(path, FileMode.Create, FileAccess.Write);
        }
        finally
        {
            // A failed open leaves no stream, and its exception goes on to the caller.
            if (outStream != null)
            {
                outStream.Write(data, 0, data.Length);
                outStream.Close();
            }
        }
    }

    /// <summary>
    /// Converts from a byte array from file to a byte array object.
    /// </summary>
    public static byte[] ByteArrFromFile(string path)
    {
        FileStream inStream = null;
        byte[] array = null;
        try
        {
            inStream = File.OpenRead(path);
        }
        finally
        {
            // A failed open leaves no stream, and its exception goes on to the caller.
            if (inStream != null)
            {
                array = new byte[inStream.Length];
                // The file length must fit in an int, because Convert.ToInt32 throws for larger
                // values.
                inStream.Read(array, 0, Convert.ToInt32(inStream.Length));
            }
        }
        inStream.Close();
        return array;
    }

    /// <summary>
    /// Deletes the file if we have access to it, also checks if the file exists
    /// </summary>
    public static void DeleteFile(string path)
    {
        // A missing file is skipped without logging. Only a denied access is logged.
        if (File.Exists(path))
        {
            try
            {
                File.Delete(path);
            }
            catch (UnauthorizedAccessException)
            {
                Logger.Add("Access is denied.");
            }
        }
    }
}
