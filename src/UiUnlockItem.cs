/*
 * One cell of the unlock grid. It shows an unlock's icon, swaps its background between a locked
 * sprite and the sprite the screen passes for owned items, and shows a highlight object when
 * selected. Pointer releases are reported to the unlock screen by unlock id. The locked background
 * is whatever sprite the cell had at Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UiUnlockItem : MonoBehaviour, IPointerUpHandler
{
    public Image unlockImage;
    public Image background;
    private Sprite lockedBackground;
    public GameObject selectedObject;
    public UiScrUnlocks unlockScreen;
    private int id;
    private bool isSelect;

    private void Awake()
    {
        lockedBackground = background.sprite;
    }

    public void selectItem(bool isSelected)
    {
        isSelect = isSelected;
        selectedObject.SetActive(isSelected);
        if (isSelected)
        {
            Singleton<AudioManager>.Instance.PlayUiSound((int)AUDIOCLIP.MENU_SELECT);
        }
    }

    /// <summary>
    /// Must run before any pointer release, because OnPointerUp uses the unlockScreen and id set
    /// here.
    /// </summary>
    public void setUnlockItem(Unlock u, UiScrUnlocks unlockScr)
    {
        setIcon(u.icon);
        id = u.id;
        unlockScreen = unlockScr;
    }

    public void setIcon(Sprite sprite)
    {
        unlockImage.sprite = sprite;
        // Resizes the image to the sprite's native pixel size.
        unlockImage.SetNativeSize();
    }

    public void setUnlocked(bool unlocked, bool equipped, Sprite sprite)
    {
        if (unlocked)
        {
            background.sprite = sprite;
        }
        else
        {
            background.sprite = lockedBackground;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        unlockScreen.selectUnlock(id);
    }
}
