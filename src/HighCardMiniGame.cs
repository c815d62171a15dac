/*
 * Runs a high-card betting game against a bandit, using a freshly shuffled copy of a preset deck
 * each round. OnStartButton starts SetupBattle, which hides the turn button, rebuilds the deck and
 * checks the bet against the player's coins. PlayerDrawCard and EnemyTurn each take the top card,
 * and EndBattle settles the bet. Equal values send play back to PlayerTurn, so a tie keeps drawing
 * from the same deck until one card is higher.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HighCardMiniGame : AbstractCasino
{
    public Sprite emptyCard;
    public Image playerCard;
    public Image enemyCard;
    [SerializeField] private StaticCardSprites deckPreset;
    [SerializeField] private GameObject turnBtn;
    public TextMeshProUGUI dialogueText;
    public TextMeshProUGUI betText;
    [SerializeField] private TextMeshProUGUI coinPlayerText;
        
    public Enum.BattleStateEnum state;
        
    /// <summary>
    /// Values of the last drawn cards, overwritten on each draw, including repeat draws after a
    /// tie.
    /// </summary>
    public int playerValueCard;
    public int enemyValueCard;

    private int _bet = 2;

    /// <summary>
    /// Working deck for the current round; each draw removes index 0.
    /// </summary>
    private List<Element.UI.Card> currentDeck;

    // Start is called before the first frame update

    void Start()
    {
        coinPlayerText.text = PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin.ToString();
    }

    protected override void DefaultState()
    {
        playerCard.sprite = emptyCard;
        enemyCard.sprite = emptyCard;
        dialogueText.text = LifeLocalization.GetTranslationText("Ставь ставку и тяни карту");
        coinPlayerText.text = PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin.ToString();
    }

    IEnumerator SetupBattle()
    {
        turnBtn.SetActive(false);
        InitializeDeck();
        playerCard.sprite = emptyCard;
        enemyCard.sprite = emptyCard;
        if (PlayerInstance.Instance.PlayerInventoryNew.IsEnoughCoin(_bet))
        {
            isGameStarted = true;
            // Unlike the no-money path, this branch waits a second before the player's draw.
            yield return new WaitForSeconds(1f);
            state = Enum.BattleStateEnum.PlayerTurn;
            PlayerTurn();
        }
        else
        {
            state = Enum.BattleStateEnum.NoMoney;
            EndBattle();
        }
    }

    IEnumerator EnemyTurn()
    {
        dialogueText.text = LifeLocalization.GetTranslationText("Бандит тянет карту!");
        yield return new WaitForSeconds(1f);
        
        // The local enemyCard is the drawn Card; this.enemyCard below is the Image that shows it.
        var enemyCard = currentDeck[0];
        currentDeck.RemoveAt(0);
        enemyValueCard = enemyCard.Value;
        this.enemyCard.sprite = enemyCard.CardSprite;

        yield return new WaitForSeconds(1f);

        // A tie leaves both values to be overwritten by a fresh pair of draws; only a difference
        // ends the round.
        if (playerValueCard == enemyValueCard)
        {
            state = Enum.BattleStateEnum.PlayerTurn;
            PlayerTurn();
        }
        else
        {
            state = playerValueCard > enemyValueCard ? Enum.BattleStateEnum.Won : Enum.BattleStateEnum.Lost;
            EndBattle();
        }
    }
    
    IEnumerator PlayerDrawCard()
    {
        dialogueText.text = LifeLocalization.GetTranslationText("Игрок тянет карту!");
        var playerCard = currentDeck[0];
        currentDeck.RemoveAt(0);
        playerValueCard = playerCard.Value;
        this.playerCard.sprite = playerCard.CardSprite;
        yield return new WaitForSeconds(1f);
        state = Enum.BattleStateEnum.EnemyTurn;
        StartCoroutine(EnemyTurn());

    }

    void PlayerTurn()
    {
        if (state != Enum.BattleStateEnum.PlayerTurn)
            return;
        StartCoroutine(PlayerDrawCard());
    }

    void EndBattle()
    {
        // Ties never reach here, so apart from NoMoney only Won and Lost move coins.
        if (state == Enum.BattleStateEnum.NoMoney)
        {
            dialogueText.text = LifeLocalization.GetTranslationText("Нет денег!");
            turnBtn.SetActive(true);
        }
        else
        {
            isGameStarted = false;
            if (state == Enum.BattleStateEnum.Won)
            {
                dialogueText.text = LifeLocalization.GetTranslationText("Вы победили!");
                PlayerInstance.Instance.PlayerInventoryNew.AddCoin(_bet);
            }
            else if (state == Enum.BattleStateEnum.Lost)
            {
                dialogueText.text = LifeLocalization.GetTranslationText("Вы проиграли");
                PlayerInstance.Instance.PlayerInventoryNew.GetCoin(_bet);
            }
            coinPlayerText.text = PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin.ToString();
            turnBtn.SetActive(true);
            state = Enum.BattleStateEnum.Start;
        }
    }

    public void OnStartButton()
    {
        state = Enum.BattleStateEnum.Start;
        StartCoroutine(SetupBattle());
    }

    public void PlusBet()
    {
        _bet++;
        if (_bet > PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin)
        {
            // Above the coin count the bet drops to that count, but never below 2: with 4 coins a
            // bet of 5 becomes 4, and with 1 coin a bet of 3 becomes 2.
            _bet = PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin < 2 ? 2 : PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin;
        }
        betText.text = _bet.ToString();
    }

    public void MinusBet()
    {
        _bet--;
        if (_bet < 2)
        {
            _bet = 2;
        }
        betText.text = _bet.ToString();
    }
    
    private void InitializeDeck()
    {
        // RemoveAt and the swaps act on this new list, not on deckPreset.Cards.
        currentDeck = new List<Element.UI.Card>(deckPreset.Cards);
        ShuffleDeck();
    }
    private void ShuffleDeck()
    {
        // Fisher–Yates shuffle from the back: the int upper bound of Random.Range is exclusive, so
        // index i swaps with any of 0..i, itself included; with 4 cards, i=3 picks from 0..3.
        for (var i = currentDeck.Count - 1; i > 0; i--)
        {
            var randomIndex = Random.Range(0, i + 1);
            (currentDeck[i], currentDeck[randomIndex]) = (currentDeck[randomIndex], currentDeck[i]);
        }
    }
}
