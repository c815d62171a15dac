namespace SaveSystem
{
    /// <summary>
    /// Easy Save 3 keys and the save file they are written to.
    /// </summary>
    public static class KeyDataEnum
    {
        public const string SavePath = "SaveFile.es3";
        public const string GameSettingDataKey = "GameSettingData";
        public const string SaveVersionKey = "SaveVersion";
        public const string PlayerStatDataKey = "PlayerStatData";
        public const string QuestsDataKey = "QuestsData";
        public const string BuffsDataKey = "BuffsData";
        public const string InventoryDataKey = "InventoryData";
        public const string CoinsKey = "Coins";
        public const string CompanionsKey = "Companions";
    }
}
