// Plain stand-in for UnityEngine.EventSystems: EventSystem, pointer event data, raycast results and
// the handler interfaces. Pointer input comes from the host (SimulateClick, SimulateDrag,
// PointerTarget); events reach handlers as Unity's ExecuteEvents does.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    /// <summary>
    /// A raycaster module; eventCamera is the camera its screen points belong to (null: overlay).
    /// </summary>
    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public BaseRaycaster module;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }

        public Camera pressEventCamera => pointerPressRaycast.module != null ? pointerPressRaycast.module.eventCamera : null;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>
        /// Stand-in only: the object under the pointer, set and cleared by the host; RaycastAll
        /// reports it while it is set and active.
        /// </summary>
        public GameObject PointerTarget { get; set; }

        protected override void Awake()
        {
            if (current == null)
            {
                current = this;
            }
        }

        protected override void OnEnable()
        {
            current = this;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (PointerTarget != null && PointerTarget.activeInHierarchy)
            {
                raycastResults.Add(Raycast(PointerTarget));
            }
        }

        /// <summary>
        /// Stand-in only: a left click on target: pointer down, up and click, each to the handlers
        /// of the first object from target up that has any.
        /// </summary>
        public void SimulateClick(GameObject target)
        {
            PointerTarget = target;
            if (!isActiveAndEnabled || target == null || !target.activeInHierarchy)
            {
                return;
            }

            var data = new PointerEventData(this);
            data.position = ScreenPoint(target);
            data.pointerCurrentRaycast = data.pointerPressRaycast = Raycast(target);
            ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            ExecuteHierarchy<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            ExecuteHierarchy<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        /// <summary>
        /// Stand-in only: drags the handler found from `from` up onto `to`: begin drag, drag, end drag
        /// (pointerCurrentRaycast.gameObject = to, PointerTarget = to meanwhile), then drop on to.
        /// </summary>
        public void SimulateDrag(GameObject from, GameObject to)
        {
            if (!isActiveAndEnabled || from == null || !from.activeInHierarchy)
            {
                return;
            }

            var dragged = GetEventHandler<IBeginDragHandler>(from) ?? GetEventHandler<IDragHandler>(from);
            if (dragged == null)
            {
                return;
            }

            var previous = PointerTarget;
            PointerTarget = from;
            var data = new PointerEventData(this);
            data.position = ScreenPoint(from);
            data.pointerCurrentRaycast = data.pointerPressRaycast = Raycast(from);
            try
            {
                Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
                PointerTarget = to;
                var end = to != null ? ScreenPoint(to) : data.position;
                data.position = end;
                data.pointerCurrentRaycast = to != null ? Raycast(to) : default(RaycastResult);
                Execute<IDragHandler>(dragged, h => h.OnDrag(data));
                Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
                if (to != null && to.activeInHierarchy)
                {
                    ExecuteHierarchy<IDropHandler>(to, h => h.OnDrop(data));
                }
            }
            finally
            {
                PointerTarget = previous;
            }
        }

        private static RaycastResult Raycast(GameObject go)
        {
            return new RaycastResult { gameObject = go, module = go.GetComponentInParent<BaseRaycaster>() };
        }

        /// <summary>
        /// Where the object is on the screen, through the camera of its raycaster (none: overlay).
        /// </summary>
        private static Vector2 ScreenPoint(GameObject go)
        {
            var raycaster = go.GetComponentInParent<BaseRaycaster>();
            var camera = raycaster != null ? raycaster.eventCamera : Camera.main;
            var world = go.transform.position;
            return camera != null ? (Vector2)camera.WorldToScreenPoint(world) : new Vector2(world.x, world.y);
        }

        private static bool ShouldSend(Component component)
        {
            return component is Behaviour behaviour ? behaviour.isActiveAndEnabled : component.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Calls every active and enabled T handler on target; false when it has none.
        /// </summary>
        private static bool Execute<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            if (target == null)
            {
                return false;
            }

            var handled = false;
            foreach (var component in target.GetComponents<Component>())
            {
                if (component is T handler && ShouldSend(component))
                {
                    handled = true;
                    try
                    {
                        call(handler);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }

            return handled;
        }

        private static GameObject GetEventHandler<T>(GameObject root) where T : class, IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
            {
                foreach (var component in t.GetComponents<Component>())
                {
                    if (component is T && ShouldSend(component))
                    {
                        return t.gameObject;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// As ExecuteEvents.ExecuteHierarchy: the first object from root up with a T handler gets it.
        /// </summary>
        private static GameObject ExecuteHierarchy<T>(GameObject root, Action<T> call) where T : class, IEventSystemHandler
        {
            var handler = GetEventHandler<T>(root);
            return Execute(handler, call) ? handler : null;
        }
    }
}
