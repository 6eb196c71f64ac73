/*
 * Static logging methods that accept any message object and produce no output.
 */
using UnityEngine;

public class TLog
{
    public static void Log(object msg)
    {
    }

    public static void LogError(object msg)
    {
    }

    public static void LogWarning(object msg)
    {
    }
}
