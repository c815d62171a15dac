// Stand-in for UnityEngine.Renderer, SpriteRenderer and Sprite (Unity engine, not rebuilt here). Nothing is drawn.
// A renderer counts as visible while it is enabled, its object active, and a 1x1 square at its position overlaps the
// view of an enabled camera; changes send OnBecameVisible/OnBecameInvisible to its object.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) => this.name = name;
    }

    public class Renderer : Component
    {
        static HashSet<Renderer> _visible = new(ReferenceEqualityComparer.Instance);

        public bool enabled { get; set; } = true;
        public bool isVisible => _visible.Contains(this);

        internal static void UpdateVisibility()
        {
            var views = LiveComponents.Of<Camera>().Where(c => c.enabled).Select(c => c.ViewRect).ToList();
            var now = LiveComponents.Of<Renderer>().Where(r => r.enabled && views.Any(v =>
            {
                var p = r.transform.position;
                return p.x + 0.5f >= v.xMin && p.x - 0.5f <= v.xMax && p.y + 0.5f >= v.yMin && p.y - 0.5f <= v.yMax;
            })).ToHashSet<Renderer>(ReferenceEqualityComparer.Instance);
            var was = _visible;
            _visible = now;
            foreach (var r in was.Where(r => !now.Contains(r) && r != null && r.gameObject.activeInHierarchy).ToList())
                r.gameObject.SendMessageToBehaviours("OnBecameInvisible");
            foreach (var r in now.Where(r => !was.Contains(r)).ToList())
                if (r != null && r.gameObject.activeInHierarchy) r.gameObject.SendMessageToBehaviours("OnBecameVisible");
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }
}
