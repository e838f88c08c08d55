/*
 * Holds the UI objects that the scene builder assigns, and on waking stores itself in the static
 * instance that other scripts read.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's UI, reached through instance once it wakes.
/// </summary>
public class UiManager : MonoBehaviour
{
    public static UiManager instance;

    public GameObject inventorySlotsParent;
    public GameObject healPotionBtn;
    public GameObject itemBtn;
    public GameObject helmetSlot, armorSlot, pantsSlot, lHandSlot, rHandSlot;

    public Text itemDescription;
    public Text currEquipItemDescription;
    public string itemDescriptionDefoult;
    public string currEquipItemDescriptionDefoult;

    public Image BattleImageHelmet, BattleImageArmor, BattleImagePants, BattleImageLHand, BattleImageRhand;
    public Slider helthSlider;

    private void Awake()
    {
        // The last UiManager to wake replaces any earlier one; before any wakes, instance is null.
        instance = this;
    }

    public void hideItemBtn()
    {
        itemBtn.SetActive(false);
    }
}
