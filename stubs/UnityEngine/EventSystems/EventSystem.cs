// Stand-in for UnityEngine.EventSystems (UIBehaviour, PointerEventData, the handler interfaces, and the input
// module's dispatch) (Unity engine, not rebuilt here).
// Host API (the pointer is at Input.mousePosition; handlers run only on enabled behaviours of active objects):
//   EventSystem.Click(target, button)  OnPointerClick on the first object from target up its parents that has a
//                                      handler (pointerClick = that object, pointerEnter = target).
//   EventSystem.Enter(target)          OnPointerExit on previously hovered objects not above target, then
//                                      OnPointerEnter on target and each parent not yet hovered (pointerEnter = target).
//   EventSystem.Exit(target)           OnPointerExit on target and each of its parents (pointerEnter = target); hover cleared.
//   EventSystem.Drag(from, to)         pointerDrag = first object from `from` up with an IDragHandler; on it OnBeginDrag,
//                                      OnDrag; then OnDrop on the first object from `to` up with an IDropHandler
//                                      (pointerEnter = to); then OnEndDrag on pointerDrag. Left button.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public InputButton button { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerClick { get; set; }
        public Vector2 position { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public static class EventSystem
    {
        private static List<GameObject> hovered = new List<GameObject>();

        public static void Click(GameObject target, PointerEventData.InputButton button)
        {
            var data = NewData(target, button);
            data.pointerDrag = HandlerObject<IDragHandler>(target);
            data.pointerClick = HandlerObject<IPointerClickHandler>(target);
            Execute<IPointerClickHandler>(data.pointerClick, h => h.OnPointerClick(data));
        }

        public static void Enter(GameObject target)
        {
            var chain = Chain(target);
            var data = NewData(hovered.Count > 0 ? hovered[0] : null, PointerEventData.InputButton.Left);
            foreach (var go in hovered)
                if (!chain.Contains(go)) Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            data.pointerEnter = target;
            foreach (var go in chain)
                if (!hovered.Contains(go)) Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            hovered = chain;
        }

        public static void Exit(GameObject target)
        {
            var data = NewData(target, PointerEventData.InputButton.Left);
            foreach (var go in Chain(target)) Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            hovered.Clear();
        }

        public static void Drag(GameObject from, GameObject to)
        {
            var data = NewData(from, PointerEventData.InputButton.Left);
            data.pointerDrag = HandlerObject<IDragHandler>(from);
            if (data.pointerDrag == null) return;
            Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
            Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
            data.pointerEnter = to;
            Execute<IDropHandler>(HandlerObject<IDropHandler>(to), h => h.OnDrop(data));
            Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
        }

        private static PointerEventData NewData(GameObject enter, PointerEventData.InputButton button) =>
            new PointerEventData { pointerEnter = enter, button = button, position = Input.mousePosition };

        private static List<GameObject> Chain(GameObject target)
        {
            var chain = new List<GameObject>();
            for (var t = target != null ? target.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);
            return chain;
        }

        private static List<T> Handlers<T>(GameObject go)
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (var h in go.GetComponents<T>())
                if (!(h is Behaviour b) || b.enabled) list.Add(h);
            return list;
        }

        private static GameObject HandlerObject<T>(GameObject target) =>
            Chain(target).Find(go => Handlers<T>(go).Count > 0);

        private static void Execute<T>(GameObject go, Action<T> call)
        {
            foreach (var h in Handlers<T>(go)) call(h);
        }
    }
}
