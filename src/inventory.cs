/*
 * Keeps a list of bag slots that maps by index onto the child slots of a UI panel. It moves item
 * objects between that bag and five equipment fields, and applies each equipped item's bonuses to
 * the Player on the same object. Pickups go through pickUpItem, which stacks by id or takes the
 * first empty slot. Equipping reads CurrItem, so callers set it first, and replacing an occupied
 * slot sends the old item back through the pickup path. Items of type 6 are also linked by slot
 * index to a heal button that useHealPotion drains, and DisplayItems redraws the panel after
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class inventory : MonoBehaviour
{
    /// <summary>
    /// One entry per bag slot, matched by index to the children of slotsHolder; null marks an empty
    /// slot.
    /// </summary>
    public List<GameObject> item;
    /// <summary>
    /// Equipped items, each null while its equipment slot is empty; the IsEmpty checks and clear
    /// methods test these.
    /// </summary>
    public GameObject head, chest, pants, rHand, lHand;
    /// <summary>
    /// Placed on cleared equipment icons, battle images and the heal button icon.
    /// </summary>
    public Sprite defaultSprite;
    /// <summary>
    /// The item that equipItem acts on, set by callers through CurrItem before equipping.
    /// </summary>
    GameObject currItem;
    public GameObject slotsHolder;
    /// <summary>
    /// Local position given to each item stored under this object, keeping bag items at its origin.
    /// </summary>
    Vector3 curectPosition = new Vector3(0, 0, 0);

    /// <summary>
    /// Bag index of the item linked to the heal button, or -1 when nothing is linked.
    /// </summary>
    int healPotionSlot = -1;

    /// <summary>
    /// Order matters: the list must be filled before DisplayItems indexes it, and slot numbers
    /// follow the same child order. Any slotsHolder set in the inspector is replaced by the UI
    /// manager's panel.
    /// </summary>
    private void Awake()
    {
        slotsHolder = UiManager.instance.inventorySlotsParent;
        InitInventory();
        DisplayItems();
        NumItems();
        
    }
    /// <summary>
    /// Appends one null per slot child to whatever the list already holds, so a list left empty in
    /// the inspector ends up as long as the panel.
    /// </summary>
    private void InitInventory()
    {
        for (int i = 0; i < slotsHolder.transform.childCount; i++)
        {
            item.Add(null);
        }
    }

    public GameObject CurrItem
    {
        get
        {
            return currItem;
        }

        set
        {
            this.currItem = value;
        }
    }

    /// <summary>
    /// Stores each slot's child index as its ItemNum, which equipItem uses to find the matching
    /// list entry.
    /// </summary>
    void NumItems()
    {
        for (int i = 0; i < slotsHolder.transform.childCount; i++)
        {
            Transform currSlot = slotsHolder.transform.GetChild(i);
            currSlot.GetComponent<CurrentSlot>().ItemNum = i;
        }
    }

    public void pickUpItem(GameObject currentItem)
    {
        if (currentItem.GetComponent<item>().isStackable)
        {
            AddStackableItem(currentItem);
        }
        else
        {
            AddUnStackableItem(currentItem);
        }
    }

    /// <summary>
    /// Looks for a stored item with the same id. On a match the stored stack rises by one, the
    /// picked-up object is destroyed and the item panels are reset, so a stack of 3 becomes 4. With
    /// no match the item takes a new slot like an unstackable one.
    /// </summary>
    void AddStackableItem(GameObject currentItem)
    {
        for (int j = 0; j < item.Count; j++)
        {
            if(item[j] != null && item[j].GetComponent<item>().id == currentItem.GetComponent<item>().id)
            {
                item[j].GetComponent<item>().countItem++;
                DisplayItems();
                // Type 6 stacks also show their new count on the heal button.
                if (item[j].GetComponent<item>().type == 6)
                {
                    Text countText = UiManager.instance.healPotionBtn.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>();
                    countText.text = item[j].GetComponent<item>().countItem.ToString();
                }
                UiManager.instance.hideItemBtn();
                UiManager.instance.itemDescription.text = UiManager.instance.itemDescriptionDefoult;
                UiManager.instance.currEquipItemDescription.text = UiManager.instance.currEquipItemDescriptionDefoult;
                Destroy(currentItem);
                return;
            }
        }

        AddUnStackableItem(currentItem);

    }

    /// <summary>
    /// Places the item in the first empty slot, hides its world sprite and parents it under this
    /// object. When no slot is empty the loop finds nothing and the call changes nothing.
    /// </summary>
    void AddUnStackableItem(GameObject currentItem)
    {
        for (int i = 0; i < item.Count; i++)
        {
            if (item[i] == null)
            {
                slotsHolder.transform.GetChild(i).GetComponent<CurrentSlot>().ObjLink = currentItem;
                item[i] = currentItem;
                item[i].GetComponent<SpriteRenderer>().enabled = false;
                item[i].transform.parent = this.gameObject.transform;
                item[i].transform.localPosition = curectPosition;
                DisplayItems();
                // A type 6 item links the heal button to this slot; a later one placed in another
                // slot takes over the link.
                if (item[i].GetComponent<item>().type == 6)
                {
                    healPotionSlot = i;
                    UiManager.instance.healPotionBtn.GetComponent<Button>().interactable = true;
                    Image icon = UiManager.instance.healPotionBtn.transform.GetChild(0).GetComponent<Image>();
                    Text countText = icon.transform.GetChild(0).GetComponent<Text>();
                    icon.sprite = item[i].GetComponent<item>().image;
                    countText.text = item[i].GetComponent<item>().countItem.ToString();
                }
                    // Stops at the first empty slot so the item is stored once.
                    break;
            }
        }
        
    }

    /// <summary>
    /// With loaded false the selected item is first taken out of its bag slot; with loaded true the
    /// bag is left as it is and only the equip step runs. In the first case the freed slot leaves
    /// room for any item swapped out, since unequip returns it through pickUpItem.
    /// </summary>
    public void equipItem(GameObject slot, bool loaded = false)
    {
        if (!loaded)
        {
            slot.GetComponent<CurrentSlot>().ObjLink = null;
            item[slot.GetComponent<CurrentSlot>().ItemNum] = null;
            DisplayItems();
            // A linked potion that leaves the bag unlinks the heal button, as when its stack runs out.
            if (slot.GetComponent<CurrentSlot>().ItemNum == healPotionSlot)
            {
                UiManager.instance.healPotionBtn.GetComponent<Button>().interactable = false;
                Image icon = UiManager.instance.healPotionBtn.transform.GetChild(0).GetComponent<Image>();
                icon.sprite = defaultSprite;
                icon.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                healPotionSlot = -1;
            }
        }
        // Types 1 to 5 map to left hand, right hand, head, chest and legs; other types change no
        // equipment here.
        switch (currItem.GetComponent<item>().type)
        {
            case 1:
                equipLHand(currItem);
                break;
            case 2:
                equipRHand(currItem);
                break;
            case 3:
                equipHelmet(currItem);
                break;
            case 4:
                equipArmor(currItem);
                break;
            case 5:
                equipPants(currItem);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each equip method keeps the same order: unequip any current item first so its bonus is
    /// subtracted before the new one is added, then show the item on the character, set the slot
    /// icon and battle image, link the slot and add the bonus.
    /// </summary>
    private void equipPants(GameObject item)
    {
        // unequip ends in clearPantsSlot, so the field is null again before the new item is
        // assigned.
        if (pants != null) unequip(UiManager.instance.pantsSlot);
        pants = item;
        pants.GetComponent<SpriteRenderer>().enabled = true;
        UiManager.instance.pantsSlot.transform.GetChild(0).GetComponent<Image>().sprite = pants.GetComponent<item>().image;
        UiManager.instance.pantsSlot.GetComponent<CurrentSlot>().ObjLink = pants;
        UiManager.instance.BattleImagePants.sprite = pants.GetComponent<SpriteRenderer>().sprite;
        addItemBonus(pants);
    }

    private void equipHelmet(GameObject item)
    {
        if (head != null) unequip(UiManager.instance.helmetSlot);
        head = item;
        head.GetComponent<SpriteRenderer>().enabled = true;
        UiManager.instance.helmetSlot.transform.GetChild(0).GetComponent<Image>().sprite = head.GetComponent<item>().image;
        UiManager.instance.helmetSlot.GetComponent<CurrentSlot>().ObjLink = head;
        UiManager.instance.BattleImageHelmet.sprite = head.GetComponent<SpriteRenderer>().sprite;
        addItemBonus(head);
    }

    private void equipArmor(GameObject item)
    {
        if (chest != null) unequip(UiManager.instance.armorSlot);
        chest = item;
        chest.GetComponent<SpriteRenderer>().enabled = true;
        UiManager.instance.armorSlot.transform.GetChild(0).GetComponent<Image>().sprite = chest.GetComponent<item>().image;
        UiManager.instance.armorSlot.GetComponent<CurrentSlot>().ObjLink = chest;
        UiManager.instance.BattleImageArmor.sprite = chest.GetComponent<SpriteRenderer>().sprite;
        addItemBonus(chest);
    }

    private void equipLHand(GameObject item)
    {
        if (lHand != null) unequip(UiManager.instance.lHandSlot);
        lHand = item;
        lHand.GetComponent<SpriteRenderer>().enabled = true;
        UiManager.instance.lHandSlot.transform.GetChild(0).GetComponent<Image>().sprite = lHand.GetComponent<item>().image;
        UiManager.instance.lHandSlot.GetComponent<CurrentSlot>().ObjLink = lHand;
        UiManager.instance.BattleImageLHand.sprite = lHand.GetComponent<SpriteRenderer>().sprite;
        addItemBonus(lHand);
    }

    private void equipRHand(GameObject item)
    {
        if (rHand != null) unequip(UiManager.instance.rHandSlot);
        rHand = item;
        rHand.GetComponent<SpriteRenderer>().enabled = true;
        UiManager.instance.rHandSlot.transform.GetChild(0).GetComponent<Image>().sprite = rHand.GetComponent<item>().image;
        UiManager.instance.rHandSlot.GetComponent<CurrentSlot>().ObjLink = rHand;
        UiManager.instance.BattleImageRhand.sprite = rHand.GetComponent<SpriteRenderer>().sprite;
        addItemBonus(rHand);
    }

    /// <summary>
    /// Reverses an equip: the slot link is cleared and the bonus removed while the item is still at
    /// hand, then the item goes back to the bag and the matching equipment field and images are
    /// reset by type.
    /// </summary>
    public void unequip(GameObject slot)
    {
        GameObject itemToRemove = slot.GetComponent<CurrentSlot>().ObjLink;
        slot.GetComponent<CurrentSlot>().ObjLink = null;
        removeItemBonus(itemToRemove);
        itemToRemove.GetComponent<SpriteRenderer>().enabled = false;
        // A stackable item whose id is already in the bag merges into that stack here and its
        // object is destroyed.
        pickUpItem(itemToRemove);
        DisplayItems();
        switch (itemToRemove.GetComponent<item>().type)
        {
            case 1:
                clearLHandSlot();
                break;
            case 2:
                clearRHandSlot();
                break;
            case 3:
                clearHelmetSlot();
                break;
            case 4:
                clearArmorSlot();
                break;
            case 5:
                clearPantsSlot();
                break;
        }
    }

    /// <summary>
    /// Returns early when nothing is equipped, so on an empty slot it has no effect. It resets the
    /// field and both images, while the slot link is cleared by unequip.
    /// </summary>
    public void clearPantsSlot()
    {
        if (pants == null) return;
        pants = null;
        UiManager.instance.pantsSlot.transform.GetChild(0).GetComponent<Image>().sprite = defaultSprite;
        UiManager.instance.BattleImagePants.sprite = defaultSprite;
    }

    public void clearHelmetSlot()
    {
        if (head == null) return;
        head = null;
        UiManager.instance.helmetSlot.transform.GetChild(0).GetComponent<Image>().sprite = defaultSprite;
        UiManager.instance.BattleImageHelmet.sprite = defaultSprite;
    }

    public void clearArmorSlot()
    {
        if (chest == null) return;
        chest = null;
        UiManager.instance.armorSlot.transform.GetChild(0).GetComponent<Image>().sprite = defaultSprite;
        UiManager.instance.BattleImageArmor.sprite = defaultSprite;
    }

    public void clearLHandSlot()
    {
        if (lHand == null) return;
        lHand = null;
        UiManager.instance.lHandSlot.transform.GetChild(0).GetComponent<Image>().sprite = defaultSprite;
        UiManager.instance.BattleImageLHand.sprite = defaultSprite;
    }

    public void clearRHandSlot()
    {
        if (rHand == null) return;
        rHand = null;
        UiManager.instance.rHandSlot.transform.GetChild(0).GetComponent<Image>().sprite = defaultSprite;
        UiManager.instance.BattleImageRhand.sprite = defaultSprite;
    }

    /// <summary>
    /// Type 1 adds its defence to all three body areas, type 2 adds none, and types 3 to 5 each add
    /// to one area. Attack moves both ends of the damage range: attack 4 turns a 2 to 6 range into
    /// 6 to 10.
    /// </summary>
    void addItemBonus(GameObject item)
    {
        switch (item.GetComponent<item>().type)
        {
            case 1:
                gameObject.GetComponent<Player>().headDefence += item.GetComponent<item>().defens;
                gameObject.GetComponent<Player>().chestDefence += item.GetComponent<item>().defens;
                gameObject.GetComponent<Player>().legsDefence += item.GetComponent<item>().defens;
                break;
            case 2:
                break;
            case 3:
                gameObject.GetComponent<Player>().headDefence += item.GetComponent<item>().defens;
                break;
            case 4:
                gameObject.GetComponent<Player>().chestDefence += item.GetComponent<item>().defens;
                break;
            case 5:
                gameObject.GetComponent<Player>().legsDefence += item.GetComponent<item>().defens;
                break;
        }
        
        gameObject.GetComponent<Player>().minAttack += item.GetComponent<item>().attack;
        gameObject.GetComponent<Player>().maxAttack += item.GetComponent<item>().attack;
        // Stat bonuses are applied one point per call, so strBonus 3 calls addStr three times; a
        // bonus of zero or less makes no call.
        for (int j = 1; j <= item.GetComponent<item>().strBonus; j++)
        {
            gameObject.GetComponent<Player>().addStr(true);
        }
        for (int j = 1; j <= item.GetComponent<item>().dexBonus; j++)
        {
            gameObject.GetComponent<Player>().addDex(true);
        }
        for (int j = 1; j <= item.GetComponent<item>().accBonus; j++)
        {
            gameObject.GetComponent<Player>().addAcc(true);
        }
        for (int j = 1; j <= item.GetComponent<item>().vitBonus; j++)
        {
            gameObject.GetComponent<Player>().addVit(true);
        }
        // The health bar's maximum moves with maxHealth so the bar keeps the same range.
        gameObject.GetComponent<Player>().maxHealth += item.GetComponent<item>().hpBonus;
        UiManager.instance.helthSlider.maxValue += item.GetComponent<item>().hpBonus;
        gameObject.GetComponent<Player>().dodgeChance += item.GetComponent<item>().dodgeChanceBonus;
        gameObject.GetComponent<Player>().criticalChance += item.GetComponent<item>().criticalChanceBonus;
    }

    /// <summary>
    /// Must mirror addItemBonus term for term; any difference shifts the player's stats by that
    /// amount each time the item is swapped out.
    /// </summary>
    void removeItemBonus(GameObject item)
    {
        switch (item.GetComponent<item>().type)
        {
            case 1:
                gameObject.GetComponent<Player>().headDefence -= item.GetComponent<item>().defens;
                gameObject.GetComponent<Player>().chestDefence -= item.GetComponent<item>().defens;
                gameObject.GetComponent<Player>().legsDefence -= item.GetComponent<item>().defens;
                break;
            case 2:
                break;
            case 3:
                gameObject.GetComponent<Player>().headDefence -= item.GetComponent<item>().defens;
                break;
            case 4:
                gameObject.GetComponent<Player>().chestDefence -= item.GetComponent<item>().defens;
                break;
            case 5:
                gameObject.GetComponent<Player>().legsDefence -= item.GetComponent<item>().defens;
                break;
        }
        gameObject.GetComponent<Player>().minAttack -= item.GetComponent<item>().attack;
        gameObject.GetComponent<Player>().maxAttack -= item.GetComponent<item>().attack;
        // Removes stat points one per call, the same count that equipping added.
        for (int j = 1; j <= item.GetComponent<item>().strBonus; j++)
        {
            gameObject.GetComponent<Player>().remStr(true);
        }
        for (int j = 1; j <= item.GetComponent<item>().dexBonus; j++)
        {
            gameObject.GetComponent<Player>().remDex(true);
        }
        for (int j = 1; j <= item.GetComponent<item>().accBonus; j++)
        {
            gameObject.GetComponent<Player>().remAcc(true);
        }
        for (int j = 1; j <= item.GetComponent<item>().vitBonus; j++)
        {
            gameObject.GetComponent<Player>().remVit(true);
        }
        gameObject.GetComponent<Player>().maxHealth -= item.GetComponent<item>().hpBonus;
        UiManager.instance.helthSlider.maxValue -= item.GetComponent<item>().hpBonus;
        gameObject.GetComponent<Player>().dodgeChance -= item.GetComponent<item>().dodgeChanceBonus;
        gameObject.GetComponent<Player>().criticalChance -= item.GetComponent<item>().criticalChanceBonus;
    }

    public bool headIsEmpty()
    {
        if(head == null)
        {
            return true;
        }
        return false;
    }

    public bool chestIsEmpty()
    {
        if (chest == null)
        {
            return true;
        }
        return false;
    }

    public bool pantsIsEmpty()
    {
        if (pants == null)
        {
            return true;
        }
        return false;
    }

    public bool rHandIsEmpty()
    {
        if (rHand == null)
        {
            return true;
        }
        return false;
    }

    public bool lHandIsEmpty()
    {
        if (lHand == null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Id treated as no item: DisplayItems draws an entry with id 0 as an empty slot even though
    /// the list holds it.
    /// </summary>
    public int EmptySlotID()
    {
        return 0;
    }


    /// <summary>
    /// Walks the panel's children by index, so the list needs at least as many entries as there are
    /// slots. Each slot's icon is its first child and the count text is the icon's first child.
    /// </summary>
    public void DisplayItems()
    {
        for (int i = 0; i < slotsHolder.transform.childCount; i++)
        {
            GameObject currItem = item[i];
            Transform currSlot = slotsHolder.transform.GetChild(i);
            Image icon = currSlot.transform.GetChild(0).GetComponent<Image>();
            Text countText = icon.transform.GetChild(0).GetComponent<Text>();
            if (currItem != null && currItem.GetComponent<item>().id != EmptySlotID()) {
                icon.enabled = true;
                icon.sprite = currItem.GetComponent<item>().image;
                countText.text = null;
                // Stacks show a number only above 1; a single item leaves the text blank.
                if (currItem.GetComponent<item>().isStackable)
                {
                    if(currItem.GetComponent<item>().countItem > 1)
                    {
                        countText.text = currItem.GetComponent<item>().countItem.ToString();
                    }
                    else
                    {
                        countText.text = null;
                    }
                }
                    
            }
            else
            {
                icon.enabled = false;
                icon.sprite = null;
                countText.text = null;
            }
        }
    }

    /// <summary>
    /// Writes each non-empty bag entry as its trimmed prefab path, a colon and its count, joined by
    /// commas with the trailing comma cut. Paths A with count 1 and B with count 3 give A:1,B:3,
    /// and an empty bag gives an empty string. Only the order of bag entries is kept, not their
    /// slot positions, and equipped items are left out.
    /// </summary>
    public string inventoryToCode()
    {
        string code = string.Empty;
        for (int j = 0; j < item.Count; j++)
        {
            if (item[j] != null)
            {
                code = code + item[j].GetComponent<item>().pathPrefab.Trim() + ":" + item[j].GetComponent<item>().countItem.ToString() + ",";
            }
        }
        if(code == string.Empty)
        {
            return code;
        }
        return code.Substring(0, code.Length - 1);
    }

    /// <summary>
    /// Acts only while a potion slot is linked and its count is positive: it restores that item's
    /// restoreHp, takes one from the stack and updates the button and bag. A stack of 1 drops to 0
    /// and is then removed below.
    /// </summary>
    public void useHealPotion()
    {
        if (healPotionSlot != -1 && item[healPotionSlot].GetComponent<item>().countItem > 0)
        {
            gameObject.GetComponent<Player>().restoreHP(item[healPotionSlot].GetComponent<item>().restoreHp);
            item[healPotionSlot].GetComponent<item>().countItem--;
            Text countText = UiManager.instance.healPotionBtn.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>();
            countText.text = item[healPotionSlot].GetComponent<item>().countItem.ToString();
            DisplayItems();
            // Removing the empty stack means the next pickup of that potion finds no match, takes
            // a new slot and relinks the button.
            if (item[healPotionSlot].GetComponent<item>().countItem == 0)
            {
                UiManager.instance.healPotionBtn.GetComponent<Button>().interactable = false;
                Destroy(item[healPotionSlot]);
                item[healPotionSlot] = null;
                DisplayItems();
                Image icon = UiManager.instance.healPotionBtn.transform.GetChild(0).GetComponent<Image>();
                icon.sprite = defaultSprite;
                countText.text = string.Empty;
                healPotionSlot = -1;
            }
        }
    }

}
