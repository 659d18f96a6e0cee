/*
 * Deletes the application's temporary cache directory, trying up to three strategies in turn until
 * one of them finishes without throwing. The first deletes the whole directory in one recursive
 * call, the second moves it to a generated path and deletes it there, and the third removes
 * entries one by one, logging and skipping any that fail.
 */
using System;
using System.IO;
using UnityEngine;

public static class CacheUtil
{
    public static void DeleteCache()
    {
        DeleteCacheDirectory();
    }

    private static void DeleteCacheDirectory()
    {
        // Each failure is logged as an error and the next action is tried; the loop stops after
        // the first action that returns normally. If all three throw, the method still returns
        // normally.
        var actions = new Action[] { DeleteCacheDirectory_Direct, DeleteCacheDirectory_Move, DeleteCacheDirectory_File };
        for (int i = 0; i < actions.Length; i++)
        {
            try
            {
                actions[i]();
            }
            catch (Exception e)
            {
                ExceptionDebugger.DetectUnsupportedException(e);
                Logging.Error("cache", e.Message);
                continue;
            }
            break;
        }
    }
    
    private static void DeleteCacheDirectory_Direct()
    {
        string path = UnityEngine.Application.temporaryCachePath;
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }

    private static void DeleteCacheDirectory_Move()
    {
        string path = UnityEngine.Application.temporaryCachePath;
        if (Directory.Exists(path))
        {
            string temporaryDirectoryToBeDeleted = GenerateTemporaryPathToBeDeleted();
            Directory.Move(path, temporaryDirectoryToBeDeleted);
            Directory.Delete(temporaryDirectoryToBeDeleted, true);
        }
    }

    /// <summary>
    /// The suffix joins the elapsed game time in milliseconds and two random integers from 0 to
    /// 999, separated by underscores.
    /// </summary>
    private static string GenerateTemporaryPathToBeDeleted()
    {
        // 一意になるように適当なサフィックスを用意する
        string randomSuffix = Convert.ToString(UnityEngine.Time.time * 1000) + "_" + UnityEngine.Random.Range(0, 1000) + "_" + UnityEngine.Random.Range(0, 1000);
        return Path.Combine(UnityEngine.Application.temporaryCachePath, randomSuffix);
    }

    private static void DeleteCacheDirectory_File()
    {
        string path = UnityEngine.Application.temporaryCachePath;
        if (Directory.Exists(path))
        {
            TryDeleteRecursively(path);
        }
    }

    /// <summary>
    /// Removes a named subdirectory of the cache with the same best-effort deletion, and does
    /// nothing when it does not exist.
    /// </summary>
    private static void DeleteCacheDirectory(string name)
    {
        string path = UnityEngine.Application.temporaryCachePath + "/" + name;
        if (Directory.Exists(path))
        {
            TryDeleteRecursively(path);
        }
    }

    /// <summary>
    /// Deletes a named file directly under the cache directory if it exists; unlike the directory
    /// helpers, it does not catch a failure.
    /// </summary>
    private static void DeleteCacheFile(string name)
    {
        string path = UnityEngine.Application.temporaryCachePath + "/" + name;
        if(File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Deletes the files, then the subdirectories, then the directory itself, each inside its own
    /// try, so one failing entry only logs a warning. The final delete is not recursive, so it
    /// throws, and is logged, if anything is left. The listing calls are outside any try, so a
    /// directory that cannot be listed throws to the caller.
    /// </summary>
    private static void TryDeleteRecursively(string path)
    {
        string[] childPaths = Directory.GetFiles(path);
        string[] childDirs = Directory.GetDirectories(path);

        foreach (string childPath in childPaths)
        {
            try
            {
                File.Delete(childPath);
            }
            catch (Exception e)
            {
                ExceptionDebugger.DetectUnsupportedException(e);
                Logging.Warning("cache", e.Message);
            }
        }

        foreach (string childDir in childDirs)
        {
            try
            {
                TryDeleteRecursively(childDir);
            }
            catch (Exception e)
            {
                ExceptionDebugger.DetectUnsupportedException(e);
                Logging.Warning("cache", e.Message);
            }
        }

        try
        {
            Directory.Delete(path, false);
        }
        catch (Exception e)
        {
            ExceptionDebugger.DetectUnsupportedException(e);
            Logging.Warning("cache", e.Message);
        }
    }
}
