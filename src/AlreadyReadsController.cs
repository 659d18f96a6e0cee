/*
 * Keeps a set of (class name, id) pairs marking what has already been read, and stores it in
 * PlayerPrefs under one key as JSON. Initialize loads any saved list into the set, Add and
 * Contains work on the set only, and Save writes the whole set back when the application pauses or
 * quits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President;
using UnityEngine;

public class AlreadyReadsController : Singleton<AlreadyReadsController>
{
    public static readonly string ALREADY_READS_KEY = "ALREADY_READS_KEY";

    protected override void Initialize()
    {

	
        Debug.LogWarning(PlayerPrefs.GetString(ALREADY_READS_KEY, "[]"));

        // With no saved value the default "{}" gives a model whose entries is null, so the method
        // returns and leaves the set empty.
        var a =
           	President.Serializer.jsonSerializer.Deserialize<EntryListModel>(
            PlayerPrefs.GetString(ALREADY_READS_KEY, "{}"));

        if (a.entries == null)
        {
            return;
        }

        foreach (var entry in a.entries)
        {
            collection.Add(entry);
        }
    }

    /// <summary>
    /// The comparer makes membership depend on the key and value contents, so a fresh Entry built
    /// in Contains matches one added earlier or loaded from storage.
    /// </summary>
    HashSet<Entry> collection = new HashSet<Entry>(new EntryComparer());

    public void Add(string className, int id)
    {
        // A duplicate pair is absorbed by the set, so the saved list never holds the same pair
        // twice.
        collection.Add(new Entry() {key = className, value = id});
    }

    public bool Contains(string className, int id)
    {
        return collection.Contains(new Entry() {key = className, value = id});
    }


    private void Save()
    {
        // The set has no fixed order, so the saved list order can differ between saves.
        var entries = collection.ToList();

        var sj = President.Serializer.jsonSerializer.Serialize(
            new EntryListModel() { entries = entries });

        Debug.Log(sj);
        PlayerPrefs.SetString(ALREADY_READS_KEY, sj);
        PlayerPrefs.Save();
    }

    void OnApplicationPause(bool pause)
    {
        Save();
    }
    void OnApplicationQuit()
    {
        Save();
    }

    [Serializable]
    public class Entry
    {
        public string key;
        public int value;
    }

    private class EntryComparer : IEqualityComparer<Entry>
    {
        public bool Equals(Entry a,Entry b)
        {
            return a.key.Equals(b.key) && a.value.Equals(b.value);
        }

        public int GetHashCode(Entry a)
        {
            // Equal entries have equal keys and values, so summing their hashes gives equal
            // results, as the set requires.
            return a.key.GetHashCode() + a.value.GetHashCode();
        }

    }
 
    public struct EntryListModel
    {
        public List<Entry> entries;
    }
}
