/*
 * Maps names to music clips. Awake fills a dictionary from the inspector array once, and
 * GetClipFromName returns the clip, or null for an unknown name.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicLibrary : MonoBehaviour
{
    public MusicGroup[] musicGroups;

    private Dictionary<string, AudioClip> groupDictionary = new Dictionary<string, AudioClip>();

    private void Awake()
    {
        foreach (var musicGroup in musicGroups)
        {
            // Add throws on a repeated key, so names must be unique.
            groupDictionary.Add(musicGroup.name, musicGroup.clip);
        }
    }

    public AudioClip GetClipFromName(string name)
    {
        if (groupDictionary.ContainsKey(name))
        {
            return groupDictionary[name];
        }

        return null;
    }

    [System.Serializable]
    public class MusicGroup
    {
        public string name;
        public AudioClip clip;
    }
}
