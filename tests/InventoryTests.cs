/*
 * Drives the player inventory through its game-facing paths and checks bag slots, coins,
 * experience and HUD text afterwards. It covers stacking, pickups by hovering with E, coin and
 * experience drops, refusals when the bag or purse is short, potions with sickness, dragging and
 * equipping, merchant trading and chest slots. Play, Place, Hover, Click, Text and Hud come from
 * PlayerTests through the static import; Bag reads the private inventoryItems array, and Holds
 * checks a slot's item by reference together with its count.
 */
using System.Linq;
using NewInventorySystem;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.PlayerTests;

namespace Tests;

public class InventoryTests
{
    const PointerEventData.InputButton Right = PointerEventData.InputButton.Right;

    internal static InventoryItem[] Bag(PlayerInstance h) => Host.Get<InventoryItem[]>(h.PlayerInventoryNew, "inventoryItems");

    /// <summary>
    /// Builds a plain item asset whose guid equals its name and whose icon sprite carries that
    /// name; price and quest flag are optional.
    /// </summary>
    static DefaultItem Item(string name, bool stacked = false, int price = 10, bool quest = false) =>
        World.Asset<DefaultItem>(("nameItem", name), ("guidItem", name), ("isStacked", stacked), ("price", price),
            ("isQuestItem", quest), ("icon", new Sprite(name)));

    static ArmorItem Armour(string name, int armour) =>
        World.Asset<ArmorItem>(("nameItem", name), ("guidItem", name), ("armor", armour), ("armorType", 0), ("icon", new Sprite(name)));

    static void Holds(InventoryItem s, ItemAbstractObject item, int count)
    {
        Assert.Same(item, s.Item);
        Assert.Equal(count, s.Count);
    }

    /// <summary>
    /// Collects the text of every active ItemPopupView under the popup manager, so tests can
    /// compare the popups now shown.
    /// </summary>
    static string[] ItemPopups() => World.Tree(ItemPopupManager.Instance.gameObject)
        .Where(g => g.activeSelf && g.GetComponent<ItemPopupView>() != null).Select(g => g.GetComponentInChildren<TMP_Text>().text).ToArray();

    /// <summary>
    /// Returns the modal's message while the modal object is active and null otherwise, so a closed
    /// modal can be checked with Assert.Null.
    /// </summary>
    static string Modal() => Host.Get<GameObject>(PlayerModalInfo.Instance, "modal").activeSelf ? Text(PlayerModalInfo.Instance, "message") : null;

    /// <summary>
    /// Builds a shop panel with one goods slot holding item and count, a sell drop zone with
    /// isNeedSell on, and a merchant pointing at that shop. The panel starts inactive and
    /// merchant.Interact opens it; one frame runs after the build.
    /// </summary>
    static (MerchantInteract, InventoryItem goods, GameObject sell) Shop(ItemAbstractObject item, int count)
    {
        MerchantInteract merchant = null;
        InventoryItem goods = null;
        GameObject sell = null;
        Host.Build(() =>
        {
            var panel = new GameObject("Shop", typeof(RectTransform));
            goods = Host.Child(panel, "Goods", typeof(RectTransform), typeof(Image), typeof(InventoryItem), typeof(PointerClickShop)).GetComponent<InventoryItem>();
            goods.Item = item;
            goods.Count = count;
            sell = Host.Child(panel, "Sell", typeof(RectTransform), typeof(PointerDropShop));
            Host.Set(sell.GetComponent<PointerDropShop>(), "isNeedSell", true);
            World.Add<InventoryShop>(panel, ("shopItems", new[] { goods }));
            World.Wire(panel);
            panel.SetActive(false);
            var m = new GameObject("Merchant");
            World.Add<CircleCollider2D>(m).isTrigger = true;
            merchant = World.Add<MerchantInteract>(m);
            merchant.shop = panel.GetComponent<InventoryShop>();
        });
        Host.Frame();
        return (merchant, goods, sell);
    }

