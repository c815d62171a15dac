/*
 * Event payload wrapping one enemy type, set once in the constructor.
 */
using Enum;

namespace Element
{
    public class EnemyEntity
    {
        private EnemyTypeEnum enemyType;

        public EnemyEntity(EnemyTypeEnum enemyType)
        {
            this.enemyType = enemyType;
        }

        public EnemyTypeEnum EnemyType => enemyType;
    }
}
