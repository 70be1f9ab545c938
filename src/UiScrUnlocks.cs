/*
 * Unlock shop screen. It lists every unlock from UnlockManager as a grid cell, shows the selected
 * unlock's title and description, and switches between a buy button showing the cost and an
 * equip/remove button. Awake clears placeholder cells and makes one cell per unlock, non-powerups
 * first and then by cost, in either the unlock grid or the powerup grid. Start builds unlockItems
 * with the same ordering, so index i in both lists refers to the same unlock. createListOfUnlocks
 * then fills the cells and the id-to-index map. Buying or equipping calls refresh, which repaints
 * every cell and re-selects the current item.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UiScrUnlocks : UiScreen
{
    public UiUnlockItem unlockPrefab;

    /// <summary>
    /// Cells in creation order; their indices line up with unlockItems.
    /// </summary>
    private List<UiUnlockItem> unlockUiItems = new List<UiUnlockItem>();
    public GridLayoutGroup unlockGrid;
    public GridLayoutGroup powerupGrid;
    
    List<Unlock> unlockItems = new List<Unlock>();
    /// <summary>
    /// Maps an unlock id to its cell's index, which selectUnlock uses to highlight the cell.
    /// </summary>
    Dictionary<int, int> idToArraySpot = new Dictionary<int, int>();

    public Text unlockTitle;
    public Text unlockDescription;
    
    public UiButtonWithText buyButton;
    public UiButtonWithText useButton;

    private Unlock selectedItem;

    public Sprite SpriteUnlockedButton;
    public Sprite SpriteEquippedButton;

    public GameObject tutorialOverlay;

    private void Awake()
    {
        foreach(Transform t in unlockGrid.transform)
        {
            Destroy(t.gameObject);
        }
        foreach (Transform t in powerupGrid.transform)
        {
            Destroy(t.gameObject);
        }

        // Cells are made in the order Start sorts unlockItems in, since createListOfUnlocks pairs
        // them by index.
        foreach (Unlock u in Singleton<UnlockManager>.Instance.unlocks.OrderBy(x => x.isPowerup ? 1 : 0).ThenBy(x => x.cost))
        {
            UiUnlockItem unlock;
            if (u.isPowerup)
            {
                unlock = Instantiate(unlockPrefab, powerupGrid.transform);
            }
            else
            {
                unlock = Instantiate(unlockPrefab, unlockGrid.transform);
            }
            unlockUiItems.Add(unlock);
        }
    }

    private void Start()
    {
        Debug.Log("Number of UiItems: " + unlockUiItems.Count);
        // Uses the same OrderBy/ThenBy keys as Awake. LINQ ordering is stable, so unlocks with
        // equal cost keep the same relative order in both lists.
        unlockItems.AddRange(Singleton<UnlockManager>.Instance.unlocks.OrderBy(x => x.isPowerup ? 1 : 0).ThenBy(x => x.cost).ToList());
        createListOfUnlocks(unlockItems);
        // Selects the unlock whose id is 0, not the first list entry, because selectUnlock looks
        // up by id.
        selectUnlock(0);
    }

    protected override void SecondOnEnable()
    {
        Debug.Log("Enabled UiScrUnlock");
        // selectUnlock(0) is deferred by one frame through the coroutine, while the tutorial
        // overlay is hidden right away.
        StartCoroutine(setUnlockAfterOneFrame());
        displayTutorial(false);
    }

    private IEnumerator setUnlockAfterOneFrame()
    {
        yield return 0;
        selectUnlock(0);
    }

    public void createListOfUnlocks(List<Unlock> unlocks)
    {
        // Rebuilt on every call, so refresh can Add the same ids again without a duplicate-key
        // exception.
        idToArraySpot = new Dictionary<int, int>();
        

        int id = 0;
        foreach (Unlock u in unlocks)
        {
           try
            {
                // An owned unlock gets the equipped sprite when it is in use and the plain
                // unlocked sprite otherwise. Locked cells fall back to their own background inside
                // setUnlocked.
                Sprite s = (Singleton<UnlockManager>.Instance.isUsed(u.id) ? SpriteEquippedButton : SpriteUnlockedButton);
                unlockUiItems[id].setUnlockItem(u, this);
                unlockUiItems[id].setUnlocked(Singleton<UnlockManager>.Instance.isUnlocked(u.id), Singleton<UnlockManager>.Instance.isUsed(u.id), s);
                idToArraySpot.Add(u.id, id);
            }
            catch
            {

            }
            // id counts list positions rather than unlock ids, and it advances for every unlock.
            id++;
        }
    }

    /// <summary>
    /// Takes an unlock id. It clears every cell's highlight and fills the title and description. A
    /// locked unlock shows the buy button with its cost; an owned one shows the use button,
    /// labelled Remove if equipped and Equip if not. It then highlights the matching cell and
    /// remembers the unlock for buy and use.
    /// </summary>
    public void selectUnlock(int id)
    {
        // With no unlocks loaded, nothing is shown or highlighted.
        if(unlockItems.Count == 0)
        {
            return;
        }

        foreach (UiUnlockItem uui in unlockUiItems)
        {
            uui.selectItem(false);
        }
        
        Unlock u = unlockItems.Where(x => x.id == id).FirstOrDefault();
        unlockTitle.text = u.title;
        unlockDescription.text = u.description;

        bool unlocked = Singleton<UnlockManager>.Instance.isUnlocked(id);
        bool isUsed = Singleton<UnlockManager>.Instance.isUsed(id);
        Debug.Log("Selected item is unlocked: " + unlocked + "and used: " + isUsed);

        if (!unlocked)
        {
            setButtonsToBuy(true, u);
            buyButton.setText(u.cost.ToString());
        }
        else
        {
            setButtonsToBuy(false, u);
            if (isUsed)
            {
                useButton.setText("Remove");
            }
            else
            {
                useButton.setText("Equip");
            }
        }

        unlockUiItems[idToArraySpot[id]].selectItem(true);
        selectedItem = u;
    }

    public void buySelectedItem()
    {
        displayTutorial(false);
        if (selectedItem == null)
        {
            return;
        }
        
        // If the player can afford the unlock, the purchase goes to UnlockManager; otherwise the
        // store panel opens instead. The screen refreshes in both cases.
        if (selectedItem.cost <= Singleton<MainManager>.Instance.getCurrency())
        {
            Singleton<UnlockManager>.Instance.buyUnlock(selectedItem.id);
        }
        else
        {
            //Open Store
            Singleton<UIManager>.Instance.activatePanelStore();
        }
        refresh();
    }

    public void useSelectedItem()
    {
        if (selectedItem == null)
        {
            return;
        }
        // Equip and remove apply only to owned unlocks, through toggleUnlock.
        if (Singleton<UnlockManager>.Instance.isUnlocked(selectedItem.id))
        {
            Singleton<UnlockManager>.Instance.toggleUnlock(selectedItem.id);
        }
        refresh();
    }

    /// <summary>
    /// Shows one of the two buttons and sends the other out with ExitAndDisable. The button being
    /// shown gets Enter only if it was already active; otherwise it is just activated.
    /// </summary>
    private void setButtonsToBuy(bool isBuyBtn, Unlock u)
    {
        if (isBuyBtn)
        {
            if (buyButton.gameObject.activeInHierarchy)
            {
                buyButton.GetComponent<ButtonAnimationsWithDelay>().Enter();
            }
            buyButton.gameObject.SetActive(true);
            useButton.GetComponent<ButtonAnimationsWithDelay>().ExitAndDisable();
        }
        else
        {
            if (useButton.gameObject.activeInHierarchy)
            {
                useButton.GetComponent<ButtonAnimationsWithDelay>().Enter();
            }
            buyButton.GetComponent<ButtonAnimationsWithDelay>().ExitAndDisable();
            useButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Needs a selection, because it re-selects selectedItem by its id.
    /// </summary>
    public void refresh()
    {
        createListOfUnlocks(unlockItems);
        selectUnlock(selectedItem.id);
    }

    public void displayTutorial(bool f)
    {
        tutorialOverlay.SetActive(f);
    }

}