    /// <summary>
    /// Creates n chest slots under panel. Each carries the click and drop handlers the chest tests
    /// use.
    /// </summary>
    static ChestInventoryItem[] ChestSlots(GameObject panel, int n) => Enumerable.Range(0, n).Select(i =>
        Host.Child(panel, "Chest" + i, typeof(RectTransform), typeof(Image), typeof(ChestInventoryItem), typeof(PointerClickChest),
            typeof(PointerDropChess)).GetComponent<ChestInventoryItem>()).ToArray();

    [Theory]
    [InlineData(true, 5, 0)]
    [InlineData(false, 2, 3)]
    public void StackableItemsJoinTheirSlotOthersTakeTheNextEmptyOne(bool stacked, int first, int second)
    {
        // Adds 2 and then 3 of one herb. A stackable herb ends as 5 in slot 0 with slot 1 empty,
        // and a non-stackable one ends as 2 and 3 in two slots.
        var hero = Play();
        var herb = Item("Трава", stacked);
        Assert.True(hero.PlayerInventoryNew.AddItem(herb, 2));
        Assert.True(hero.PlayerInventoryNew.AddItem(herb, 3));
        var bag = Bag(hero);
        Holds(bag[0], herb, first);
        Assert.Equal(first.ToString(), bag[0].CountItem.text);
        Holds(bag[1], stacked ? null : herb, second);
        // Either way a single popup reading x5 must show, and it must sit under an object named
        // "container".
        Assert.Equal(new[] { "Трава x5" }, ItemPopups());
        Assert.Equal("container", World.Tree(ItemPopupManager.Instance.gameObject).Single(g => g.activeSelf && g.GetComponent<ItemPopupView>() != null).transform.parent.name);
    }

    [Fact]
    public void HoverAndEPickUpItemsIntoTheBagWithAPopup()
    {
        var hero = Play();
        var herb = Item("Трава", stacked: true);
        var drop = Place<DroppedItemIteract>(new Vector2(0.5f, 0), ("item", herb), ("count", 2));
        var box = Place<StorageInteract>(new Vector2(-0.5f, 0), ("item", herb), ("count", 3));
        // E is held while hovering the dropped item, then released. The pickup must hide the drop,
        // put 2 in the bag and show a popup.
        Host.Press(KeyCode.E);
        Hover(drop);
        Host.Release(KeyCode.E);
        Assert.False(drop.gameObject.activeSelf);
        Holds(Bag(hero)[0], herb, 2);
        Assert.Equal(new[] { "Трава x2" }, ItemPopups());

        Host.Press(KeyCode.E);
        // The storage adds its 3 onto the same stack to make 5, then no longer allows interaction.
        Hover(box);
        Holds(Bag(hero)[0], herb, 5);
        Assert.Equal(new[] { "Трава x5" }, ItemPopups());
        Assert.False(box.IsInteractionAllowed());
    }

    [Theory]
    [InlineData(DropedItems.ItemDropType.Coin, 7, 0)]
    [InlineData(DropedItems.ItemDropType.Exp, 0, 7)]
    public void HoveringADropGivesItsCoinsOrExperience(DropedItems.ItemDropType type, int coins, int exp)
    {
        var hero = Play();
        // The drop holds 7 coins and 7 experience but pays only the part that matches its type.
        // The HUD shows coins with a trailing space and experience out of 100.
        var drop = Place<DropedItems>(new Vector2(0.5f, 0), ("type", type), ("coin", 7), ("exp", 7));
        Hover(drop);
        Assert.False(drop.gameObject.activeSelf);
        Assert.Equal((coins, exp), (hero.PlayerInventoryNew.CurrentCoin, hero.PlayerStats.CurrentExperience));
        Assert.Equal(coins + " ", Text(Hud(hero), "coinText"));
        Assert.Equal(exp + "/100", Text(Hud(hero), "expText"));
    }

