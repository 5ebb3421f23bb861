/*
 * Holds one name text with up to two meanings and a plural flag. Each constructor sets the text
 * and builds a fresh meanings list that skips any Meaning.nothing, and only the two overloads
 * taking a bool set plural.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class NameMeaning
{
    public string text;
    public List<Meaning> meanings;
    /// <summary>
    /// Stays false unless a bool-taking constructor sets it.
    /// </summary>
    public bool plural = false;
    bool initialized;
    public NameMeaning(string name, Meaning what1)
    {
        if (!initialized)
        {
            meanings = new List<Meaning>();
            initialized = true;
        }
        text = name;
        meanings = new List<Meaning>();
        // Meaning.nothing is never stored, so a name given only nothing ends up with an empty
        // meanings list.
        if (what1 != Meaning.nothing) meanings.Add(what1);
    }

    public NameMeaning(string name, Meaning what1, Meaning what2)
    {
        if (!initialized)
        {
            meanings = new List<Meaning>();
            initialized = true;
        }
        text = name;
        meanings = new List<Meaning>();
        if (what1 != Meaning.nothing) meanings.Add(what1);
        if (what2 != Meaning.nothing) meanings.Add(what2);
    }


    public NameMeaning(string name, Meaning what1, bool isPlural)
    {
        if (!initialized)
        {
            meanings = new List<Meaning>();
            initialized = true;
        }
        text = name;
        meanings = new List<Meaning>();
        if (what1 != Meaning.nothing) meanings.Add(what1);
        plural = isPlural;
    }

    public NameMeaning(string name, Meaning what1, Meaning what2, bool isPlural)
    {
        if (!initialized)
        {
            meanings = new List<Meaning>();
            initialized = true;
        }
        text = name;
        meanings = new List<Meaning>();
        if (what1 != Meaning.nothing) meanings.Add(what1);
        if (what2 != Meaning.nothing) meanings.Add(what2);
        plural = isPlural;
    }
}
