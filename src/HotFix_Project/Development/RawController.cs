/*
 * Runs the drink-making board: a crate of numbered slots holding draggable ingredients, a short
 * row of shaker slots and a row of random taste tiles. Picking a tile spends one unit of stock and
 * turns it into a level-0 crate ingredient, after which the row shifts, refills and merges equal
 * neighbours. Drag ends arrive through EventHandler.OnEndDragEvent and move, swap or merge crate
 * ingredients, or put one into a shaker slot for MixCtrl to consume. OnInit must run before the
 * slot builders, which clone the prefabs it loads.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace HotFix_Project.Development
{
    /// <summary>
    /// Totals gathered from the shaker ingredients: their taste types plus the averaged quality and
    /// level.
    /// </summary>
    internal class AlcoholMatch
    {
        public List<TasteType> TasteTypes { get; set; }
        public int Quality { get; set; }
        public int Level { get; set; }
    }

    /// <summary>
    /// 原材料相关系统控制器；包括装载，调配，扔弃
    /// </summary>
    public class RawController
    {
        //Raw代表Food-AlocholData核心数据结构，个人标记，没有特殊含义
        /// <summary>
        /// 当前拖拽开始到结束中获取到的格子道具
        /// </summary>
        public RawItem gridRaw;
        /// <summary>
        /// 当前拖拽开始到结束中获取到的结束时碰撞体中的道具
        /// </summary>
        public RawItem endDragRaw;

        /// <summary>
        /// 蔬果箱格子组父级
        /// </summary>
        protected Transform gridParent;

        /// <summary>
        /// 味道序列格子父级
        /// </summary>
        protected Transform tasteGridParent;

        /// <summary>
        /// 调酒杯格子组父级
        /// </summary>
        protected Transform shakerGridParent;

        /// <summary>
        /// 玩家拥有的数据道具组
        /// </summary>
        protected PlayerInvertoryData PlayerInvertoryData;

        /// <summary>
        /// 基础物料道具
        /// </summary>
        private GameObject rawItem;

        /// <summary>
        /// 道具父级预制体
        /// </summary>
        private GameObject grid;

        /// <summary>
        /// 味道序列道具预制体
        /// </summary>
        private GameObject tasteItem;

        /// <summary>
        /// 基础蔬果输入属性基础值
        /// </summary>
        protected PlayerInvertoryData.Raw goods;
        /// <summary>
        /// 开发管理器
        /// </summary>
        protected DevelopmentMgr developmentMgr;

        /// <summary>
        /// 蔬果箱格子组
        /// </summary>
        protected List<GridItem> gridItemList = new List<GridItem>();
        /// <summary>
        /// 味道序列格子组
        /// </summary>
        protected List<TasteGridItem> tasteGridList = new List<TasteGridItem>();

        /// <summary>
        /// 调酒杯格子组
        /// </summary>
        protected List<GridItem> shakerGridList = new List<GridItem>();

        /// <summary>
        /// 开发中指示器
        /// </summary>
        private bool onPushing = false;

        /// <summary>
        /// Level cap for merging: two equal ingredients combine only while their level is below
        /// this, so levels 0 to 3 can merge and 4 is the highest a merge produces.
        /// </summary>
        protected int maxDevelopLevel = 4;

        public RawController(DevelopmentMgr dMgr)
        {
            this.developmentMgr = dMgr;
        }

        /// <summary>
        /// 初始化控制器
        /// </summary>
        public void OnInit()
        {
            //用于储存蔬果箱的所有基础数据列表
            PlayerInvertoryData = GameFacade.playerDataMgr.PlayerInvertoryData;

            //接受当物体被拖拽结束时的事件
            EventHandler.OnEndDragEvent += OnEndDragObj;
            //抓取对象生成物体
            rawItem = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("GUI/RawItem.prefab");
            //抓取对象生成物体
            tasteItem = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("GUI/TasteItem.prefab");

            //格子生成
            grid = UnitySingleton<ResMgr>.Instance.GetAssetCache<GameObject>("GUI/Grid.prefab");
        }

        /// <summary>
        /// 移除控制器的一些方法和监听
        /// </summary>
        public void OnDestory()
        {
            // Pairs with the subscription in OnInit; without it a controller that is no longer
            // used would keep handling drag ends.
            EventHandler.OnEndDragEvent -= OnEndDragObj;
        }

        /// <summary>
        /// 当物体被拖拽结束
        /// </summary>
        /// <param name="thisGo">当前拖拽的物体</param>
        /// <param name="endDragGo">最终碰撞停止的物体</param>
        /// <param name="originalParent">当前拖拽物体的父级</param>
        private void OnEndDragObj(GameObject thisGo, GameObject endDragGo, Transform originalParent)
        {
            // Slot indices come from GameObject names, which the slot builders set to the slot
            // number, so a cell whose name is not numeric makes int.Parse throw.
            int originalIndex = 0;
            int endPointIndex = 0;
            // Dropped on nothing: the dragged object snaps back under its original cell.
            if (endDragGo == null)
            {
                SetParentToNotDrag(thisGo.transform, originalParent);
                return;
            }
            switch (endDragGo.tag)
            {
                //拖拽到格子上，则1交换位置，2合成下一个等级
                case "Grid":
                    GameLogger.Log("当前检测到物品为格子+originalParent.name:" + originalParent.name);
                    originalIndex = int.Parse(originalParent.name);
                    endPointIndex = int.Parse(endDragGo.transform.name);
                    // When the target slot is taken, break leaves the switch and falls through to
                    // the snap-back call at the end, so the item returns to its source slot.
                    if (GetGridByPos(endPointIndex).RawItem != null) break; //格子已有道具，放回原处

                    // The item is taken out of its old slot first because AddFoodToGrid skips
                    // occupied slots and RemoveItemToGrid checks the item's stored index.
                    gridRaw = GetGridByPos(originalIndex).RawItem;
                    RemoveItemToGrid(gridRaw);
                    AddFoodToGrid(gridRaw, GetGridByPos(endPointIndex));
                    return;
                //拖拽到Raw上，如果是同种类原材料则合成
                case "Raw":
                    GameLogger.Log("当前检测到物品为Raw");
                    originalIndex = int.Parse(originalParent.name);
                    // The drop hit an ingredient, so the target slot index is read from that
                    // ingredient's parent cell.
                    endPointIndex = int.Parse(endDragGo.transform.parent.name);
                    gridRaw = GetGridByPos(originalIndex).RawItem;
                    endDragRaw = GetGridByPos(endPointIndex).RawItem;

                    if (gridRaw == null || endDragRaw == null)
                    {
                        SetParentToNotDrag(thisGo.transform, originalParent);
                        return;
                    }
                    
                    // A merge needs the same taste, level and quality and a level under the cap.
                    // For example, two level-2, quality-1 ingredients of one taste become one
                    // level-3, quality-1 ingredient; any mismatch swaps them instead.
                    if (gridRaw.RawData.TasteType == endDragRaw.RawData.TasteType && gridRaw.Level == endDragRaw.Level && gridRaw.Quality == endDragRaw.Quality&&gridRaw.Level< maxDevelopLevel)
                    {
                        OnSynthesizeNextGradeIngredients();
                    }
                    else
                    {
                        OnExchangeClick();
                    }
                    return;

                // Items already in a shaker are retagged Shaker by OnShaker, so dropping onto one
                // of them also lands here.
                case "Shaker":
                    GameLogger.Log("当前检测到物品为Shaker");
                    originalIndex = int.Parse(originalParent.name);
                    gridRaw = GetGridByPos(originalIndex).RawItem;
                    // The first free shaker slot is used, whichever one the drop hit.
                    GridItem shakerGrid = GetshakeNullGrid();
                    if (shakerGrid != null)
                    {
                        OnShaker(shakerGrid);
                    }
                    else
                    {
                        SetParentToNotDrag(thisGo.transform, originalParent);
                        GameFacade.uiMgr.Tips("最多使用3种原料调酒");
                    }

                    return;
            }
            // Reached for unhandled tags and for the occupied-slot break above; the item goes back
            // to its source cell.
            SetParentToNotDrag(thisGo.transform, originalParent);
        }

        /// <summary>
        /// Moves gridRaw from the crate into a shaker slot. Afterwards its IndexData is a shaker
        /// index, and its Drag component is off so it cannot be dragged out again.
        /// </summary>
        private void OnShaker(GridItem shakerGrid)
        {
            RemoveItemToGrid(gridRaw);
            AddFoodToGrid(gridRaw, shakerGrid);
            gridRaw.thisGO.GetComponent<Drag>().enabled = false;
            gridRaw.thisGO.tag = "Shaker"; //放进调酒杯后视作调酒杯
        }

        public List<GridItem> GetShakerList()
        {
            // Returns the live list, so MixCtrl reads and empties the same slots the board shows.
            return shakerGridList;
        }

        /// <summary>
        /// 生成调酒杯格子
        /// </summary>
        /// <param name="shakerParent">调酒杯面板父级</param>
        public void ShakerGridInstance(Transform shakerParent, int count = 3)
        {
            // Slots are appended to shakerGridList; the default count of 3 matches the limit named
            // in the tip shown when no shaker slot is free.
            shakerGridParent = shakerParent;
            for (int i = 0; i < count; i++)
            {
                GameObject cell = GameObject.Instantiate(grid, shakerParent);//加载格子预设体，并设置父级
                cell.tag = "Shaker";
                cell.name = i.ToString();//格子名称以编号设置
                shakerGridList.Add(new GridItem()
                {
                    index = i,
                    RawItem = null,
                    thisGO = cell
                });
            }
        }

        public GridItem GetshakeNullGrid()
        {
            // Linear scan in slot order; null means every shaker slot is filled.
            foreach (var grid in shakerGridList)
            {
                if (grid.RawItem == null)
                {
                    return grid;
                }
            }
            return null;
        }

        public void RemoveItemToShakerGrid(RawItem rawItem)
        {
            // Counterpart of RemoveItemToGrid for shaker slots. IndexData must hold the shaker
            // index set when the item was placed there, or the identity check throws.
            var grid = shakerGridList[rawItem.IndexData];
            if (grid.RawItem != rawItem)
            {
                throw new Exception("UIManager.RemoveItemToGrid出现未知错误");
            }
            shakerGridList[rawItem.IndexData].RemoveFoodItem();
        }

        /// <summary>
        /// 序列前移
        /// </summary>
        /// <param name="tasteGridItem"></param>
        public void TasteItemBackToFront(TasteGridItem tasteGridItem)
        {
            // Pulls the next slot's tile into this empty slot. Called on each slot in ascending
            // order, one gap walks to the end: with six slots and slot 2 emptied, slot 2 takes 3,
            // 3 takes 4, 4 takes 5, and slot 5 stays empty.
            if (tasteGridItem.tasteItem == null)
            {
                if (tasteGridItem.index + 1 < tasteGridList.Count)
                {
                    var behindTasteGridItem = tasteGridList[tasteGridItem.index + 1];

                    tasteGridItem.tasteItem = behindTasteGridItem.tasteItem;
                    SetParentToDrag(behindTasteGridItem.tasteItem.thisGO.transform, tasteGridItem.thisGO.transform);
                    // The tile's own index must follow its new slot, because the coroutine uses it
                    // to find which slot to clear.
                    tasteGridItem.tasteItem.indexData = tasteGridItem.index;
                    behindTasteGridItem.RemoveTasteItem();
                }
            }
        }

        /// <summary>
        /// 清空格子上所有道具
        /// </summary>
        public void ClearnGrid()
        {
            // Destroys each crate ingredient's object and clears every slot's data, including
            // slots that were already empty.
            foreach (var itemGrid in gridItemList)
            {
                if (itemGrid.RawItem != null)
                {
                    itemGrid.RawItem.thisGO.AddComponent<DestoryLocal>().DoDestory();
                }

                itemGrid.RemoveFoodItem();
            }
        }

        /// <summary>
        /// 交换
        /// </summary>
        private void OnExchangeClick()
        {
            // Dropping an item onto itself does nothing.
            if (gridRaw.IndexData == endDragRaw.IndexData) return;
            // Both indices are captured first because AddFoodToGrid overwrites IndexData. Both
            // items are removed before either is placed, since AddFoodToGrid skips occupied slots.
            int originalIndex = gridRaw.IndexData;
            int endDragIndex = endDragRaw.IndexData;

            RemoveItemToGrid(gridRaw);
            RemoveItemToGrid(endDragRaw);

            AddFoodToGrid(gridRaw, gridItemList[endDragIndex]);
            AddFoodToGrid(endDragRaw, gridItemList[originalIndex]);
        }

        /// <summary>
        /// 合成下一个等级的原材料
        /// </summary>
        private void OnSynthesizeNextGradeIngredients()
        {
            GameLogger.Log("OnSynthesizeNextGradeIngredients");
            // Stops an item from being merged with itself.
            if (endDragRaw.IndexData == gridRaw.IndexData) return;
            TwoSynthesize(gridRaw, endDragRaw);
        }

        /// <summary>
        /// 两个等级，同种类的物品合成
        /// </summary>
        /// <param name="gridRaw"></param>
        /// <param name="endDragRaw"></param>
        private void TwoSynthesize(RawItem gridRaw, RawItem endDragRaw)
        {
            // The merged result goes into the drop target's slot, leaving the dragged item's slot
            // empty.
            int gridIndex = endDragRaw.IndexData;
            GridItem grid = gridItemList[gridIndex];
            /*销毁原道具*/
            TasteType tasteType = gridRaw.RawData.TasteType;
            // Taste, next level and quality are read before the two inputs are destroyed; quality
            // is carried over, not combined.
            int level = gridRaw.Level + 1;
            int quality = gridRaw.Quality;

            RemoveItemToGrid(gridRaw);
            RemoveItemToGrid(endDragRaw);
            gridRaw.thisGO.AddComponent<DestoryLocal>().DoDestory();
            endDragRaw.thisGO.AddComponent<DestoryLocal>().DoDestory();
            /*销毁原道具*/

            /*生成新道具*/
            RawItem rawItem = CreateRawItem(tasteType, level, quality, grid);
            rawItem.Activation();
            AddFoodToGrid(rawItem, grid);
            // New items need their Drag set up with the top rect, as in GenerateRawFucntion,
            // before they can be dragged.
            rawItem.thisGO.GetComponent<Drag>().OnInit(GameFacade.developMgr.GetTopRectTrans());
            /*生成新道具*/
        }

        /// <summary>
        /// Matches each crate cell's GameObject by reference; returns null when none matches.
        /// </summary>
        private GridItem FindGridByObj(GameObject obj)
        {
            foreach (GridItem item in gridItemList)
            {
                if (item.thisGO == obj)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 生成格子面板实例
        /// </summary>
        /// <param name="gridParent"></param>
        public void GridInstance(Transform gridParent, int count = 24)
        {
            // Builds count crate cells named 0 to count - 1; GetGridByPos and the drop handler
            // rely on the name and the list position agreeing.
            this.gridParent = gridParent;
            for (int i = 0; i < count; i++)
            {
                GameObject cell = GameObject.Instantiate(grid, gridParent);//加载格子预设体，并设置父级
                cell.name = i.ToString();//格子名称以编号设置
                gridItemList.Add(new GridItem()
                {
                    index = i,
                    RawItem = null,
                    thisGO = cell
                });
            }
        }

        /// <summary>
        /// 生成味道序列面板实例
        /// </summary>
        /// <param name="tasteParent"></param>
        public void RawListInstance(Transform tasteParent, int count = 6)
        {
            // Creates count empty taste slots tagged Taste and named by index. It then calls
            // PushTasteGrid until that reports no empty slot, so each slot gets one random
            // quality-0 tile; with the default 6, the seventh call returns true.
            tasteGridParent = tasteParent;
            for (int i = 0; i < count; i++)
            {
                /*填充格子*/
                GameObject tasteCell = GameObject.Instantiate(grid, tasteParent);//加载格子预设体，并设置父级
                tasteCell.tag = "Taste";
                tasteCell.name = i.ToString();//格子名称以编号设置
                tasteGridList.Add(new TasteGridItem()
                {
                    index = i,
                    tasteItem = null,
                    thisGO = tasteCell
                });
                /*填充格子*/
            }
            while (PushTasteGrid() == false) ;
        }

        public List<GridItem> GetAllGrid()
        {
            return gridItemList;
        }

        /// <summary>
        /// First empty crate slot in index order, or null when the crate is full, so new
        /// ingredients go to the lowest free index.
        /// </summary>
        public GridItem GetNullGrid()
        {
            foreach (var grid in gridItemList)
            {
                if (grid.RawItem == null)
                {
                    return grid;
                }
            }
            return null;
        }

        /// <summary>
        /// 根据格子位置获取格子数据
        /// </summary>
        /// <param name="pos">格子位置（从0到23）</param>
        /// <returns></returns>
        public GridItem GetGridByPos(int pos)
        {
            // No bounds check: pos must lie within the crate list, which holds for an index parsed
            // from a cell name that GridInstance set.
            return gridItemList[pos];
        }


        private void AddFoodToGrid(RawItem rawItem, GridItem gridItem)
        {
            // Does nothing for a null or occupied slot, leaving the item where it was.
            if (gridItem == null || gridItem.RawItem != null) return;
            // IndexData is set before SetFoodItem so the item records the slot holding it;
            // RemoveItemToGrid later looks it up by this value.
            rawItem.IndexData = gridItem.index;
            gridItem.SetFoodItem(rawItem);
        }

        public void RemoveItemToGrid(RawItem rawItem)
        {
            // Throws when the slot at the item's IndexData holds something else, so an item must
            // be removed before its IndexData changes.
            var grid = gridItemList[rawItem.IndexData];
            if (grid.RawItem != rawItem)
            {
                throw new Exception("UIManager.RemoveItemToGrid出现未知错误");
            }
            gridItemList[rawItem.IndexData].RemoveFoodItem();
        }

        /// <summary>
        /// First empty taste slot in order, or null when the row is full.
        /// </summary>
        public TasteGridItem GetNullTasteGrid()
        {
            foreach (var grid in tasteGridList)
            {
                if (grid.tasteItem == null)
                {
                    return grid;
                }
            }
            return null;
        }

        /// <summary>
        /// 已填充格子
        /// </summary>
        /// <returns></returns>
        private bool PushTasteGrid()
        {
            // Fills at most one slot per call. It returns true only when it found no empty slot,
            // meaning the row is full, and the loop in RawListInstance depends on that inverted
            // sense.
            var nullGrid = this.GetNullTasteGrid();
            if (nullGrid != null)
            {
                GameObject newTasteItem = GameObject.Instantiate(tasteItem, nullGrid.thisGO.transform);
                newTasteItem.transform.localPosition = Vector3.zero;
                // New tiles always start at quality 0 with a random taste.
                var script = new TasteItem()
                {
                    thisGO = newTasteItem,
                    TasteType = GetRandomRawType(),
                    indexData = nullGrid.index,
                    Quality = 0,
                };

                nullGrid.SetTasteItem(script);
                newTasteItem.transform.Find("Tips").GetComponent<Text>().text = string.Format("品质：{0}", script.Quality);
            }
            return nullGrid == null;
        }

        /// <summary>
        /// 此方法如果执行一次，至少有一个序列会被判定，所以会多一个调率消耗
        /// </summary>
        /// <param name="tasteItem">当前调率序列被选中的TasteItem</param>
        /// <returns></returns>
        public void GetOneTasteAndPushTasteGrid(TasteItem tasteItem)
        {
            // onPushing stays set while the coroutine waits on animations, so a second pick during
            // that time only shows a tip.
            if (onPushing)
            {
                GameFacade.uiMgr.Tips("加载味道序列中");
            }
            else if (GetNullGrid() == null)
                GameFacade.uiMgr.Tips(I18N.GetStr("tips_GridFull"));
            else
                MonoBehaviourInstance<IEnumeratorTool>.instance.StartCoroutine(PushTasteGrid(tasteItem));
        }
        /// <summary>
        /// 每次进行合成只合成两个
        /// </summary>
        /// <param name="tasteItem"></param>
        private IEnumerator PushTasteGrid(TasteItem tasteItem)
        {
            // The flag is cleared at the end on both paths, including when stock has run out.
            onPushing = true;
            // Each pick spends one unit of stock; with none left, only a tip is shown and the tile
            // is kept.
            if (GameFacade.playerDataMgr.PlayerInvertoryData.CockTailRawCount > 0)
            {
                //获取调酒原料消耗
                GameFacade.playerDataMgr.PlayerInvertoryData.CockTailRawCount -= 1;
                // The picked tile becomes a level-0 crate ingredient carrying its taste and
                // quality.
                GenerateRawFucntion(tasteItem, 0);

                tasteItem.thisGO.AddComponent<DestoryLocal>().DoDestory();
                // The tile's index names its slot. That slot is cleared and the row shifted, so
                // the gap ends up in the last slot.
                int tasteIndex = tasteItem.indexData;

                tasteGridList[tasteIndex].RemoveTasteItem();
                //序列前移
                foreach (var tasteGridItem in tasteGridList)
                {
                    TasteItemBackToFront(tasteGridItem);
                }

                var mergeDone = false;
                // Loops until a full pass finds nothing to merge. Each pass refills the empty
                // slot, finds the first adjacent pair below quality 3 with equal quality and
                // taste, raises the left tile by one and slides the right tile onto it. It then
                // refills and restarts the scan.
                while (!mergeDone)
                {
                    PushTasteGrid();
                    bool merged = false;
                    foreach (var tasteGrid in tasteGridList)
                    {
                        // The last slot has no right neighbour, so the scan stops there.
                        if (tasteGrid.index + 1 >= tasteGridList.Count) break;
                        // Quality 3 is the ceiling, so equal tiles at 3 stay apart. For example,
                        // two adjacent tiles of one taste at quality 1 become one quality-2 tile;
                        // the freed slot gets a new random tile, which may merge in the next pass.
                        if (tasteGrid.tasteItem.Quality < 3 && tasteGrid.tasteItem.Quality == tasteGridList[tasteGrid.index + 1].tasteItem.Quality && tasteGrid.tasteItem.TasteType == tasteGridList[tasteGrid.index + 1].tasteItem.TasteType)
                        {
                            merged = true;
                            tasteGridList[tasteGrid.index].tasteItem.Quality += 1;
                            GameLogger.Log(tasteItem.indexData.ToString() + "品质提升：" + tasteGridList[tasteItem.indexData].tasteItem.Quality);
                            var moveTransform = tasteGridList[tasteGrid.index + 1].tasteItem.thisGO.transform;
                            var backTransform = tasteGridList[tasteGrid.index].tasteItem.thisGO.transform;
                            moveTransform.DOMove(backTransform.position, 0.2f);

                            // Waits just past the 0.2 s slide so the right tile is destroyed after
                            // reaching its neighbour.
                            yield return new WaitForSeconds(0.21f);

                            tasteGridList[tasteGrid.index + 1].tasteItem.thisGO.AddComponent<DestoryLocal>().DoDestory();
                            tasteGridList[tasteGrid.index + 1].RemoveTasteItem();

                            tasteGridList[tasteGrid.index].tasteItem.thisGO.transform.Find("Tips").GetComponent<Text>().text = string.Format("品质：{0}", tasteGridList[tasteGrid.index].tasteItem.Quality);

                            // PushTasteGrid fills the first empty slot, which is the one just
                            // freed at index + 1, not the end of the row.
                            PushTasteGrid();
                            break;
                        }
                    }
                    if (merged)
                    {
                        mergeDone = false;
                    }
                    else { mergeDone = true; }
                    // A short pause between passes spreads successive merges over time.
                    yield return new WaitForSeconds(0.02f);
                }
            }
            else { GameFacade.uiMgr.Tips("材料不足！"); }
            onPushing = false;
        }

        private TasteType GetRandomRawType()
        {
            Array values = Enum.GetValues(typeof(TasteType));
            // Unity's integer Random.Range excludes its upper bound, so indices run from 1 to
            // Length - 1. The first value from Enum.GetValues, the lowest-valued member, is never
            // chosen.
            return (TasteType)values.GetValue(UnityEngine.Random.Range(1, values.Length));
        }

        public void GenerateRawFucntion(TasteItem tasteItem, int level)
        {
            // The coroutine checks for a free crate slot before calling this; when the crate is
            // full, only a tip is shown and no item is created.
            GridItem gridItem = GetNullGrid();
            if (gridItem == null)
            {
                GameFacade.uiMgr.Tips(I18N.GetStr("tips_GridFull"));
                return;
            }
            RawItem rawItem = CreateRawItem(tasteItem.TasteType, level, tasteItem.Quality, gridItem);
            AddFoodToGrid(rawItem, gridItem);
            rawItem.thisGO.GetComponent<Drag>().OnInit(GameFacade.developMgr.GetTopRectTrans());
            // Lets the development panel redraw after a new ingredient appears.
            EventHandler.CallUIRefreshEvent(UIPanelType.Development);
        }

        public void UIGenerationFood(int indexData, int id, Transform storageItemsRect)
        {
        }

        /// <summary>
        /// 在基础控制器中，只能生成提供给调酒工作台存储的Raw
        /// </summary>
        /// <param name="type"></param>
        /// <param name="level"></param>
        /// <param name="quality"></param>
        /// <param name="grid"></param>
        public RawItem CreateRawItem(TasteType type, int level, int quality, GridItem grid)
        {
            // Only builds the object and data under the given cell; the item is not stored in the
            // slot until the caller passes it to AddFoodToGrid.
            GameObject foodObj = GameObject.Instantiate(rawItem, grid.thisGO.transform);
            foodObj.transform.localPosition = Vector3.zero;
            //需要提前将指定脚本存储在资源包中
            foodObj.AddComponent<Drag>();
            // Which concrete ingredient of this taste is used is left to
            // developMgr.GetRandomRawData.
            RawItem script = new RawItem()
            {
                thisGO = foodObj,
                RawData = GameFacade.developMgr.GetRandomRawData(type),
                Level = level,
                Quality = quality,
                IndexData = grid.index
            };
            script.Activation();
            return script;
        }
        public void RemoveAllFoods()
        {
            // Walks the cell transforms directly and destroys the first child of each non-empty
            // cell, then clears every slot's data separately.
            for (int i = 0; i < this.gridParent.childCount; i++)
            {
                if (this.gridParent.GetChild(i).childCount == 0)
                {
                    continue;
                }
                this.gridParent.GetChild(i).GetChild(0).GetComponent<DestoryLocal>().DoDestory();
            }
            foreach (GridItem item in gridItemList)
            {
                item.RemoveFoodItem();
            }
        }

        /// <summary>
        /// 设置父级，同时自身位置重新计算
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="parent"></param>
        internal static void SetParentToNotDrag(Transform trans, Transform parent)
        {
            // SetParent keeps the world position by default, so the position is then snapped to
            // the parent's to centre the item in its cell.
            trans.SetParent(parent);
            trans.position = parent.position;
        }

        /// <summary>
        /// 设置父级，同时自身位置重新计算，和上面的方法区分
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="parent"></param>
        internal static void SetParentToDrag(Transform trans, Transform parent)
        {
            // Same steps as SetParentToNotDrag.
            trans.SetParent(parent);
            trans.position = parent.position;
        }
    }
}