    [Theory]
    [InlineData("pickup", 10, "Не места в инвентаре")]
    [InlineData("shop", 10, "Нет места в инвентаре")]
    [InlineData("shop", 51, "Не хватает монет для покупки")]
    [InlineData("chest", 10, "Нет места в инвентаре")]
    public void AFullBagOrPurseRefusesWithAMessage(string source, int price, string message)
    {
        var hero = Play(coins: 50);
        // Six distinct items fill the bag, which the next assert confirms by the refusal of one
        // more stackable gem.
        foreach (var i in Enumerable.Range(0, 6)) hero.PlayerInventoryNew.AddItem(Item("Камень" + i), 0);
        var gem = Item("Самоцвет", stacked: true, price: price);
        Assert.False(hero.PlayerInventoryNew.AddItem(gem, 1));
        Component left;
        if (source == "pickup")
        {
            Host.Press(KeyCode.E);
            Hover(left = Place<DroppedItemIteract>(new Vector2(0.5f, 0), ("item", gem), ("count", 1)));
            Assert.True(left.gameObject.activeSelf);
        }
        else if (source == "shop")
        {
            // Buying must fail: a price of 10 fails on bag space, and 51 fails on the 50-coin
            // purse.
            var (merchant, goods, _) = Shop(gem, 1);
            merchant.Interact();
            Click(left = goods);
        }
        else
        {
            ChestInventoryItem slot = null;
            // Taking the gem from a one-slot chest must fail on bag space.
            Host.Build(() => World.Wire((slot = ChestSlots(new GameObject("Chest", typeof(RectTransform)), 1)[0]).transform.parent.gameObject));
            slot.Item = gem;
            Click(left = slot);
        }
        // Every path must show its message, charge no coins and keep the gem out of the bag. Where
        // the source is an InventoryItem, the gem must also stay in it.
        Assert.Equal(message, Modal());
        Assert.Equal(50, hero.PlayerInventoryNew.CurrentCoin);
        Assert.DoesNotContain(Bag(hero), s => s.Item == gem);
        if (left is InventoryItem shown) Assert.Same(gem, shown.Item);
        // The modal must have closed by itself within 130 frames.
        Host.RunFrames(130);
        Assert.Null(Modal());
    }

    [Fact]
    public void RightClickedPotionHealsWithAGreenNumberAndSicknessBlocksHealingUntilItEnds()
    {
        var hero = Play();
        Host.Set(hero.Unit, "isRegenerate", false);
        var sickness = World.Asset<ScriptablePotionSicknessBuff>(("buffName", "Тошнота"), ("duration", 3f), ("guidItem", "sick"));
        var potion = World.Asset<HealingPotionItem>(("nameItem", "Зелье"), ("guidItem", "potion"), ("isStacked", true),
            ("health", 30), ("potionSickness", sickness));
        hero.PlayerInventoryNew.AddItem(potion, 3);
        hero.OpenInventory(true, false);
        // HP drops from 100 to 50. The first right-click on the potion heals 30 to reach 80 and
        // leaves 2 potions, with a popup showing "30" in green.
        hero.Unit.TakeDamage(50);
        var slot = Bag(hero)[0];
        Click(slot, Right);
        Assert.Equal(80, hero.Unit.CurrentHp);
        Holds(slot, potion, 2);
        Assert.Equal("80/100", Text(Hud(hero), "health"));
        var popup = World.Tree(DamagePopup.DamagePopupManager.Instance.gameObject).Single(g => g.activeSelf && g.GetComponent<DamagePopup.DamagePopup>() != null);
        Assert.Equal("30", popup.GetComponent<TMP_Text>().text);
        Assert.Equal(new Color(0.3f, 0.8f, 0.3f), popup.GetComponent<TMP_Text>().color);

        // Sickness now blocks the second click: HP stays at 80, the count stays at 2 and IsHeal is
        // false.
        Click(slot, Right);
        Assert.Equal(80, hero.Unit.CurrentHp);
        Assert.Equal(2, slot.Count);
        Assert.False(hero.IsHeal);
        // After 200 frames, past the 3-second sickness, healing is allowed again, and the next
        // potion tops HP up from 80 to 100 with 1 potion left.
        Host.RunFrames(200);
        Assert.True(hero.IsHeal);
        Click(slot, Right);
        Assert.Equal(100, hero.Unit.CurrentHp);
        Assert.Equal(1, slot.Count);
    }

