/*
 * Keeps one registered object per ObjectInstanceEnum value in a static table that outlives scene
 * loads, and GetByType fetches it. A newcomer takes the entry when the entry is free or its object
 * has been destroyed; later duplicates destroy themselves. A per-type condition can also remove an
 * object on Awake, and OnDisable unregisters entries that are not persistent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectInstance : MonoBehaviour
{
    private static Dictionary<Enum.ObjectInstanceEnum, ObjectInstance> Instances = new Dictionary<Enum.ObjectInstanceEnum, ObjectInstance>();

    [SerializeField]
    private Enum.ObjectInstanceEnum objectInstanceType;

    [SerializeField]
    private bool isDontDestroyOnLoad;

    [Header("Custom condition")]
    [SerializeField]
    private ItemAbstractObject gitare;

    private void Awake()
    {
        if (IsNeedDisableByType(objectInstanceType))
        {
            Destroy(gameObject);
        }

        if (!Instances.ContainsKey(objectInstanceType))
        {
            Instances.Add(objectInstanceType, this);
        }
        else if (Instances[objectInstanceType] == null)
        {
            // A destroyed Unity object compares equal to null, so an entry left behind by a
            // destroyed object is replaced.
            Instances[objectInstanceType] = this;
        }
        else if (Instances[objectInstanceType] != this)
        {
            Destroy(gameObject);
        }

        if (isDontDestroyOnLoad)
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    public static ObjectInstance GetByType(Enum.ObjectInstanceEnum type)
    {
        if (!Instances.ContainsKey(type))
        {
            return null;
        }

        return Instances[type];
    }

    private bool IsNeedDisableByType(Enum.ObjectInstanceEnum objectType)
    {
        // Without the settings or player singletons the condition cannot be checked, so the object
        // is kept.
        if (GameSettings.Instance == null || PlayerInstance.Instance == null)
        {
            return false;
        }

        if (objectType == Enum.ObjectInstanceEnum.Gitare)
        {
            // The Gitare object is kept only while the Bard's stage is BardWaitGitare and the
            // player does not yet carry the gitare item.
            if (GameSettings.Instance.GetActualNpcStage(VillagerType.Bard) != NPCStage.BardWaitGitare ||
                PlayerInstance.Instance.PlayerInventoryNew.IsExistItemByGuid(gitare))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Entries marked as DontDestroyOnLoad keep their registration when disabled; a destroyed
    /// duplicate leaves the original's entry alone.
    /// </summary>
    private void OnDisable()
    {
        if (Instances.ContainsKey(objectInstanceType) && Instances[objectInstanceType] == this && !isDontDestroyOnLoad)
        {
            Debug.Log("OnDestroy: " + gameObject.name);
            Instances.Remove(objectInstanceType);
        }
    }
}
