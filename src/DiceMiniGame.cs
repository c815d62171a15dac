/*
 * Runs a two-dice betting game against a bandit as a chain of coroutines. OnStartButton hides the
 * turn button and starts SetupBattle, which checks the bet against the player's coins. PlayerDice
 * rolls the player's pair, EnemyTurn rolls the bandit's and compares sums, and EndBattle pays or
 * charges the bet and shows the button again. The state field gates each step, and the bet buttons
 * keep the bet between 2 and the player's coin count.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DiceMiniGame : AbstractCasino
{
    [SerializeField] private GameObject turnBtn;
    public TextMeshProUGUI dialogueText;
    public TextMeshProUGUI betText;
    [SerializeField] private Sprite emptyDice;
    public Sprite[] dice;
    public Image[] playerDice;
    public Image[] enemyDice;
    public BattleState state;

    [SerializeField] private TextMeshProUGUI coinPlayerText;

    /// <summary>
    /// Per-round dice sums, cleared in SetupBattle so totals never carry over between rounds.
    /// </summary>
    private int _scorePlayer;
    private int _scoreEnemy;

    /// <summary>
    /// Coins won or lost per round; PlusBet and MinusBet never take it below 2.
    /// </summary>
    private int _bet = 2;
    // Start is called before the first frame update

    private void Start()
    {
        coinPlayerText.text = PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin.ToString();
    }

    protected override void DefaultState()
    {
        // Two dice per side are used, so both image arrays need at least two entries.
        for (var i = 0; i < 2; i++)
        {
            enemyDice[i].sprite = emptyDice;
            playerDice[i].sprite = emptyDice;
        }
        dialogueText.text = LifeLocalization.GetTranslationText("Ставь ставку и бросай кости");
        coinPlayerText.text = PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin.ToString();
    }

    IEnumerator SetupBattle()
    {
        _scorePlayer = 0;
        _scoreEnemy = 0;
        for (var i = 0; i < 2; i++)
        {
            enemyDice[i].sprite = emptyDice;
            playerDice[i].sprite = emptyDice;
        }
        // The coin check runs only after this one-second pause, so a start with too few coins
        // shows its message a second later.
        yield return new WaitForSeconds(1f);
        if (PlayerInstance.Instance.PlayerInventoryNew.IsEnoughCoin(_bet))
        {
            isGameStarted = true;
            state = BattleState.Playerturn;
            PlayerTurn();
        }
        else
        {
            state = BattleState.Nomoney;
            EndBattle();
        }
    }

    IEnumerator EnemyTurn()
    {
        dialogueText.text = LifeLocalization.GetTranslationText("Бандит бросает кости!");
        yield return new WaitForSeconds(1f);

        for (var i = 0; i < 2; i++)
        {
            // Upper bound is exclusive, so the bandit rolls 2 to 6 per die and the player 1 to 6.
            var nextInt = Random.Range(2, 7);
            _scoreEnemy += nextInt;
            // Face value n uses sprite n-1, so the array needs at least six sprites.
            enemyDice[i].sprite = dice[nextInt - 1];
        }

        yield return new WaitForSeconds(1f);
        // The player's sum is compared against the bandit's: e.g. 7 against 9 is Lost, and equal
        // sums are a Draw with no coins moved.
        if (_scorePlayer > _scoreEnemy)
        {
            state = BattleState.Won;
        } 
        else if (_scorePlayer < _scoreEnemy)
        {
            state = BattleState.Lost;
        }
        else
        {
            state = BattleState.Draw;
        }
        EndBattle();

    }

    IEnumerator PlayerDice()
    {
        for (var i = 0; i < 2; i++)
        {
            var nextInt = Random.Range(1, 7);
            _scorePlayer += nextInt;
            playerDice[i].sprite = dice[nextInt - 1];
        }

        // Holds the player's roll on screen for two seconds before the bandit's turn.
        yield return new WaitForSeconds(2f);
        state = BattleState.Enemyturn;
        StartCoroutine(EnemyTurn());

    }

    void PlayerTurn()
    {
        if (state != BattleState.Playerturn)
            return;
        StartCoroutine(PlayerDice());
    }

    void EndBattle()
    {
        
        // NoMoney only shows a message and the button; the other branch ends the round, settles
        // the bet and returns state to Start.
        if (state == BattleState.Nomoney)
        {
            dialogueText.text = LifeLocalization.GetTranslationText("Нет денег!");
            turnBtn.SetActive(true);
        }
        else
        {
            isGameStarted = false;
            if (state == BattleState.Won)
            {
                dialogueText.text = LifeLocalization.GetTranslationText("Вы победили!");
                PlayerInstance.Instance.PlayerInventoryNew.AddCoin(_bet);
            }
            else if (state == BattleState.Lost)
            {
                dialogueText.text = LifeLocalization.GetTranslationText("Вы проиграли");
                PlayerInstance.Instance.PlayerInventoryNew.GetCoin(_bet);

            }
            else
            {
                dialogueText.text = LifeLocalization.GetTranslationText("Ничья");
            }
            coinPlayerText.text = PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin.ToString();
            turnBtn.SetActive(true);
            state = BattleState.Start;
        }
         
    }

    public void OnStartButton()
    {
        state = BattleState.Start;
        turnBtn.SetActive(false);
        StartCoroutine(SetupBattle());
    }

    public void PlusBet()
    {
        _bet++;
        // Caps the bet at the player's coins but never below 2: with 5 coins a bet of 6 drops to
        // 5, and with 1 coin it stays 2.
        if (_bet > PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin)
        {
            if (PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin < 2)
            {
                _bet = 2;
            }
            else
            {
                _bet = PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin;
            }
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

}
