/*
 * Checks the inventory through the same commands the console takes, against the scene BuildScene
 * makes with three bag slots. xUnit makes a new instance for each test, so each gets a fresh
 * scene, and waking it points the static UiManager.instance at that scene's UI. Most tests click
 * commands through a helper that fails on any report, then assert on components reached through
 * the slot layout or on Screen's text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds the start's scene with a bag of three slots and clicks through it.
/// </summary>
public class InventoryTests
{
    readonly GameObject hero = Program.BuildScene(3);

    inventory Bag => hero.GetComponent<inventory>();
    Player Hero => hero.GetComponent<Player>();
    UiManager Ui => UiManager.instance;

    /// <summary>
    /// Any non-null report, such as the usage text, fails the test at the click that caused it.
    /// </summary>
    void Click(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Null(Program.Click(hero, line));
        }
    }

    static Image Icon(GameObject slot) => slot.transform.GetChild(0).GetComponent<Image>();
    GameObject BagSlot(int i) => Ui.inventorySlotsParent.transform.GetChild(i).gameObject;
    static string Count(Image icon) => icon.transform.GetChild(0).GetComponent<Text>().text;

    [Fact]
    public void WakeNumbersAndClearsEverySlot()
    {
        Assert.Equal(3, Bag.item.Count);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(i, BagSlot(i).GetComponent<CurrentSlot>().ItemNum);
            Assert.False(Icon(BagSlot(i)).enabled);
        }
    }

    [Fact]
    public void PickUpStoresAnUnstackableItemInTheFirstFreeSlot()
    {
        Click("pick Items/Sword id=1 type=2");
        GameObject sword = Bag.item[0];
        // A picked item's renderer is switched off and it hangs under the hero while it sits in
        // the bag.
        Assert.False(sword.GetComponent<SpriteRenderer>().enabled);
        Assert.Same(hero.transform, sword.transform.parent);
        Assert.Same(sword, BagSlot(0).GetComponent<CurrentSlot>().ObjLink);
        Assert.True(Icon(BagSlot(0)).enabled);
        Assert.Equal("Items/Sword", Icon(BagSlot(0)).sprite.name);
    }

    [Fact]
    public void StackablePickUpMergesByIdAndANewIdTakesASlot()
    {
        // Both id 7 potions merge into slot 0 with count 2, while id 8 is a different id and so
        // takes slot 1 though it is stackable too.
        Click("pick Items/Potion id=7 type=6 isStackable=true", "pick Items/Potion id=7 type=6 isStackable=true",
            "pick Items/Elixir id=8 type=7 isStackable=true");
        Assert.Equal(2, Bag.item[0].GetComponent<item>().countItem);
        Assert.Equal("2", Count(Icon(BagSlot(0))));
        Assert.Equal("Items/Elixir", Icon(BagSlot(1)).sprite.name);
        Assert.True(Ui.healPotionBtn.GetComponent<Button>().interactable);
        Assert.Equal("Items/Potion", Icon(Ui.healPotionBtn).sprite.name);
        Assert.Equal("2", Count(Icon(Ui.healPotionBtn)));
        Assert.False(Ui.itemBtn.activeSelf);
        Assert.Equal(Ui.itemDescriptionDefoult, Ui.itemDescription.text);
        Assert.Equal(Ui.currEquipItemDescriptionDefoult, Ui.currEquipItemDescription.text);
    }

    [Fact]
    public void AFullBagKeepsNothing()
    {
        // The fourth pickup finds no free slot among three and is dropped; the code is path:count
        // per slot, joined by commas.
        Click("pick A id=1 type=1", "pick B id=2 type=1", "pick C id=3 type=1", "pick D id=4 type=1");
        Assert.Equal(3, Bag.item.Count);
        Assert.Equal("A:1,B:1,C:1", Bag.inventoryToCode());
    }

    [Fact]
    public void EquipFromABagSlotWearsTheItemWithItsBonuses()
    {
        // Worked numbers: max health 100 + hpBonus 10 = 110 with current health left at 50 and the
        // bar's maximum following, attack 5 sets both ends of the range, and str goes from 0 to 2.
        Click("pick Items/Sword id=1 type=2 attack=5 strBonus=2 hpBonus=10 dodgeChanceBonus=0.5", "equip 0");
        Assert.Null(Bag.item[0]);
        Assert.Null(BagSlot(0).GetComponent<CurrentSlot>().ObjLink);
        Assert.True(Bag.CurrItem.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("Items/Sword", Ui.BattleImageRhand.sprite.name);
        string screen = Program.Screen(hero);
        Assert.Contains("bag: 0:- 1:- 2:-", screen);
        Assert.Contains("rhand=Items/Sword", screen);
        Assert.Contains("health 50/110 bar 50/110 attack 5-5 defence 0/0/0 str 2", screen);
        Assert.Contains("dodge 0.5", screen);
    }

    [Fact]
    public void SwappingReturnsTheOldPieceWithItsBonusesOff()
    {
        // The cap goes into the slot the helm freed; equipping it replaces head defence 2 with 5
        // rather than adding, and the helm's vitBonus of 1 comes off again.
        Click("pick Items/Helm id=2 type=3 defens=2 vitBonus=1", "equip 0", "pick Items/Cap id=3 type=3 defens=5", "equip 0");
        Assert.Equal(5, Hero.headDefence);
        Assert.Equal(0, Hero.vit);
        Assert.Equal("Items/Helm", Bag.item[0].GetComponent<item>().pathPrefab);
        Assert.Equal("Items/Cap", Icon(Ui.helmetSlot).sprite.name);
    }

    [Fact]
    public void EquipRestoredGearLeavesTheBagUntouched()
    {
        Click("pick Items/Pants id=4 type=5 defens=3");
        Bag.CurrItem = Bag.item[0];
        // With the second argument true the pants are worn while bag slot 0 keeps its reference to
        // them.
        Bag.equipItem(null, true);
        Assert.NotNull(Bag.item[0]);
        Assert.Equal(3, Hero.legsDefence);
        Assert.Equal("Items/Pants", Icon(Ui.pantsSlot).sprite.name);
    }

    [Fact]
    public void UnequipTakesTheBonusesOffAndReturnsTheItem()
    {
        Click("pick Items/Shield id=5 type=1 defens=2 accBonus=1", "equip 0");
        // A left-hand item's defens of 2 is added to head, chest and legs defence alike, and all
        // three return to 0 on unequip.
        Assert.Equal((2, 2, 2, 1), (Hero.headDefence, Hero.chestDefence, Hero.legsDefence, Hero.acc));
        Click("unequip lhand");
        Assert.Equal((0, 0, 0, 0), (Hero.headDefence, Hero.chestDefence, Hero.legsDefence, Hero.acc));
        Assert.Equal("Items/Shield", Bag.item[0].GetComponent<item>().pathPrefab);
        Assert.Same(Bag.defaultSprite, Icon(Ui.lHandSlot).sprite);
        Assert.Same(Bag.defaultSprite, Ui.BattleImageLHand.sprite);
    }

    [Fact]
    public void GearSlotsTellWhenEmpty()
    {
        Click("pick Items/Armor id=6 type=4", "equip 0");
        Assert.False(Bag.chestIsEmpty());
        Assert.True(Bag.headIsEmpty() && Bag.pantsIsEmpty() && Bag.rHandIsEmpty() && Bag.lHandIsEmpty());
    }

    [Fact]
    public void OtherTypesLeaveTheBagUnworn()
    {
        // Type 7 is none of the gear types, so the ring leaves the bag without being worn or
        // adding its attack.
        Click("pick Items/Ring id=9 type=7 attack=4", "equip 0");
        Assert.Null(Bag.item[0]);
        Assert.Equal(0, Hero.maxAttack);
        Assert.True(Bag.headIsEmpty() && Bag.chestIsEmpty() && Bag.pantsIsEmpty() && Bag.rHandIsEmpty() && Bag.lHandIsEmpty());
    }

    [Fact]
    public void HealPotionRestoresHealthUpToMaxAndCountsDown()
    {
        // 50 + 30 = 80 after the first potion; the second gives 110, which restoreHP caps at 100.
        Click("pick Items/Potion id=7 type=6 isStackable=true restoreHp=30", "pick Items/Potion id=7 type=6 isStackable=true restoreHp=30", "heal");
        Assert.Equal(80, Hero.curHealth);
        Assert.Equal(80, Ui.helthSlider.value);
        Assert.Equal("1", Count(Icon(Ui.healPotionBtn)));
        Assert.Equal(1, Bag.item[0].GetComponent<item>().countItem);
        Click("heal");
        Assert.Equal(100, Hero.curHealth);
    }

    [Fact]
    public void TheLastPotionFreesItsSlotAndDisablesTheButton()
    {
        // One potion of 10 raises 50 to 60; using the last one empties slot 0, disables the button
        // and clears its count to an empty string.
        Click("pick Items/Potion id=7 type=6 isStackable=true restoreHp=10", "heal");
        Assert.Null(Bag.item[0]);
        Assert.False(Ui.healPotionBtn.GetComponent<Button>().interactable);
        Assert.Same(Bag.defaultSprite, Icon(Ui.healPotionBtn).sprite);
        Assert.Equal("", Count(Icon(Ui.healPotionBtn)));
        // Calling useHealPotion directly with no potion in the bag changes nothing, even though
        // the button check in Click is skipped.
        Bag.useHealPotion();
        Assert.Equal(60, Hero.curHealth);
        Click("pick Items/Potion id=7 type=6 isStackable=true restoreHp=10", "equip 0");
        Assert.False(Ui.healPotionBtn.GetComponent<Button>().interactable);
        Assert.Equal("", Count(Icon(Ui.healPotionBtn)));
        Bag.useHealPotion();
        Assert.Equal(60, Hero.curHealth);
    }

    [Fact]
    public void SaveCodeListsFilledSlots()
    {
        Assert.Equal("", Bag.inventoryToCode());
        // Equipping the sword empties slot 0, so only the two potions in slot 1 are listed; empty
        // slots add nothing, not even a separator.
        Click("pick Items/Sword id=1 type=2", "pick Items/Potion id=7 type=6 isStackable=true", "pick Items/Potion id=7 type=6 isStackable=true", "equip 0");
        Assert.Equal("Items/Potion:2", Bag.inventoryToCode());
    }

    [Fact]
    public void SaveRecordHoldsTheBagCode()
    {
        Click("pick Items/Sword id=1 type=2");
        PlayerData data = new PlayerData { inventoryCode = Bag.inventoryToCode() };
        // PlayerData carries the Serializable attribute and stores the bag code as a plain string.
        Assert.True(Attribute.IsDefined(typeof(PlayerData), typeof(SerializableAttribute)));
        Assert.Equal("Items/Sword:1", data.inventoryCode);
    }

    [Fact]
    public void TheStartReportsClicksThatDoNothing()
    {
        Assert.StartsWith("unknown field", Program.Click(hero, "pick Items/Sword colour=red"));
        Assert.StartsWith("slot 0 is empty", Program.Click(hero, "equip 0"));
        Assert.StartsWith("nothing is worn", Program.Click(hero, "unequip head"));
        Assert.StartsWith("the heal button is disabled", Program.Click(hero, "heal"));
        Assert.StartsWith("usage", Program.Click(hero, "dance"));
        Assert.Equal("", Bag.inventoryToCode());
    }
}
