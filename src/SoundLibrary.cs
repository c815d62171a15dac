/*
 * Maps each sound type to a set of clips, filled once in Awake. GetClipFromName returns a random
 * clip of that type, or null when the type has no group.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundLibrary : MonoBehaviour
{
    public SoundGroup[] soundGroups;

    private Dictionary<Enum.SoundTypeEnum, AudioClip[]> groupDictionary = new Dictionary<Enum.SoundTypeEnum, AudioClip[]>();

    private void Awake()
    {
        foreach (var soundGroup in soundGroups)
        {
            groupDictionary.Add(soundGroup.name, soundGroup.clip);
        }
    }

    public AudioClip GetClipFromName(Enum.SoundTypeEnum soundType)
    {
        if (groupDictionary.ContainsKey(soundType))
        {
            var sounds = groupDictionary[soundType];
            // The integer Random.Range excludes its upper bound, so three clips give index 0, 1 or
            // 2.
            return sounds[Random.Range(0, sounds.Length)];
        }
        
        return null;
    }

    [System.Serializable]
    public class SoundGroup
    {
        public Enum.SoundTypeEnum name;
        public AudioClip[] clip;
    }
}
