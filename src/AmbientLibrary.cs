/*
 * Maps names to ambient audio clips. Awake copies the inspector array into a dictionary once, and
 * GetClipFromName looks clips up there, returning null for an unknown name.
 */
using System.Collections.Generic;
using UnityEngine;

public class AmbientLibrary : MonoBehaviour
{
    public AmbientGroup[] ambientGroups;

    private Dictionary<string, AudioClip> groupDictionary = new Dictionary<string, AudioClip>();

    private void Awake()
    {
        foreach (var ambientGroup in ambientGroups)
        {
            // Dictionary.Add throws on a repeated key, so each group needs a distinct name.
            groupDictionary.Add(ambientGroup.name, ambientGroup.clip);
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
    public class AmbientGroup
    {
        public string name;
        public AudioClip clip;
    }
}
