/*
 * Drives the main orthographic camera: it turns mouse or touch input into horizontal drags,
 * inertial glides and world clicks, follows an entity when one is set, and jumps or tweens between
 * the hall and outdoor regions. SetCameraRange turns the current floor sprite and the camera's
 * current orthographic size into x bounds stored in the two corner fields. SetCameraPos,
 * CameraLearpMove and the drag code all clamp against those bounds, so the size must be set before
 * the range is computed. Update handles input first, then either follow or inertia. The
 * openCameraLearpMove flag is cleared while a DOTween move runs, which blocks scene changes and
 * inertia until the tween completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using HotFix_Project;
using System.Collections.Generic;

namespace HotFix_Project
{
    /// <summary>
    /// 用于观测游戏状态的类, 其实主要是相机管理类, 用来操作相机.
    /// </summary>
    public class CameraMgr : BaseMgr
    {
        /// <summary>
        /// 主相机
        /// </summary>
        private Transform cameraTra; //camera transform
        /// <summary>
        /// Bounds for the camera centre, not for the ground edges; only the x parts are used for
        /// clamping, and both corners are set by SetCameraRange.
        /// </summary>
        private Vector2 CameraleftTopCorner; //相机左上角
        private Vector2 CamerarightBottomCorner; //相机右下角
        private float speed; //相机的速度
        private SpriteRenderer render; //ground的贴图渲染
        private SceneType _cameraRegion; //level camera can take photos --outdoor /hall
        private Camera mainCamera; //主相机
        private Camera _uiCamera ; //ui相机
        
        //触摸输入

        private bool inLerping = false; //是否处于缓动状态
        /// <summary>
        /// Signed inertia speed in screen pixels, started at 0.2 of the release drag's x and
        /// decayed toward zero by MLerp.
        /// </summary>
        private float lerpspeed; //缓动速度
        /// <summary>
        /// Decay of lerpspeed per second; with a starting speed of 60 the glide lasts 0.6 seconds.
        /// </summary>
        private float deceleration = 100f; //减速度
        /// <summary>
        /// Decided once a press has moved more than 50 pixels and cleared to 0 on release; 0 means
        /// no axis has been chosen yet.
        /// </summary>
        private int moveLock = 0; //移动锁,为1时锁定水平移动,为2时锁定垂直移动
        private BaseEntity cameraFollowTarget; //相机跟随目标
        private Vector2 newStartPos; //上一帧的触摸位置，拖动相机时按帧间位移移动
        private Vector2 startPos; //触摸起始位置
        private Vector2 endPos; //触摸终点位置
        private Vector2 diff; //触摸滑动方向和距离
        private RaycastHit2D hit; //触摸射线
        /// <summary>
        /// Collider under the pointer at press time; a click event is raised for an object only
        /// when the release lands on this same collider.
        /// </summary>
        private RaycastHit2D startHit; //触摸射线

        //ui拖动相机
        /// <summary>
        /// 主相机箭头识别值
        /// </summary>
        private int leftOrRightArrow = -1;

        /// <summary>
        /// 拖动相机开启允许值
        /// </summary>
        private bool openCameraLearpMove = true;

        /// <summary>
        /// 拖动相机参数
        /// </summary>
        private float dragFactor = 0.002f;

        //输入变量
        private bool _enableInput; //是否允许输入

        /// <summary>
        /// Click effect prefab taken from the asset cache at construction and instantiated by
        /// ShowClickParticle.
        /// </summary>
        private GameObject _clickEffect;
        private Vector2 lastHallPos = new Vector3(0, 0, -10); //上一个大厅的位置

        //保存进入Panel view之前的Camera位置
        private Vector3 _beforeEnterPanelViewPos;
        /// <summary>
        /// Size and position saved by EnterPanelView and put back by ExitPanelView; a second
        /// EnterPanelView before exiting overwrites them.
        /// </summary>
        private float _beforeEnterPanelViewSize;

        /// <summary>
        /// Needs Camera.main and an object tagged "UICamera" to exist when the manager is built;
        /// the starting position and size match the values ChangeScene uses for the hall.
        /// </summary>
        public CameraMgr(GameFacade facade) : base(facade)
        {
            mainCamera = Camera.main;
            _uiCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
            cameraTra = mainCamera.transform;
            speed = 0.0045f;
            EnableInput = true;
            _clickEffect = ResMgr.Instance.GetAssetCache<GameObject>("GUI/Eff_Dianji.prefab");

            //Initial Camera 
            cameraTra.position = new Vector3(0, 0, -10);
            mainCamera.orthographicSize = 10.5f;
        }

        /// <summary>
        /// 进入 Panel View状态：镜头逐渐移动到Panel对象附近
        /// </summary>
        /// <param name="uiPanelType"></param>
        public void EnterPanelView(UIPanelType uiPanelType)
        {
            // Saved before the switch, so this happens for every panel type, even ones whose view
            // is not changed below.
            _beforeEnterPanelViewPos = cameraTra.position; //记录当前位置
            _beforeEnterPanelViewSize = mainCamera.orthographicSize;

            // Only the Development panel has a fixed close-up view; other types leave the camera
            // where it is.
            switch (uiPanelType)
            {
                case UIPanelType.Development:
                    cameraTra.position = new Vector3(15.8f, -4.45f, -10); //设置位置
                    mainCamera.orthographicSize = 5.5f; //调整相机大小
                    break;
            }
        }

        /// <summary>
        /// 退出PanelView状态：
        /// </summary>
        /// <param name="uiPanelType"></param>
        public void ExitPanelView(UIPanelType uiPanelType)
        {
            // Restores the saved view only for Development, matching EnterPanelView.
            switch (uiPanelType)
            {
                case UIPanelType.Development:
                    cameraTra.position = _beforeEnterPanelViewPos;
                    mainCamera.orthographicSize = _beforeEnterPanelViewSize;
                    break;
            }
        }

        public void ChangeScene(SceneType sceneType)
        {
            // While a tween is running the flag is false, and the whole scene change is ignored
            // rather than queued.
            if (!openCameraLearpMove)
            {
                return;
            }

            var lastSceneType = CameraRegion; //“上一个”场景

            CameraRegion = sceneType;
            switch (sceneType)
            {
                case SceneType.OutDoor:
                    // Position and size are set first because SetCameraRange measures the view
                    // width from the current orthographic size.
                    ChangeCameraPosAndSize(new Vector3(0, -30, -10), 15f);
                    openCameraLearpMove = true;
                    SetCameraRange(sceneType);
                    break;
                case SceneType.Hall:
                    ChangeCameraPosAndSize(new Vector3(0, 0, -10), 10.5f);
                    openCameraLearpMove = true;
                    SetCameraRange(sceneType);
                    break;
            }

            GameLogger.LogCyan("切换场景事件:" + sceneType + ";上一个场景" + lastSceneType);
            CameraRegion = sceneType;
        }

        /// <summary>
        /// 转换场景到指定地点
        /// </summary>
        /// <param name="sceneType">想要转换到的场景</param>
        /// <param name="x">转换结束后的位置</param>
        public void ChangeSceneByPos(SceneType sceneType, float x)
        {
            // Same guard as ChangeScene: the call is dropped while a tween holds the flag.
            if (!openCameraLearpMove)
            {
                return;
            }

            var lastSceneType = CameraRegion; //“上一个”场景

            CameraRegion = sceneType;
            switch (sceneType)
            {
                case SceneType.OutDoor:
                    // The size is set before SetCameraRange so the returned bounds fit the street
                    // zoom; the range comes back as (left x, right x).
                    mainCamera.orthographicSize = 15f; //范围按街道的相机大小计算
                    var outDoorRange = SetCameraRange(sceneType);
                    // Clamps into the range: with range (-10, 10), x = 14 becomes 10.
                    if (x > outDoorRange.y)
                    {
                        x = outDoorRange.y;
                    }

                    if (x < outDoorRange.x)
                    {
                        x = outDoorRange.x;
                    }

                    openCameraLearpMove = true;
                    EventHandler.CallButtonFadeEvent(CameraRegion, -1);
                    // Coming from another region, the camera jumps straight to x. Staying
                    // outdoors, it jumps to x = 0 and then tweens to x over half a second, with
                    // input-driven movement blocked until the tween ends.
                    ChangeCameraPosAndSize(new Vector3(lastSceneType == SceneType.OutDoor ? 0 : x, -30, -10), 15f);
                    if (lastSceneType == SceneType.OutDoor)
                    {
                        openCameraLearpMove = false;
                        mainCamera.transform.DOMoveX(x, 0.5f).OnComplete(() =>
                        {
                            openCameraLearpMove = true;
                        });
                    }

                    SetCameraRange(sceneType);

                    break;
                case SceneType.Hall:
                    mainCamera.orthographicSize = 10.5f; //范围按大厅的相机大小计算
                    // The hall range is computed before moving so that x can be clamped to it.
                    var hallRange = SetCameraRange(sceneType);
                    if (lastSceneType == SceneType.Hall)
                    {
                        openCameraLearpMove = false;

                        if (x > hallRange.y)
                        {
                            x = hallRange.y;
                        }

                        if (x < hallRange.x)
                        {
                            x = hallRange.x;
                        }

                        // Tween completion re-enables movement and sets the arrow flag from the
                        // final x: above 4.5 gives 1, below -4.5 gives 0, otherwise -1. It then
                        // raises the button fade event with that flag.
                        mainCamera.transform.DOMoveX(x, 0.5f).OnComplete(() =>
                        {
                            openCameraLearpMove = true;

                            if (mainCamera.transform.position.x > 4.5)
                            {
                                leftOrRightArrow = 1;
                            }
                            else if (mainCamera.transform.position.x < -4.5)
                            {
                                leftOrRightArrow = 0;
                            }
                            else
                            {
                                leftOrRightArrow = -1;
                            }

                            EventHandler.CallButtonFadeEvent(CameraRegion, leftOrRightArrow);
                        });
                    }
                    else
                    {
                        // Entering the hall from elsewhere jumps without a tween; SetCameraPos
                        // clamps x itself and puts y at 0.
                        SetCameraPos(x);
                        openCameraLearpMove = true;
                    }

                    break;
            }

            CameraRegion = sceneType;
        }


        /// <summary>
        /// 转换相机状态：道具模式、赛道模式...
        /// </summary>
        /// <param name="pos">相机位置</param>
        /// <param name="size">相机大小</param>
        private void ChangeCameraPosAndSize(Vector3 pos, float size)
        {
            // Sets both in one step with no tween and does not recompute the range.
            mainCamera.transform.position = pos;
            mainCamera.orthographicSize = size;
        }


        public Vector2 GetTouchPos()
        {
            // Converts endPos, the last pointer position recorded by MouseInput, rather than the
            // live pointer; after a release, endPos is reset to the press position.
            Vector2 pos = mainCamera.ScreenToWorldPoint(endPos);
            GameLogger.LogCyan(pos);
            return pos;
        }


        public BaseEntity CameraFollowTarget
        {
            get { return cameraFollowTarget; }
            set { cameraFollowTarget = value; }
        }


        public Camera UICamera
        {
            get { return _uiCamera; }
            set { _uiCamera = value; }
        }


        public SceneType CameraRegion
        {
            get { return _cameraRegion; }
            set
            {
                _cameraRegion = value;
            }
        }


        public bool EnableInput
        {
            get { return _enableInput; }
            set { _enableInput = value; }
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// 判断是否点击了Ui
        /// </summary>
        /// <param name="mousePos"></param>
        /// <returns></returns>
        private bool IsClickUI(Vector2 mousePos)
        {
            // Returns false when no EventSystem exists, so clicks are then never treated as UI.
            if (EventSystem.current != null)
            {
                PointerEventData eventData = new PointerEventData(EventSystem.current);
                eventData.position = mousePos;
                List<RaycastResult> results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, results);
                if (results.Count > 0)
                {
                    foreach (var item in results)
                    {
                        // Any hit on the "UI" layer counts; hits on other layers are ignored.
                        if (item.gameObject.layer == LayerMask.NameToLayer("UI"))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 根据场景设置相机范围
        /// </summary>
        private Vector2 SetCameraRange(SceneType sceneType)
        {
            switch (sceneType)
            {
                case SceneType.OutDoor:
                    render = GameFacade.sceneEntityMgr.GetSceneEntityByType(SceneEntityType.OutDoor_Floor).thisGO
                        .GetComponent<SpriteRenderer>();
                    break;

                case SceneType.Hall:
                    render = GameFacade.sceneEntityMgr.GetSceneEntityByType(SceneEntityType.Hall_Floor).thisGO
                        .GetComponent<SpriteRenderer>();
                    break;
            }

            // render keeps its previous value when sceneType matches neither case; the bounds come
            // back as zero only when render is null.
            if (render == null)
            {
                return Vector2.zero;
            }

            // World size of the floor is the sprite size times its local scale; parent scale is
            // not included.
            var groundWidth = render.sprite.bounds.size.x * render.transform.localScale.x;
            var groundheight = render.sprite.bounds.size.y * render.transform.localScale.y;
            // w and h are the world width and height seen by the camera, taken from opposite
            // pixel-rect corners; size 10.5 on a 16:9 screen gives h = 21 and w of about 37.3.
            var w = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelRect.xMax, mainCamera.pixelRect.yMin, 1))
                .x - mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelRect.xMin, mainCamera.pixelRect.yMax, 1))
                .x;
            var h = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelRect.xMin, mainCamera.pixelRect.yMax, 1))
                .y - mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelRect.xMax, mainCamera.pixelRect.yMin, 1))
                .y;
            // The centre may range from the floor's left edge plus half a view to its right edge
            // minus half a view, measured about world x = 0 rather than the floor's position: a
            // 60-wide floor with w = 20 gives x from -20 to 20.
            CameraleftTopCorner = new Vector2(
                0 - groundWidth / 2 - (0 - w / 2),
                0 - groundheight / 2 - (0 - h / 2));
            CamerarightBottomCorner = new Vector2(
                (groundWidth / 2) - w / 2,
                (groundheight / 2) - h / 2);
            LogUtils.Log("相机范围 w：" + w + "h：" + h);

            // Returns the x bounds packed as (min, max).
            return new Vector2(CameraleftTopCorner.x, CamerarightBottomCorner.x);
        }

        public override void Update()
        {
            base.Update();
            // Input is handled before follow or inertia, so a drag this frame is applied before
            // the glide step.
            if (EnableInput)
            {
                MouseInput();
            }

            // Inertia and the outdoor location reset run only when nothing is being followed.
            if (CameraFollowTarget != null)
            {
                MoveCameraFollow();
            }
            else
            {
                MLerp();
            }
        }

        /// <summary>
        /// 触摸拖动后的缓动
        /// </summary>
        private void MLerp()
        {
            if (inLerping)
            {
                if (lerpspeed > 0)
                {
                    // Speed moves toward zero from either sign; on the frame it crosses zero
                    // inertia ends, but that frame's leftover value is still applied once below.
                    lerpspeed -= deceleration * Time.deltaTime;
                    if (lerpspeed <= 0)
                    {
                        inLerping = false;
                    }
                }
                else
                {
                    lerpspeed += deceleration * Time.deltaTime;
                    if (lerpspeed >= 0)
                    {
                        inLerping = false;
                    }
                }

                CameraLearpMove(lerpspeed);
            }

            if (CameraRegion == SceneType.OutDoor)
            {
                // Every frame outdoors, the camera x is passed to the scene entity manager,
                // whether or not the camera moved.
                GameFacade.sceneEntityMgr.ResetLocation(cameraTra.position.x);
            }
        }

        /// <summary>
        /// 相机跟随角色移动
        /// </summary>
        private void MoveCameraFollow()
        {
            var cameraPosX = cameraTra.position.x;
            // Moves at most 1 world unit per second: at deltaTime 0.02 with the target 3 units
            // right, the camera moves 0.02 this frame. When the target is closer than that step,
            // the camera lands exactly on its x before clamping.
            var maxDistance = 1f * Time.deltaTime;
            var followTargetPosX = CameraFollowTarget.thisGO.transform.position.x;
            var distance = followTargetPosX - cameraPosX;
            var direction = distance > 0 ? 1 : -1;
            float maxMove = Mathf.Min(Mathf.Abs(distance), maxDistance);
            SetCameraPos(cameraPosX + direction * maxMove);
        }

        /// <summary>
        /// 设定相机位置
        /// </summary>
        private void SetCameraPos(float x)
        {
            // y is fixed by region here, and x is clamped to the last computed range.
            var y = _cameraRegion == SceneType.OutDoor ? -25f : 0;
            x = Mathf.Clamp(x, CameraleftTopCorner.x, CamerarightBottomCorner.x);
            cameraTra.position = new Vector3(x, y, -10);
        }

        /// <summary>
        /// 通过触摸拖动相机
        /// </summary>
        /// <param name="x"></param>
        private void CameraLearpMove(float x)
        {
            // Blocked while a scene tween runs, so inertia does not fight the tween.
            if (!openCameraLearpMove)
                return;
            // Moves opposite to the pointer's motion: a speed of 60 shifts the camera 0.12 units
            // left per frame.
            float w = mainCamera.transform.position.x - x * dragFactor;
            Vector3 pos = cameraTra.position;
            // Hitting either bound pins the camera there and stops inertia immediately.
            if (w < CameraleftTopCorner.x)
            {
                pos.x = CameraleftTopCorner.x;
                cameraTra.position = pos;

                lerpspeed = 0;
                inLerping = false;
            }
            else if (w > CamerarightBottomCorner.x)
            {
                pos.x = CamerarightBottomCorner.x;
                cameraTra.position = pos;
                lerpspeed = 0;
                inLerping = false;
            }
            else
            {
                cameraTra.position = new Vector3(w, mainCamera.transform.position.y, mainCamera.transform.position.z);
            }
        }

        private void MouseInput()
        {
            // A press over UI plays the click sound and leaves the whole method, so the previous
            // startPos is kept.
            if (Input.GetMouseButtonDown(0))
            {
                if (IsClickUI(Input.mousePosition))
                {
                    GameFacade.audioMgr.PlayUISound(AudioMgr.UICLICK_SOUND, 0.5f);
                    return;
                }

                startPos = Input.mousePosition;
                newStartPos = startPos;
                // A zero-direction ray of length 20 acts as a point query at the press position
                // against layer mask 64.
                startHit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 20,
                    64);
            }

            if (Input.GetMouseButton(0))
            {
                if (IsClickUI(Input.mousePosition))
                {
                    return;
                }

                endPos = Input.mousePosition;
                Vector2 dirVector = endPos - startPos;
                float dragDistance = dirVector.magnitude;
                // The axis is chosen once per press, after the pointer has moved more than 50
                // pixels from the start, by whichever component is larger.
                if (moveLock == 0 && dragDistance > 50f)
                {
                    if (Mathf.Abs(dirVector.x) > Mathf.Abs(dirVector.y))
                    {
                        moveLock = 1; //锁定只进行水平移动
                    }
                    else
                    {
                        moveLock = 2; //锁定只进行垂直移动
                    }
                }

                // In the hall, every held frame drags; outdoors, only a press locked to horizontal
                // movement drags.
                if (CameraRegion == SceneType.Hall
                    || (CameraRegion == SceneType.OutDoor && moveLock == 1 && dragDistance > 10))
                {
                    inLerping = false;
                    lerpspeed = 0;
                    // The drag follows the per-frame movement, not the total from the start, and
                    // any running inertia is cancelled.
                    float n = endPos.x - newStartPos.x; //上一帧到当前帧的触摸位移
                    newStartPos = endPos;
                    // Capped at 200 pixels per frame, which is at most 0.4 world units with the
                    // 0.002 drag factor.
                    if (n > 200)
                    {
                        n = 200;
                    }

                    if (n < -200)
                    {
                        n = -200;
                    }

                    float w = mainCamera.transform.position.x - n * dragFactor;
                    mainCamera.transform.position = new Vector3(w, mainCamera.transform.position.y,
                        mainCamera.transform.position.z);
                    var pos = cameraTra.position;
                    // The move is applied first and then clamped back inside the bounds.
                    if (cameraTra.position.x < CameraleftTopCorner.x)
                    {
                        pos.x = CameraleftTopCorner.x;
                    }

                    if (cameraTra.position.x > CamerarightBottomCorner.x)
                    {
                        pos.x = CamerarightBottomCorner.x;
                    }

                    cameraTra.position = pos;
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                // Total drag uses endPos from the last held frame; 50 pixels or less counts as a
                // tap and shows the click effect, even over UI.
                diff = endPos - startPos;
                if (diff.magnitude <= 50f)
                {
                    ShowClickParticle(Input.mousePosition);
                }

                // A release over UI resets the gesture state without starting inertia or a click.
                if (IsClickUI(Input.mousePosition))
                {
                    diff = Vector2.zero;
                    endPos = startPos;
                    moveLock = 0;
                    return;
                }

                endPos = Input.mousePosition;

                // Horizontal drags start inertia; a 300-pixel drag to the right gives a lerpspeed
                // of 60.
                if (moveLock == 1)
                {
                    inLerping = true;
                    lerpspeed = diff.x * 0.2f;
                }
                else
                {
                    hit = Physics2D.Raycast(mainCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 20,
                        64);
                    // Both hits on the same collider raise a click on its object; if either ray
                    // missed, the click goes to the camera object instead; two different colliders
                    // raise nothing.
                    if (hit.collider != null && startHit.collider != null)
                    {
                        if (hit.collider == startHit.collider)
                        {
                            GameLogger.Log("点击到的对象: " + hit.collider.gameObject.name);
                            EventHandler.CallClickEvent(hit.collider.gameObject);
                        }
                    }
                    else
                    {
                        EventHandler.CallClickEvent(cameraTra.gameObject);
                    }
                }

                // Gesture state is cleared for the next press.
                startHit = new RaycastHit2D();
                hit = new RaycastHit2D();
                endPos = startPos;
                moveLock = 0;
            }
        }


        private void ShowClickParticle(Vector2 screenPos)
        {
            // The effect is placed using the UI camera, with z forced to 100, and parented to the
            // canvas.
            var pos = _uiCamera.ScreenToWorldPoint(screenPos);
            pos.z = 100;
            var particleGo = Object.Instantiate(_clickEffect, GameFacade.uiMgr.CanvasTransform);
            particleGo.transform.position = pos;
        }

        public Vector3 Game2UISpace(Vector3 gamePosition)
        {
            // Converts by the offset between the two camera positions only; differences in zoom
            // are not accounted for.
            var direction = _uiCamera.transform.position - mainCamera.transform.position;
            return gamePosition + direction;
        }

        public Vector3 UI2GameSpace(Vector3 uiPosition)
        {
            // Inverse of Game2UISpace, using the opposite offset.
            var direction = mainCamera.transform.position - _uiCamera.transform.position;
            return uiPosition + direction;
        }
    }
}
