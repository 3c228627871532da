/*
 * Keeps a capped list of highscore entries, looked up by id. Each change ends in Sort, which
 * orders entries by their own comparison and cuts everything past capacity, so after any call the
 * list holds at most capacity entries.
 */
using System.Collections.Generic;

public class HighscoreList
{
    private int capacity;
    private List<HighscoreEntry> list;

    public HighscoreList(int capacity, ICollection<HighscoreEntry> entries)
    {
        this.capacity = capacity;
        // Capacity also presizes the list; a negative value makes the List constructor throw.
        this.list = new List<HighscoreEntry>(capacity);
        AddRange(entries);
    }

    public int Count { get { return list.Count; } }

    public void Replace(string oldID, HighscoreEntry newEntry)
    {
        // Unlike Add, the new entry goes in whatever its score, and oldID need not match
        // newEntry's id.
        if (ContainsID(oldID))
        {
            list.Remove(GetEntryFromID(oldID));
            list.Add(newEntry);
        }
        else
        {
            list.Add(newEntry);
        }
        Sort();
    }

    public void Add(HighscoreEntry entry)
    {
        if (ContainsID(entry.id))
        {
            HighscoreEntry oldEntry = GetEntryFromID(entry.id);
            // An existing id is overwritten only by a strictly higher score; an equal or lower
            // score keeps the old entry.
            if (oldEntry.score < entry.score)
            {
                list.Remove(oldEntry);
                list.Add(entry);
            }
        }
        else
        {
            list.Add(entry);
        }
        Sort();
    }

    public void AddRange(ICollection<HighscoreEntry> entries)
    {
        // Ids are not checked here, so duplicate ids from this path stay unless trimmed.
        list.AddRange(entries);
        Sort();
    }

    public HighscoreEntry[] ToArray()
    {
        return list.ToArray();
    }

    public void Sort()
    {
        list.Sort();
        if (list.Count > capacity) {
            // With capacity 10 and 12 entries, this removes indices 10 and 11, the two that sort
            // last.
            list.RemoveRange(capacity, list.Count - capacity);
        }
    }

    public HighscoreEntry GetEntryFromID(string id)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].id == id)
                return list[i];
        }
        // Returns HighscoreEntry.Empty rather than failing when nothing matches; ContainsID tells
        // the two cases apart.
        return HighscoreEntry.Empty;
    }

    public bool ContainsID(string id)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].id == id)
                return true;
        }
        return false;
    }
}