    [Fact]
    public void DraggingMovesAndSwapsStacksAndRightClickEquipsWeaponAndArmour()
    {
        var hero = Play();
        var inv = hero.PlayerInventoryNew;
        var bag = Bag(hero);
        hero.OpenInventory(true, false);
        var herb = Item("Трава", true);
        var ore = Item("Руда", true);
        inv.AddItem(herb, 3);
        inv.AddItem(ore, 2);
        // Dragging the herbs onto empty slot 2 moves them. Dragging the ore from slot 1 onto slot
        // 2 then swaps the two stacks.
        EventSystem.Drag(bag[0].gameObject, bag[2].gameObject);
        Holds(bag[0], null, 0);
        Holds(bag[2], herb, 3);
        EventSystem.Drag(bag[1].gameObject, bag[2].gameObject);
        Holds(bag[1], herb, 3);
        Holds(bag[2], ore, 2);

        var sword = World.Sword();
        var mail = Armour("Кольчуга", 5);
        var plate = Armour("Латы", 8);
        // The bag's empty slots are 0, 3 and 4, which is why the sword, the mail and the plate are
        // clicked there.
        inv.AddItem(sword, 0);
        inv.AddItem(mail, 0);
        inv.AddItem(plate, 0);
        // A right-click equips the sword into the primary slot, empties bag slot 0, makes Primary
        // the current weapon type and shows the sword's sprite in the status bar.
        Click(bag[0], Right);
        Assert.Same(sword, inv.PrimarySlot.Item);
        Assert.Null(bag[0].Item);
        Assert.Equal(Enum.WeaponInventoryType.Primary, hero.PlayerAttack.CurrentWeaponType);
        Assert.Equal("Sword", hero.GetComponentInChildren<PlayerStatusBar>().mainWeaponUI.sprite.name);

        var armourSlot = Host.Get<EquipmentArmorItem[]>(inv, "armorSlots")[0].GetComponent<InventoryItem>();
        Click(bag[3], Right);
        Holds(armourSlot, mail, 0);
        Assert.Equal((5, "5 "), (hero.PlayerStats.TotalArmor, Text(Hud(hero), "armor")));
        // Equipping the plate over the mail raises armour from 5 to 8 and returns the mail to the
        // bag slot the plate came from.
        Click(bag[4], Right);
        Holds(armourSlot, plate, 0);
        Holds(bag[4], mail, 0);
        Assert.Equal(8, hero.PlayerStats.TotalArmor);
        // A drag from the armour slot onto itself changes nothing. A drag to an empty bag slot
        // unequips the plate and sets armour and its HUD text to 0.
        EventSystem.Drag(armourSlot.gameObject, armourSlot.gameObject);
        Holds(armourSlot, plate, 0);
        Assert.Equal(8, hero.PlayerStats.TotalArmor);
        EventSystem.Drag(armourSlot.gameObject, bag[0].gameObject);
        Holds(bag[0], plate, 0);
        Holds(armourSlot, null, 0);
        Assert.Equal((0, "0 "), (hero.PlayerStats.TotalArmor, Text(Hud(hero), "armor")));

        // A drag dropped nowhere puts the stack back once; the slot emptied later stays empty.
        EventSystem.Drag(bag[2].gameObject, new GameObject("Nowhere"));
        Holds(bag[2], ore, 2);
        // The ore is removed after the cancelled drag, so the later drag from that now-empty slot
        // must leave both slots empty.
        inv.RemoveItem(ore, 2);
        EventSystem.Drag(bag[2].gameObject, bag[5].gameObject);
        Holds(bag[2], null, 0);
        Holds(bag[5], null, 0);
    }

