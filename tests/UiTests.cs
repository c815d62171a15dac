/*
 * Tests the game UI through the Host and World helpers. Each test resets the world, builds the
 * managers and a hero inside Host.Build, and then moves time forward with Host.Frame or
 * Host.RunFrames. It then checks the state of the tooltip, damage and item popups, the modal
 * message and the speech bubble. Timed behaviour is checked by running a set number of frames on
 * each side of the expected expiry. Private members of the UI components are read by name through
 * Host.Get.
 */
using System.Collections.Generic;
using System.Linq;
using DamagePopup;
using Enum;
using Events.Event;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class UiTests
{
    /// <summary>
    /// Resets World, then creates the managers, the hero and any extra objects from build inside a
    /// single Host.Build callback. It then runs one frame so the scene has ticked before the test
    /// acts. The hero is captured from inside the callback and returned.
    /// </summary>
    static PlayerInstance Start(System.Action build = null)
    {
        World.Reset();
        PlayerInstance hero = null;
        Host.Build(() =>
        {
            World.Managers();
            hero = World.Hero();
            build?.Invoke();
        });
        Host.Frame();
        return hero;
    }

    [Theory]
    [InlineData(InteractType.Speak, "Russian", "Говорить")]
    [InlineData(InteractType.Inspect, "Russian", "Осмотреть")]
    [InlineData(InteractType.Look, "Russian", "Посмотреть")]
    [InlineData(InteractType.PickUp, "Russian", "Поднять")]
    [InlineData(InteractType.PickUp, "English", "Pick up")]
    public void HoverNearInteractable_ShowsTranslatedPrompt(InteractType type, string language, string prompt)
    {
        // Adds an English translation keyed by the Russian prompt text, so the PickUp case under
        // English is expected to show "Pick up".
        LeanLocalization.AddPhrase("English", "Поднять", "Pick up");
        GameObject column = null;
        var hero = Start(() =>
        {
            column = new GameObject("Column", typeof(BoxCollider2D));
            column.transform.position = new Vector3(3, 0, 0);
            World.Add<ColumnPuzzle>(column, ("interactType", type));
        });
        LeanLocalization.CurrentLanguage = language;
        var tip = TooltipSystem.Instance.tooltip;
        Host.MoveMouse(Camera.main.WorldToScreenPoint(column.transform.position));
        Host.Frame();
        // The mouse is over the column, but the hero is still three units away, so no prompt
        // should appear yet.
        Assert.False(tip.gameObject.activeSelf);
        // Placing the hero 0.6 units from the column is expected to bring it within range, so the
        // prompt shows while the mouse stays on the column.
        hero.transform.position = new Vector3(3, 0.6f, 0);
        Host.Frame();
        Assert.True(tip.gameObject.activeSelf);
        Assert.Equal(prompt, tip.headerField.text);
        // An interact prompt fills only the header, and the content field stays empty.
        Assert.Equal("", tip.contentField.text);
        Host.MoveMouse(Vector3.zero);
        Host.Frame();
        Assert.False(tip.gameObject.activeSelf);
    }

    /// <summary>
    /// Each stat row is expected only for a non-zero stat. In the first case, armor 5 gives "+5",
    /// resist 0.2 gives "+20%" and speed 0 gives no row. In the second case, resist 0 gives no row
    /// and speed -1 gives "-1". Positive values are green and negative ones are red.
    /// </summary>
    [Theory]
    [InlineData(5, 0f, 0.2f, "+5 +20%", "GG")]
    [InlineData(3, -1f, 0f, "+3 -1", "GR")]
    public void ItemTooltip_ShowsTranslatedTextAndStatRows_GoneOnExit(int armor, float speed, float resist, string values, string colors)
    {
        var hero = Start();
        LeanLocalization.AddPhrase("Russian", "helm.name", "Шлем");
        LeanLocalization.AddPhrase("Russian", "helm.desc", "Крепкий");
        hero.PlayerInventoryNew.AddItem(World.Asset<ArmorItem>(("nameItem", "helm.name"), ("description", "helm.desc"), ("guidItem", "helm"),
            ("armor", armor), ("moveSpeed", speed), ("magicResistence", resist)), 0);
        hero.OpenInventory(true, false);
        var slot = Host.Get<InventoryItem[]>(hero.PlayerInventoryNew, "inventoryItems")[0].gameObject;
        var tip = TooltipSystem.Instance.tooltip;
        EventSystem.Enter(slot);
        Host.Frame();
        Assert.True(tip.gameObject.activeSelf);
        Assert.Equal("Шлем", tip.headerField.text);
        Assert.Equal("Крепкий", tip.contentField.text);
        var rows = Host.Get<List<GameObject>>(tip, "statsList").Select(g => g.GetComponent<AdditionalStat>().Value).ToList();
        Assert.Equal(values, string.Join(" ", rows.Select(r => r.text)));
        Assert.Equal(colors, string.Concat(rows.Select(r => r.color == Color.green ? "G" : r.color == Color.red ? "R" : "?")));
        EventSystem.Exit(slot);
        Host.Frame();
        Assert.False(tip.gameObject.activeSelf);
        // Unity's overloaded == reports destroyed objects as null, so this checks that leaving the
        // slot destroyed every stat row.
        Assert.All(rows, r => Assert.True(r == null));
    }

    [Fact]
    public void DummyHit_ShowsRoundedNumberRisingOverIt_ThenGoes()
    {
        TrainingDummy dummy = null;
        Start(() =>
        {
            var d = new GameObject("Dummy", typeof(Animator), typeof(TrainingDummy));
            d.transform.position = new Vector3(1, 1, 0);
            dummy = World.Wire(d).GetComponent<TrainingDummy>();
        });
        // 31.6 damage is expected to display rounded as "32".
        dummy.Damage(31.6f, DamageTypeEnum.Physical, WeaponTypeEnum.Sword);
        var popup = World.Tree(DamagePopupManager.Instance.gameObject).Single(g => g.activeSelf && g.GetComponent<DamagePopup.DamagePopup>() != null);
        var text = popup.GetComponent<TextMeshProUGUI>();
        Assert.Equal("32", text.text);
        Assert.Equal(new Color(0.9f, 0.3f, 0.3f), text.color);
        var start = Camera.main.WorldToScreenPoint(dummy.transform.position);
        // The popup starts at the dummy's screen position, compared to three decimal places.
        Assert.Equal(start.y, popup.transform.position.y, 3);
        // Still active after 60 frames and gone by frame 75, which places the popup's lifetime
        // between those two counts.
        Host.RunFrames(60);
        Assert.True(popup.activeSelf);
        Assert.True(popup.transform.position.y > start.y);
        Host.RunFrames(15);
        Assert.False(popup.activeSelf);
    }

    [Fact]
    public void Pickups_OnePopupPerItemAddingCounts_GoesAfterLifetime()
    {
        var hero = Start();
        var herb = World.Asset<DefaultItem>(("nameItem", "Трава"), ("guidItem", "herb"), ("isStacked", true));
        hero.PlayerInventoryNew.AddItem(herb, 2);
        Host.RunFrames(60);
        // A second pickup of the same stacked item within the lifetime merges into the existing
        // popup, showing the summed count 2 + 3 = 5.
        hero.PlayerInventoryNew.AddItem(herb, 3);
        var shown = World.Tree(ItemPopupManager.Instance.gameObject).Select(g => g.GetComponent<ItemPopupView>()).Where(v => v != null && v.gameObject.activeSelf).ToList();
        Assert.Equal("Трава x5", Host.Get<TextMeshProUGUI>(Assert.Single(shown), "text").text);
        // Counted from the second add, the popup is still visible after 150 frames and hidden by
        // 190.
        Host.RunFrames(150);
        Assert.True(shown[0].gameObject.activeSelf);
        Host.RunFrames(40);
        Assert.False(shown[0].gameObject.activeSelf);
    }

    [Fact]
    public void FullBag_PickupOpensMessage_ANewMessageRestartsItsTimer()
    {
        var hero = Start();
        // Six items are added, which this test expects to fill the bag so that the drop is
        // refused.
        for (var i = 0; i < 6; i++) hero.PlayerInventoryNew.AddItem(World.Asset<DefaultItem>(("guidItem", "i" + i)), 0);
        DroppedItemIteract drop = null;
        Host.Build(() => drop = World.Add<DroppedItemIteract>(new GameObject("Drop"), ("item", World.Asset<DefaultItem>(("guidItem", "x")))));
        var modal = Host.Get<GameObject>(PlayerModalInfo.Instance, "modal");
        var message = Host.Get<TextMeshProUGUI>(PlayerModalInfo.Instance, "message");
        drop.Interact();
        // The refused drop stays in the world while the modal shows the full-bag message.
        Assert.True(modal.activeSelf && drop.gameObject.activeSelf);
        Assert.Equal("Не места в инвентаре", message.text);
        Host.RunFrames(90);
        // A new message opened 90 frames into the first one restarts the timer. It is still open
        // 60 frames later and closed within another 65 frames.
        PlayerModalInfo.Instance.Open("Найдите капитана", 2);
        Host.RunFrames(60);
        Assert.True(modal.activeSelf);
        Assert.Equal("Найдите капитана", message.text);
        Host.RunFrames(65);
        Assert.False(modal.activeSelf);
    }

    [Fact]
    public void SpeechBubble_TypesLineLetterByLetter_HoldsThenFades()
    {
        SpeechBubbleDialogue bubble = null;
        Start(() =>
        {
            var mage = World.Wire(new GameObject("Mage", typeof(MageGreenVillager), typeof(SpeechBubbleDialogue)));
            bubble = mage.GetComponent<SpeechBubbleDialogue>();
            World.Event<VoidEvent>("fireballLearned");
            // Hooks the villager's handler to the event, so raising it makes the mage speak
            // through the bubble.
            World.Listen(mage, "fireballLearned", mage.GetComponent<MageGreenVillager>().FireballWasLearned);
        });
        var text = Host.Get<TextMeshProUGUI>(bubble, "monologText");
        var fade = Host.Get<CanvasGroup>(bubble, "fadeCanvas");
        World.Event<VoidEvent>("fireballLearned").Raise();
        Host.RunFrames(20);
        // After 20 frames only four letters have been typed, and alpha stays at 1 while typing and
        // holding.
        Assert.Equal("Волш", text.text);
        Assert.Equal(1f, fade.alpha);
        Host.RunFrames(80);
        Assert.Equal("Волшебно!", text.text);
        Assert.Equal(1f, fade.alpha);
        Host.RunFrames(80);
        Assert.Equal(0f, fade.alpha);

        // A new line during the fade shows at full alpha.
        bubble.Talk("Ещё");
        // After 98 frames the line "Ещё" has moved into its fade, so alpha has dropped below 1.
        Host.RunFrames(98);
        Assert.True(fade.alpha < 1f);
        bubble.Talk("Да");
        Host.RunFrames(15);
        Assert.Equal(("Да", 1f), (text.text, fade.alpha));
    }
}
