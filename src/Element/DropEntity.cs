/*
 * Event payload holding an enemy type and a 2D position, both fixed in the constructor and exposed
 * only through getters.
 */
using Enum;
using UnityEngine;

namespace Element
{
    public class DropEntity
    {
        private EnemyTypeEnum enemyType;
        private Vector2 position;

        public DropEntity(EnemyTypeEnum enemyType, Vector2 position)
        {
            this.enemyType = enemyType;
            this.position = position;
        }

        public EnemyTypeEnum EnemyType => enemyType;

        public Vector2 Position => position;
    }
}
