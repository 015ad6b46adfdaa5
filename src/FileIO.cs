using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// The bare-basics of file IO with everything you need to use stream readers/writers. <para>
/// This version is no longer used.</para>
/// </summary>

public class FileIO 
{
    /// <summary>
    /// The flag and the message are set together by the ErrorMsg setter and cleared together by its
    /// getter.
    /// </summary>
    bool error = false;
    string errorMessage = string.Empty;

    /// <summary>
    /// My own monitoring troubleshooting thing.
    /// </summary>
    public bool Error
    {
        get { return error; }
    }

    /// <summary>
    /// My own monitoring troubleshooting thing.
    /// </summary>
    public string ErrorMsg
    {
        // Reading the message clears both it and Error, so check Error first and read the message
        // only once.
        get { string tempErrMsg = errorMessage; errorMessage = string.Empty; error = false; return tempErrMsg; }
        // Setting a message raises Error. A later failure overwrites any message that has not been
        // read.
        set { errorMessage = value; error = true; }
    }

    /// <summary>
    /// Gets the current name of the application.
    /// </summary>
    public string ApplicationName
    {
        get
        {
            // Takes the second-to-last segment of dataPath split on '/'. For example,
            // "/Projects/Run/Assets" gives "Run".
            string[] split = Application.dataPath.Split("/"[0]);
            return split[split.Length - 2];
        }
    }

    /// <summary>
    /// Returns true if the directory exists
    /// </summary>
    public bool CheckDirectory (string path)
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
    public bool CheckFile(string path)
    {
        if (File.Exists(path))
        {
            return true;
        }
        return false;
    }

    void CreateDirectory(string path)
    {
        Directory.CreateDirectory(path);
    }

    /// <summary>
    /// Returns the combined path of two strings
    /// </summary>
    public string CombineDirectory(string path, string extra)
    {
        return Path.Combine(path, extra);
    }

    /// <summary>
    /// Reads all kinds of text in any files, Sets error to true if path is invalid.
    /// </summary>
    public string[] ReadFile(string path)
    {
        // Returns null when the file cannot be opened, with ErrorMsg set. Empty lines are dropped,
        // so indexes do not match the file's line numbers.
        Queue<string> temp = new Queue<string>();
        StreamReader reader = null;
        string[] returnArray = null;
        try
        {
            // Only the three caught exceptions set ErrorMsg. Any other exception propagates after
            // the finally block runs.
            reader = new StreamReader(path);
        }
        catch (UnauthorizedAccessException)
        {
            ErrorMsg = "Access is denied.";
        }
        catch (PathTooLongException)
        {
            ErrorMsg = "Path Exceeds 259 characters.";
        }
        catch (FileNotFoundException)
        {
            ErrorMsg = "File not found: " + path;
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
    /// Error will be set to true if the file can't be created/found
    /// </summary>
    public void OverwriteFile(string path, string[] data)
    {
        WriteFile(path, data, false);
    }

    /// <summary>
    /// Adds lines to a file, if its empty, it will treat it like an overwrite
    /// Error will be set to true if the file can't be created/found
    /// </summary>
    public void AddToFile(string path, string[] data)
    {
        WriteFile(path, data, true);
    }

    void WriteFile(string path, string[] data, bool append)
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
            ErrorMsg = "Path is too long";
        }
        catch (UnauthorizedAccessException) 
        {
            ErrorMsg = "Access is denied.";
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
    public void ByteArrToFile(string path, byte[] data)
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
    public byte[] ByteArrFromFile(string path)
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
    public void DeleteFile(string path)
    {
        // A missing file is skipped without setting an error. Only a denied access sets ErrorMsg.
        if (File.Exists(path))
        {
            try
            {
                File.Delete(path);
            }
            catch (UnauthorizedAccessException)
            {
                ErrorMsg = "Access is denied.";
            }
        }
    }
}
