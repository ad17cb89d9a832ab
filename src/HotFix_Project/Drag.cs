/*
 * Drag handler for the raw-material items of the development panel. On begin drag the item
 * remembers its parent (its grid cell, whose name is the cell index) and moves under the top rect,
 * keeping its world position, so it draws above the other cells. While dragging it follows the
 * pointer and lets raycasts pass through it, so the end of the drag sees what lies under it. On
 * end drag it hands itself, the object under the pointer and the original parent to
 * EventHandler.OnEndDrag; the listener (RawController) puts the item back or into its new cell.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace HotFix_Project
{
    public class Drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// 拖拽时挂载的顶层节点
        /// </summary>
        private Transform topRect;

        /// <summary>
        /// 拖拽开始前的父级
        /// </summary>
        private Transform originalParent;

        /// <summary>
        /// 拖拽时关闭射线检测，结束时才能检测到下面的格子或道具
        /// </summary>
        private CanvasGroup canvasGroup;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="topRect">拖拽时挂载的顶层节点</param>
        public void OnInit(Transform topRect)
        {
            this.topRect = topRect;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            originalParent = transform.parent;
            if (topRect != null)
            {
                transform.SetParent(topRect, true);
                transform.SetAsLastSibling();
            }

            if (canvasGroup == null)
            {
                canvasGroup = GetComponent<CanvasGroup>();
                if (canvasGroup == null)
                {
                    canvasGroup = gameObject.AddComponent<CanvasGroup>();
                }
            }

            canvasGroup.blocksRaycasts = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // The screen point is turned into a world point on the plane of the current parent, so
            // this works for both overlay and camera canvases.
            var rect = transform.parent as RectTransform;
            Vector3 worldPos;
            if (rect != null && RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, eventData.position,
                    eventData.pressEventCamera, out worldPos))
            {
                transform.position = worldPos;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Raycasts are restored before the event, since the listener may destroy this object.
            if (canvasGroup != null)
            {
                canvasGroup.blocksRaycasts = true;
            }

            EventHandler.OnEndDrag(gameObject, eventData.pointerCurrentRaycast.gameObject, originalParent);
        }
    }
}
