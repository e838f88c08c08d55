/*
 * Runs the game's inventory scripts from the console without the engine. Main builds the scene
 * once, then for each input line calls Click, prints any report it returns and always prints
 * Screen, so the state shows even after a rejected command. BuildScene fills every UiManager field
 * by hand and wakes the UI before the hero, which sets the static UiManager.instance that Click,
 * Screen and Player.restoreHP read. Screen reads back only what the scene objects show, through
 * the child layout WithIcon builds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It builds the scene, wakes the scripts in scene order and
/// passes typed clicks on, one command a line, printing what the screen shows after each.
/// </summary>
public class Program
{
    const string Usage = "usage: pick PATH field=value ... | equip N | unequip head|chest|legs|lhand|rhand | heal";

    public static void Main(string[] args)
    {
        // With no argument the bag gets 6 slots; a non-numeric first argument makes int.Parse
        // throw before anything is built.
        GameObject hero = BuildScene(args.Length > 0 ? int.Parse(args[0]) : 6);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string report = Click(hero, line);
            if (report != null)
            {
                Console.WriteLine(report);
            }
            Console.WriteLine(Screen(hero));
        }
    }

    /// <summary>
    /// Builds the UI with a bag of the given number of slots and the hero, wakes them and returns
    /// the hero.
    /// </summary>
    public static GameObject BuildScene(int slots)
    {
        // One shared placeholder: it is the starting sprite of the heal button, each gear slot and
        // each battle image, and also the bag's defaultSprite, which the tests compare by
        // reference; bag slots start with no sprite.
        Sprite empty = new Sprite("empty");
        UiManager ui = new GameObject("UI").AddComponent<UiManager>();
        ui.inventorySlotsParent = new GameObject("Slots");
        // Child order under Slots is the slot index that equip N and Screen use, so slot i is the
        // i-th child added here.
        for (int i = 0; i < slots; i++)
        {
            Slot("Slot" + i, null).transform.parent = ui.inventorySlotsParent.transform;
        }
        ui.healPotionBtn = WithIcon(new GameObject("HealPotion"), empty);
        ui.healPotionBtn.AddComponent<Button>().interactable = false;
        ui.helmetSlot = Slot("Helmet", empty);
        ui.armorSlot = Slot("Armor", empty);
        ui.pantsSlot = Slot("Pants", empty);
        ui.lHandSlot = Slot("LHand", empty);
        ui.rHandSlot = Slot("RHand", empty);
        ui.BattleImageHelmet = Picture("BattleHelmet", empty);
        ui.BattleImageArmor = Picture("BattleArmor", empty);
        ui.BattleImagePants = Picture("BattlePants", empty);
        ui.BattleImageLHand = Picture("BattleLHand", empty);
        ui.BattleImageRhand = Picture("BattleRHand", empty);
        ui.helthSlider = new GameObject("HealthBar").AddComponent<Slider>();
        ui.helthSlider.maxValue = 100;
        ui.helthSlider.value = 50;
        ui.itemDescriptionDefoult = "Choose an item";
        ui.currEquipItemDescriptionDefoult = "Nothing chosen";
        ui.itemDescription = new GameObject("ItemDescription").AddComponent<Text>();
        ui.currEquipItemDescription = new GameObject("CurrEquipItemDescription").AddComponent<Text>();
        ui.itemBtn = new GameObject("ItemButton");

        GameObject hero = new GameObject("Hero");
        Player player = hero.AddComponent<Player>();
        player.maxHealth = 100;
        player.curHealth = 50;
        inventory bag = hero.AddComponent<inventory>();
        // The list starts empty; the tests expect one entry per slot once the hero has woken, and
        // Click indexes it by slot number.
        bag.item = new List<GameObject>();
        bag.defaultSprite = empty;

        // The UI wakes first, so UiManager.instance already points at it when the hero's
        // components wake; SendMessage reaches the private Awake methods by reflection.
        ui.gameObject.SendMessage("Awake");
        hero.SendMessage("Awake");
        return hero;
    }

    static GameObject Slot(string name, Sprite sprite)
    {
        GameObject slot = WithIcon(new GameObject(name), sprite);
        slot.AddComponent<CurrentSlot>();
        return slot;
    }

    /// <summary>
    /// Child 0 holds the icon's Image, and its child 0 the count's Text.
    /// </summary>
    static GameObject WithIcon(GameObject holder, Sprite sprite)
    {
        // Screen and the tests find the icon and the count with GetChild(0), so each must stay the
        // first child of its parent; the count text starts null, which Screen prints as no count.
        Image icon = Picture("Icon", sprite);
        icon.transform.parent = holder.transform;
        new GameObject("Count").AddComponent<Text>().transform.parent = icon.transform;
        return holder;
    }

    static Image Picture(string name, Sprite sprite)
    {
        Image image = new GameObject(name).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// Runs one typed command; returns what is reported, or null.
    /// </summary>
    public static string Click(GameObject hero, string line)
    {
        inventory bag = hero.GetComponent<inventory>();
        UiManager ui = UiManager.instance;
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length > 0 ? words[0] : "")
        {
            // The when guards send pick without a path, and equip, unequip or heal with the wrong
            // number of words, to the default case.
            case "pick" when words.Length > 1:
                GameObject obj = new GameObject(words[1]);
                SpriteRenderer renderer = obj.AddComponent<SpriteRenderer>();
                renderer.sprite = new Sprite(words[1]);
                item data = obj.AddComponent<item>();
                data.pathPrefab = words[1];
                data.image = renderer.sprite;
                data.countItem = 1;
                // Splitting at the first '=' only: restoreHp=30 gives [restoreHp, 30], and a word
                // with no '=' gives one element, reported below.
                foreach (string[] pair in words.Skip(2).Select(word => word.Split('=', 2)))
                {
                    FieldInfo field = typeof(item).GetField(pair[0]);
                    if (field == null || pair.Length < 2)
                    {
                        // Returning here skips pickUpItem, so the new object never reaches the
                        // bag, even if earlier words already set fields on it.
                        return "unknown field: " + pair[0];
                    }
                    // Invariant culture makes 0.5 parse as one half in any locale; true and false
                    // fill bool fields, and a value that does not convert throws out of Click.
                    field.SetValue(data, Convert.ChangeType(pair[1], field.FieldType, CultureInfo.InvariantCulture));
                }
                bag.pickUpItem(obj);
                return null;
            case "equip" when words.Length == 2:
                int n;
                if (!int.TryParse(words[1], out n) || n < 0 || n >= ui.inventorySlotsParent.transform.childCount)
                {
                    return Usage;
                }
                if (bag.item[n] == null)
                {
                    return "slot " + n + " is empty";
                }
                GameObject slot = ui.inventorySlotsParent.transform.GetChild(n).gameObject;
                // CurrItem is set from the slot's held object before equipItem is given the slot,
                // the same order the tests use when they call equipItem themselves.
                bag.CurrItem = slot.GetComponent<CurrentSlot>().ObjLink;
                bag.equipItem(slot);
                return null;
            case "unequip" when words.Length == 2:
                Dictionary<string, (GameObject slot, bool empty)> gear = new Dictionary<string, (GameObject, bool)>
                {
                    ["head"] = (ui.helmetSlot, bag.headIsEmpty()),
                    ["chest"] = (ui.armorSlot, bag.chestIsEmpty()),
                    ["legs"] = (ui.pantsSlot, bag.pantsIsEmpty()),
                    ["lhand"] = (ui.lHandSlot, bag.lHandIsEmpty()),
                    ["rhand"] = (ui.rHandSlot, bag.rHandIsEmpty()),
                };
                if (!gear.ContainsKey(words[1]))
                {
                    return Usage;
                }
                if (gear[words[1]].empty)
                {
                    return "nothing is worn on " + words[1];
                }
                bag.unequip(gear[words[1]].slot);
                return null;
            case "heal" when words.Length == 1:
                // Heal goes through the button's interactable flag as a real click would; calling
                // useHealPotion directly skips this check.
                if (!ui.healPotionBtn.GetComponent<Button>().interactable)
                {
                    return "the heal button is disabled";
                }
                bag.useHealPotion();
                return null;
            default:
                return Usage;
        }
    }

    /// <summary>
    /// What the screen shows, read from the scene objects.
    /// </summary>
    public static string Screen(GameObject hero)
    {
        UiManager ui = UiManager.instance;
        Player p = hero.GetComponent<Player>();
        Transform slots = ui.inventorySlotsParent.transform;
        string bag = string.Join(" ", Enumerable.Range(0, slots.childCount).Select(i =>
        {
            // A bag slot whose icon is disabled prints as a dash; a count shows after an x, so a
            // stack of two potions in slot 0 prints 0:Items/Potionx2.
            Image icon = slots.GetChild(i).GetChild(0).GetComponent<Image>();
            string count = icon.transform.GetChild(0).GetComponent<Text>().text;
            return i + ":" + (icon.enabled ? icon.sprite.name : "-") + (string.IsNullOrEmpty(count) ? "" : "x" + count);
        }));
        Func<GameObject, string> worn = slot => slot.transform.GetChild(0).GetComponent<Image>().sprite.name;
        Transform heal = ui.healPotionBtn.transform.GetChild(0);
        // Invariant formatting keeps float stats such as dodge 0.5 written with a dot, which the
        // tests match as text.
        return "bag: " + bag + "\n"
            + "gear: head=" + worn(ui.helmetSlot) + " chest=" + worn(ui.armorSlot) + " legs=" + worn(ui.pantsSlot)
            + " lhand=" + worn(ui.lHandSlot) + " rhand=" + worn(ui.rHandSlot) + "\n"
            + FormattableString.Invariant($"hero: health {p.curHealth}/{p.maxHealth} bar {ui.helthSlider.value}/{ui.helthSlider.maxValue} attack {p.minAttack}-{p.maxAttack} defence {p.headDefence}/{p.chestDefence}/{p.legsDefence} str {p.str} dex {p.dex} acc {p.acc} vit {p.vit} dodge {p.dodgeChance} crit {p.criticalChance}") + "\n"
            + "heal: " + (ui.healPotionBtn.GetComponent<Button>().interactable ? "on " : "off ") + heal.GetChild(0).GetComponent<Text>().text + "\n"
            + "code: " + hero.GetComponent<inventory>().inventoryToCode();
    }
}
