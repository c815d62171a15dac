using System.Collections.Generic;
using System.Linq;
using Element;
using NewInventorySystem;
using Quests.BanditsQuest;
using UnityEngine;

namespace SaveSystem
{
    /// <summary>
    /// Player's part of the save, kept on the persistent hero: stats with the save version, quests,
    /// buffs, inventory slots, coins and the companions following the hero. Written on quit like
    /// GameSettings (never during the prologue) and read back once on start.
    /// </summary>
    public class PlayerSaveSystem : MonoBehaviour, ILifeSaveSystem
    {
        /// <summary>
        /// Version 1 saves get their skill points rebuilt by PlayerStats.MigrationSave.
        /// </summary>
        private const int SaveVersion = 2;

        [Tooltip("Спутники, которые следуют за игроком")]
        [SerializeField] private List<VillagerType> companions = new List<VillagerType>();

        /// <summary>
        /// Runs in Start rather than Awake: loading needs DataBase.Instance and PlayerInstance.Instance,
        /// and a hero copy that PlayerInstance destroys must not load.
        /// </summary>
        private void Start()
        {
            if (PlayerInstance.Instance.gameObject != gameObject)
            {
                return;
            }

            Load();
        }

        /// <summary>
        /// Response to the onNewCompanionJoin event.
        /// </summary>
        public void AddCompanion(VillagerTypeEntity villagerTypeEntity)
        {
            companions.Add(villagerTypeEntity.VillagerType);
        }

        /// <summary>
        /// Response to the onNoLongerCompanion event.
        /// </summary>
        public void RemoveCompanion(VillagerTypeEntity villagerTypeEntity)
        {
            companions.Remove(villagerTypeEntity.VillagerType);
        }

        public void Load()
        {
            if (!ES3.KeyExists(KeyDataEnum.PlayerStatDataKey))
            {
                return;
            }

            var player = PlayerInstance.Instance;
            player.PlayerStats.LoadFromPlayerStatData(ES3.Load<PlayerStatData>(KeyDataEnum.PlayerStatDataKey),
                ES3.Load<int>(KeyDataEnum.SaveVersionKey));
            player.Unit.Init(player.PlayerStats.TotalHealth, player.PlayerStats.MaxMana);
            player.PlayerQuest.LoadFromQuestsData(ES3.Load<List<QuestData>>(KeyDataEnum.QuestsDataKey));
            player.BuffableEntity.LoadFromBuffsData(ES3.Load<List<BuffData>>(KeyDataEnum.BuffsDataKey));

            var slots = player.PlayerInventoryNew.AllSlots.ToList();
            var itemsData = ES3.Load<List<ItemData>>(KeyDataEnum.InventoryDataKey);
            for (var i = 0; i < itemsData.Count; i++)
            {
                LoadSlot(slots[i], itemsData[i]);
            }

            // The purse is set to the saved sum, whatever the hero started with.
            player.PlayerInventoryNew.GetCoin(player.PlayerInventoryNew.CurrentCoin);
            player.PlayerInventoryNew.AddCoin(ES3.Load<int>(KeyDataEnum.CoinsKey));

            foreach (var villagerType in ES3.Load<List<VillagerType>>(KeyDataEnum.CompanionsKey))
            {
                var companion = Instantiate(DataBase.Instance.GetCompanionByType(villagerType), transform.position,
                    Quaternion.identity);
                companion.SetPlayerAsLeader();
                DontDestroyOnLoad(companion.gameObject);
                companions.Add(villagerType);
            }
        }

        public void Save()
        {
            // Same rule as GameSettings: progress made during the prologue is never saved.
            if (GameSettings.Instance.IsTutorial())
            {
                return;
            }

            var player = PlayerInstance.Instance;
            ES3.Save(KeyDataEnum.SaveVersionKey, SaveVersion);
            ES3.Save(KeyDataEnum.PlayerStatDataKey, player.PlayerStats.MakePlayerStatDataSave());
            ES3.Save(KeyDataEnum.QuestsDataKey, player.PlayerQuest.MakeQuestsData());
            // Saving ends every buff, which is fine on quit.
            ES3.Save(KeyDataEnum.BuffsDataKey, player.BuffableEntity.MakeBuffsDataSave());
            ES3.Save(KeyDataEnum.InventoryDataKey, player.PlayerInventoryNew.AllSlots.Select(slot => new ItemData
            {
                guid = slot.Item != null ? slot.Item.GuidItem : null,
                count = slot.Count,
            }).ToList());
            ES3.Save(KeyDataEnum.CoinsKey, player.PlayerInventoryNew.CurrentCoin);
            ES3.Save(KeyDataEnum.CompanionsKey, companions);
        }

        /// <summary>
        /// Armor needs no stat update: the saved armor already counts it. A weapon slot gives its
        /// weapon back to PlayerAttack.
        /// </summary>
        private void LoadSlot(InventoryItem slot, ItemData itemData)
        {
            slot.Item = string.IsNullOrEmpty(itemData.guid) ? null : DataBase.Instance.GetItemByGuid(itemData.guid);
            slot.Count = itemData.count;
            slot.Draw();

            if (slot.Item != null && slot.TryGetComponent(out EquipmentWeaponItem weaponSlot))
            {
                PlayerInstance.Instance.PlayerStats.UpdateDoDamage(weaponSlot.WeaponInventoryType, (WeaponItem)slot.Item);
            }
        }

        private void OnApplicationQuit()
        {
            Save();
        }
    }
}