    [Fact]
    public void TheMerchantSellsForCoinsAndBuysBackAtHalfPrice()
    {
        var hero = Play(coins: 30);
        var potion = Item("Зелье", stacked: true, price: 10);
        var (merchant, goods, sell) = Shop(potion, 1);
        // Opening the shop also shows the hero's background and adds an OpenInventory disarm
        // debuff; walking away must undo all three.
        merchant.Interact();
        Assert.True(merchant.shop.gameObject.activeSelf);
        Assert.True(hero.backGround.activeSelf);
        Assert.Contains("OpenInventory", hero.PlayerStats.DisarmDebuff);
        // Two purchases at 10 each take coins from 30 to 10, while the shop's goods slot still
        // offers the potion.
        Click(goods);
        Click(goods);
        var slot = Bag(hero)[0];
        Holds(slot, potion, 2);
        Assert.Equal(10, hero.PlayerInventoryNew.CurrentCoin);
        Assert.Same(potion, goods.Item);
        Assert.Equal("10 ", Text(Hud(hero), "coinText"));

        // Selling the 2-potion stack at half of the price of 10 brings 10 coins back, from 10 to
        // 20.
        EventSystem.Drag(slot.gameObject, sell);
        Assert.Null(slot.Item);
        Assert.Equal(20, hero.PlayerInventoryNew.CurrentCoin);

        hero.transform.position = new Vector3(5, 0, 0);
        Host.Frame();
        Assert.False(merchant.shop.gameObject.activeSelf);
        Assert.False(hero.backGround.activeSelf);
        Assert.DoesNotContain("OpenInventory", hero.PlayerStats.DisarmDebuff);
    }

    [Theory]
    [InlineData(true, GameStage.FirstAct)]
    [InlineData(false, GameStage.NewGame)]
    public void TheShopRefusesQuestItemsAndTutorialSales(bool quest, GameStage stage)
    {
        // The shop must refuse the sale either when the item is a quest item or when the game is
        // at the NewGame stage: the letter stays in slot 0 and coins stay at 5.
        var hero = Play(coins: 5, stage: stage);
        var letter = Item("Письмо", price: 40, quest: quest);
        var (merchant, _, sell) = Shop(Item("Зелье"), 1);
        hero.PlayerInventoryNew.AddItem(letter, 0);
        merchant.Interact();
        EventSystem.Drag(Bag(hero)[0].gameObject, sell);
        Assert.Same(letter, Bag(hero)[0].Item);
        Assert.Equal(5, hero.PlayerInventoryNew.CurrentCoin);
    }

    [Fact]
    public void ChestSlotsTradeStacksWithTheBagWhileTheChestItselfStaysShut()
    {
        var hero = Play();
        var gem = Item("Самоцвет", true);
        var ore = Item("Руда", true);
        ChestInteract chest = null;
        ChestInventoryItem[] slots = null;
        GameObject panel = null;
        Host.Build(() =>
        {
            panel = new GameObject("ChestPanel", typeof(RectTransform));
            slots = ChestSlots(panel, 2);
            World.Wire(panel);
            panel.SetActive(false);
        });
        // The chest is placed after the build, and each slot is given a reference to it.
        chest = Place<ChestInteract>(new Vector2(0.5f, 0), ("chestPanel", panel), ("inventoryItems", slots));
        foreach (var s in slots) s.Chest = chest;
        slots[0].Item = gem;
        slots[0].Count = 4;
        Host.Press(KeyCode.E);
        // Hovering the chest with E must leave its panel shut, so the test opens the panel and the
        // inventory by hand.
        Hover(chest);
        Assert.False(panel.activeSelf);

        panel.SetActive(true);
        hero.OpenInventory(true, true);
        // Clicking the chest slot moves all 4 gems into the bag. Dragging them back fills chest
        // slot 1.
        Click(slots[0]);
        Holds(Bag(hero)[0], gem, 4);
        Holds(slots[0], null, 0);
        EventSystem.Drag(Bag(hero)[0].gameObject, slots[1].gameObject);
        Holds(slots[1], gem, 4);
        Holds(Bag(hero)[0], null, 0);
        hero.PlayerInventoryNew.AddItem(ore, 2);
        // Dragging the ore onto the gem-holding chest slot swaps them: the chest gets 2 ore and
        // the bag gets the 4 gems back.
        EventSystem.Drag(Bag(hero)[0].gameObject, slots[1].gameObject);
        Holds(slots[1], ore, 2);
        Holds(Bag(hero)[0], gem, 4);
    }
}
