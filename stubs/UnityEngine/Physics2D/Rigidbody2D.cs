// Stand-in for UnityEngine.Rigidbody2D and ForceMode2D (Unity engine, not rebuilt here).
// Moved by Physics2D.Simulate on each fixed step: a pending MovePosition, else velocity. No gravity, drag or collisions.
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;

        [NonSerialized] Vector2? _moveTo;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void MovePosition(Vector2 position) => _moveTo = position;

        /// <summary>Impulse: velocity += force / mass at once; Force: over one fixed step.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);

        internal void Step(float step)
        {
            if (_moveTo is { } target)
            {
                position = target;
                _moveTo = null;
            }
            else if (velocity.x != 0f || velocity.y != 0f)
            {
                position += velocity * step;
            }
        }
    }
}
