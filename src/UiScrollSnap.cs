/*
 * Snaps a horizontal ScrollRect's content to whole pages after a drag or a timed scroll, and
 * reports the page index to the level selection panel. Page width is the UIManager rect width
 * times the scroll group's child width multiplier, plus its spacing. Each frame the nearest page
 * boundary is computed from the content's x position. Once dragging has stopped and
 * timeSinceScrolling passes timeToScrollStart, the content is lerped toward that boundary with a
 * factor that grows as the timer grows.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class UiScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public RectTransform scrollContent;
    public UiHorizontalScrollGroup scrollGroup;
    public UiLevelSelectionPanel levelSelectionPanel;
    private float screenWidth;
    private float screenWidthMultiplier = 1;
    private float lastXPos = 99999;
    public float snappedItem = 0;
    private float spacing;
    public bool isScrolling = false;

    [Range(0, 1)] public float smoothening = 0;
    public float timeEasingFactor;
    public float timeToScrollStart;
    public float timeSinceScrolling;

    private float scrollCooldownTimer;
    //Setup

    void Start ()
    {
        setUp();
    }

    public void setUp()
    {
        spacing = scrollGroup.spacing;
        screenWidthMultiplier = scrollGroup.childWidthMultiplier;
        // For example, a width of 1080, a multiplier of 0.8 and a spacing of 20 give 884 units per
        // page.
        screenWidth = Singleton<UIManager>.Instance.GetComponent<RectTransform>().rect.width * (screenWidthMultiplier) + spacing;
    }


    #region Drag Events
    public void OnBeginDrag(PointerEventData data)
    {
        isScrolling = true;
    }

    public void OnEndDrag(PointerEventData data)
    {
        // The timer starts just above zero because part of its growth in Update is proportional to
        // itself.
        timeSinceScrolling = 0.01f;
        isScrolling = false;
    }
    #endregion

    /// <summary>
    /// Treats the content as being dragged for duration seconds, after which the snap begins as if
    /// a drag had ended.
    /// </summary>
    public void scrollForDuration(float duration)
    {
        scrollCooldownTimer = duration;
        
    }
    
    //Update

    void Update ()
    {
        if (scrollCooldownTimer > 0)
        {
            isScrolling = true;
            scrollCooldownTimer -= Time.deltaTime;
            // When the cooldown runs out, the snap starts as after a drag.
            if (scrollCooldownTimer <= 0)
                OnEndDrag(null);
        }

        if (!isScrolling || isScrolling)
        {

            if (timeSinceScrolling < 1 + timeToScrollStart)
            {
                // Each frame the timer grows by its own value times 3·dt plus timeEasingFactor·dt,
                // so it speeds up. It stops growing once it passes 1 + timeToScrollStart.
                timeSinceScrolling += timeSinceScrolling * Time.deltaTime * 3 + timeEasingFactor * Time.deltaTime;
            }

            // With a page of 884 and x = -1300, the remainder is -416, under half a page, so
            // snappedItem = -1300 + 416 = -884. At x = -1400 the remainder -516 exceeds 442, so
            // snappedItem = -1400 - (884 - 516) = -1768.
            if (Mathf.Abs(scrollContent.anchoredPosition.x % screenWidth) > screenWidth / 2f)
            {
                snappedItem = scrollContent.anchoredPosition.x - (screenWidth + scrollContent.anchoredPosition.x % screenWidth);
            }
            else
            {
                snappedItem = scrollContent.anchoredPosition.x - (scrollContent.anchoredPosition.x % screenWidth);
            }

            if (timeSinceScrolling > timeToScrollStart && !isScrolling)
            {
                scrollContent.anchoredPosition = new Vector2(Mathf.Lerp(scrollContent.anchoredPosition.x, snappedItem, smoothening * (timeSinceScrolling - timeToScrollStart)), scrollContent.anchoredPosition.y);
            }
            // For example, -1768 / 884 gives page index 2.
            levelSelectionPanel.setIndex(Mathf.RoundToInt(Mathf.Abs(snappedItem / screenWidth)));
        }
        lastXPos = scrollContent.anchoredPosition.x;
    }
}
