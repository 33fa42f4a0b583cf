/*
 * Appends a time-of-day-stamped line to "log.dp" in the data folder by reading the whole file and
 * writing it back, ignoring any exception.
 */
using System;
using System.IO;
using UnityEngine;

public static class Logger
{ 
    private static string path = Path.Combine(Application.dataPath, "log.dp");

    public static void Log(string text)
    {
        try
        {
            string log;
            
            if (File.Exists(path))
            {
                log = File.ReadAllText(path);
            }
            else
            {
                log = string.Empty;
            }

            // The newline goes before the entry only when the file already has text, so the first
            // line has no leading break.
            log += GetTimeWithDateTime(text, log.Length > 0);
        
            File.WriteAllText(path, log);
        }
        catch
        {
            // ignored
        }
    }

    private static string GetTimeWithDateTime(string message, bool isAppend)
    {
        return $"{(isAppend ? Environment.NewLine : string.Empty)}{DateTime.Now.TimeOfDay} {message}";
    }
}
