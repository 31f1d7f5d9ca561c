/*
 * Lays out slot objects on horizontally scrolling pages inside an NGUI scroll view. Each page is a
 * generated object whose UIGrid holds up to six slots, three per row. AddSlot fills the first page
 * that has room, and otherwise creates a new page one panel width to the right. Initialize must
 * run first, since it links the scroll view's UICenterOnChild to the page selector;
 * InitPageSelector belongs after the slots are added, because it depends on the page count.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.UI.Menu
{
    public class UiSlideScreenView : MonoBehaviour
    {
        public GameObject Root;

        public UIScrollView ScrollView;

        public GameObject ScreenActivateButton;

        public UiPageSelector PageSelector;

        private GameManager _gameManager;

        private const int MAX_SLOTS_IN_GRID = 6;

        private const int MAX_SLOTS_IN_LINE = 3;

        /// <summary>
        /// Slot size. The grid's cell pitch adds the offsets below, 480+30 by 360+20, giving 510 by
        /// 380 with a gap between slots.
        /// </summary>
        private const int CELL_WIDTH = 480;

        private const int CELL_HEIGHT = 360;

        private const int CELL_WIDTH_OFFSET = 30;

        private const int CELL_HEIGHT_OFFSET = 20;
        
        /// <summary>
        /// Maps each page's grid to its slots, so the entry count is the page count. The first-fit
        /// search and SelectPage both treat a page index as its position in this dictionary's
        /// enumeration.
        /// </summary>
        private Dictionary<UIGrid, List<GameObject>> _screens = new Dictionary<UIGrid, List<GameObject>>();

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            if (ScreenActivateButton != null)
                UIEventListener.Get(ScreenActivateButton).onClick += OnButtonClicked;


            // A UICenterOnChild must exist under the scroll view or this line throws. Once
            // subscribed, every centering passes the child's index to the page selector.
            var centerOnChild = ScrollView.GetComponentInChildren<UICenterOnChild>();
            centerOnChild.CenterOnChildByIndex += PageSelector.SetActiveButton;
        }

        public void InitPageSelector()
        {
            var centerOnChild = ScrollView.GetComponentInChildren<UICenterOnChild>();
            var currentScreen = centerOnChild.GetClosestChildIndex();

            // With zero or one page there is nothing to switch between, so the selector is hidden.
            if (GetPagesCount() > 1)
            {
                PageSelector.Initialize(this);
                PageSelector.SetActiveButton(currentScreen);
            }
            else
            {
                PageSelector.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// First-fit placement: with six slots on screen_0, a seventh call finds no room, creates
        /// screen_1 and puts the slot there.
        /// </summary>
        public void AddSlot(GameObject slotGo)
        {
            var result = PlaceToFirstEmptyPlace(slotGo);
            if (result == false)
            {
                //добаляем новый экран
                var gridLocal = CreateEmptyScreen();

                //добавляем КВАДРАТ в текущий экран
                _screens[gridLocal].Add(slotGo);
                slotGo.transform.parent = gridLocal.transform;

                //Критически важные моменты для корректного отображения
                var slotWidget = slotGo.GetComponent<UIWidget>();
                if (slotWidget != null)
                {
                    // Forced to the cell size so each slot fills its cell the same way whatever
                    // the prefab size.
                    slotWidget.SetDimensions(CELL_WIDTH, CELL_HEIGHT);
                }

                var dragComponent = slotGo.GetComponent<UIDragScrollView>();
                if (dragComponent != null)
                {
                    // Lets a drag that starts on the slot scroll the pages.
                    dragComponent.scrollView = ScrollView;
                }

                

                gridLocal.Reposition(); // Репозиция
            }
        }

        public int GetPagesCount()
        {
            return _screens.Count;
        }

        /// <summary>
        /// An index below zero, or at least the page count, matches nothing and the view stays put.
        /// </summary>
        public void SelectPage(int pageIndex)
        {
            var index = 0;
            foreach (var screen in _screens)
            {
                if (index == pageIndex)
                {
                    CenterOn(screen.Key.transform);
                    break;
                }
                index++;
            }
        }

        /// <summary>
        /// Returns false when there are no pages yet or all of them hold six slots, which makes
        /// AddSlot create a page.
        /// </summary>
        private bool PlaceToFirstEmptyPlace(GameObject objectToPlace)
        {
            foreach (var screen in _screens)
            {
                if (screen.Value.Count < MAX_SLOTS_IN_GRID)
                {
                    //Добавляем КВАДРАТ в текущий экран
                    screen.Value.Add(objectToPlace);
                    objectToPlace.transform.parent = screen.Key.transform;

                    //Критически важные моменты для корректного отображения
                    var slotWidget = objectToPlace.GetComponent<UIWidget>();

                    if (slotWidget != null)
                    {
                        slotWidget.SetDimensions(CELL_WIDTH, CELL_HEIGHT);
                    }

                    var dragComponent = objectToPlace.GetComponent<UIDragScrollView>();
                    if (dragComponent != null)
                    {
                        dragComponent.scrollView = ScrollView;
                    }
                    

                    screen.Key.Reposition(); // Репозиция
                    return true;
                }
            }

            //нет свободных мест
            return false;
        }

        private UIGrid CreateEmptyScreen()
        {
            var numScreen = _screens.Count;
            var screenGo = new GameObject("screen_" + numScreen);
            var grid = screenGo.AddComponent<UIGrid>();
            grid.arrangement = UIGrid.Arrangement.Horizontal;

            grid.maxPerLine = MAX_SLOTS_IN_LINE;
            grid.cellWidth = CELL_WIDTH + CELL_WIDTH_OFFSET;
            grid.cellHeight = CELL_HEIGHT + CELL_HEIGHT_OFFSET;
            grid.pivot = UIWidget.Pivot.Center;
            grid.sorting = UIGrid.Sorting.Alphabetic;


            screenGo.transform.parent = Root.transform;
            // Reparenting keeps world scale, so local scale is reset to one to keep pages
            // independent of Root's scale.
            screenGo.transform.localScale = Vector3.one;


            var widgetComponent = screenGo.AddComponent<UIWidget>();
            var panelSize = ScrollView.panel.GetViewSize();
            widgetComponent.SetDimensions((int)panelSize.x, (int)panelSize.y);
            


            // Pages sit at multiples of the view width: with a 1920-unit view, page 2 starts at x
            // 3840.
            screenGo.transform.localPosition = new Vector3(numScreen*panelSize.x,0,0);

            _screens[grid] = new List<GameObject>();
            return grid;
        }

        public void Enable()
        {
            ScrollView.gameObject.SetActive(true);
        }

        public void Disable()
        {
            ScrollView.gameObject.SetActive(false);
        }

        private void OnButtonClicked(GameObject go)
        {
            
        }

        /// <summary>
        /// Measures the target's offset from the center in panel-local space and zeroes depth and
        /// any axis the scroll view cannot move on. It then springs the panel back by that offset
        /// at strength 6, so the target lands centered.
        /// </summary>
        private void CenterOn(Transform target, Vector3 panelCenter)
        {
            if (ScrollView != null && ScrollView.panel != null)
            {
                var panelTrans = ScrollView.panel.cachedTransform;

                var offset =
                       panelTrans.InverseTransformPoint(target.position) -
                       panelTrans.InverseTransformPoint(panelCenter);

                if (!ScrollView.canMoveHorizontally) offset.x = 0f;
                if (!ScrollView.canMoveVertically) offset.y = 0f;
                offset.z = 0f;

                SpringPanel.Begin(ScrollView.panel.cachedGameObject, panelTrans.localPosition - offset, 6f).onFinished = null;
            }
        }
        /// <summary>
        /// Uses the midpoint of the panel's opposite world corners 0 and 2 as the center.
        /// </summary>
        public void CenterOn(Transform target)
        {
            if (ScrollView != null && ScrollView.panel != null)
            {
                var panelCorners = ScrollView.panel.worldCorners;
                var panelCenter = (panelCorners[2] + panelCorners[0]) * 0.5f;
                CenterOn(target, panelCenter);
            }
        }

    }//End of class
}//End of namespace
