/*
 * Event payload wrapping one villager type, set in the constructor and read-only afterwards.
 */
using Enum;

namespace Element
{
    public class VillagerTypeEntity
    {
        private VillagerType villagerType;

        public VillagerTypeEntity(VillagerType villagerType)
        {
            this.villagerType = villagerType;
        }

        public VillagerType VillagerType => villagerType;
    }
}
