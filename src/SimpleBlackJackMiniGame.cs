using System.Collections.Generic;
using Element.UI;
using TMPro;
using Tayx.Graphy.Utils.NumString;
using UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Card round against a fixed score: the bet is taken up front and paid back times a multiplier
/// that depends on how close the hand ends to 21.
/// </summary>
public class SimpleBlackJackMiniGame : AbstractCasino
{
    [SerializeField]
    private StaticCardSprites deckPreset;

    [SerializeField] private GameObject rule;
    [SerializeField] private GameObject game;
    [SerializeField] private Button startButton; // Кнопка для начала игры
    [SerializeField] private Button drawButton;  // Кнопка для взятия карты
    [SerializeField] private Button stopButton; // Кнопка для окончания игры
    [SerializeField] private Button restartButton;
    [SerializeField] private Button ruleButton;
    [SerializeField] private Slider slider;
    [SerializeField] private TextMeshProUGUI scoreText; // Текстовое поле для отображения суммы
    [SerializeField] private TextMeshProUGUI resultText; // Текстовое поле для отображения результата
    [SerializeField] private TextMeshProUGUI betText; // Текстовое поле для ставки
    [SerializeField] private TextMeshProUGUI warningText; // Текстовое поле вывода предупреждений
    
    [SerializeField] private Image cardExample; // Пример карты
    [SerializeField] private RectTransform playerHandContainer; // Контейнер для карт игрока
    
    private int playerHand = 0; // Сумма очков игрока
    private bool isGameActive = false; // Флаг того, активен-ли ход пользователя
    private List<Card> currentDeck; // Текущая колода
    private List<GameObject> cardPrefabs = new List<GameObject>(); // Созданные карты
    private int currentBet = 2;

    #region UnityCallbacks

    /// <summary>
    /// Meant to be wired to the slider's value-changed event; the bet shown always follows the
    /// slider.
    /// </summary>
    public void ChangeBet()
    {
        currentBet = slider.value.ToInt();
        betText.text = currentBet.ToString();
    }
    
    private void Start()
    {
        startButton.onClick.AddListener(StartNewGame);
        drawButton.onClick.AddListener(DrawCard);
        stopButton.onClick.AddListener(EndDrawing);
        restartButton.onClick.AddListener(RestartGame);
        ruleButton.onClick.AddListener(RulePanel);
    }

    #endregion
    
    /// <summary>
    /// Called by the casino base to return the panel to its rule screen. The slider ceiling is the
    /// coin count but never below 2, so the slider keeps a usable range even when the player holds
    /// fewer coins.
    /// </summary>
    protected override void DefaultState()
    {
        rule.SetActive(true);
        game.SetActive(false);
        drawButton.gameObject.SetActive(false);
        stopButton.gameObject.SetActive(false);
        restartButton.gameObject.SetActive(false);
        ruleButton.gameObject.SetActive(false);
        slider.maxValue = PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin < 2 ? 2 : PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin;
    }
    
    // Метод для начала новой игры
    private void StartNewGame()
    {
        // Checks the last bet set by the slider; the bet is read from the slider again below,
        // after this check.
        if (currentBet > PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin)
        {
            warningText.text = "Недостаточно монет для продолжения игры";
            return;
        }
        
        // isGameStarted belongs to the casino base and is cleared again once the reward is
        // settled.
        isGameStarted = true;
        //Установка панелей ставки и ввода
        rule.SetActive(false);
        game.SetActive(true);
        //Формирование колоды
        InitializeDeck();
        
        currentBet = slider.value.ToInt();
        // The stake is deducted here; a bust returns nothing, so the loss is simply this
        // deduction.
        PlayerInstance.Instance.PlayerInventoryNew.GetCoin(currentBet);
        //Подготовка к игре
        isGameActive = true;
        drawButton.gameObject.SetActive(true);
        stopButton.gameObject.SetActive(true);
        restartButton.gameObject.SetActive(false);
        ruleButton.gameObject.SetActive(false);
        playerHand = 0;
        
        scoreText.text = "Сумма: 0";
        resultText.text = "";
        
        scoreText.gameObject.SetActive(true);
        resultText.gameObject.SetActive(true);
    }
    
    // Метод для рестарта игры
    private void RestartGame()
    {
            // Re-checks coins because the previous round may have left fewer than the current bet.
            if (PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin < currentBet)
            {
                warningText.text = "Недостаточно монет для продолжения игры";
                RulePanel();
                return;
            }
            
            isGameActive = false;
                
            // Old card images must go before the new round, otherwise they pile up in the hand
            // container.
            ClearCards();
            
            StartNewGame();
    }

    // Метод для панели правил
    private void RulePanel()
    {
        isGameActive = false;
        rule.SetActive(true);
        game.SetActive(false);
        ClearCards();
    }

    // Метод для инициализации колоды
    private void InitializeDeck()
    {
        // A copy is made so that drawing cards removes them from this round only, not from the
        // shared preset.
        currentDeck = new List<Card>(deckPreset.Cards);

        //Перемешиваем колоду
        ShuffleDeck();
    }
    
    // Метод для перемешивания колоды
    private void ShuffleDeck()
    {
        // Fisher-Yates shuffle: each position swaps with a random one at or below it, giving every
        // order equal chance.
        for (int i = currentDeck.Count - 1; i > 0; i--)
        {
            //Создаем рандомное число в диапозоне [0;колода]
            int randomIndex = Random.Range(0, i + 1);
            //Меняем положение i-карты на ранд
            (currentDeck[i], currentDeck[randomIndex]) = (currentDeck[randomIndex], currentDeck[i]);
        }
    }

    // Метод для взятия карты
    public void DrawCard()
    {
        // Blocks draws after the hand is settled, even though the draw button stays visible then.
        if (!isGameActive)
            return;

        Card card = GetFirstCard();
        playerHand += card.Value;

        GameObject cardPrefab = Instantiate(cardExample.gameObject, playerHandContainer);
        cardPrefab.GetComponent<Image>().sprite = card.CardSprite; // Устанавливаем спрайт
        cardPrefab.gameObject.SetActive(true);
        cardPrefabs.Add(cardPrefab);

        UpdateGameState();
    }
    
    // Метод для извлечения и удаления из колоды первой карты
    private Card GetFirstCard()
    {
        // Throws on an empty deck; with a normal deck the hand reaches 21 long before that.
        Card card = currentDeck[0];
        currentDeck.RemoveAt(0);
        return card;
    }
    
    // Метод для обновления состояния игрового поля
    private void UpdateGameState()
    {
        scoreText.text = $"Сумма: {playerHand}"; // Обновление суммы

        // Reaching exactly 21 ends the round at once with the top payout; going over is a bust.
        if (playerHand >= 21)
        {
            isGameActive = false;
            CalculateReward();
        }
    }

    // Метод для окончания набора карт
    public void EndDrawing()
    {
        if (!isGameActive)
            return;
        
        CalculateReward();
    }

    // Метод для расчёта выигрыша
    private void CalculateReward()
    {
        isGameActive = false;
        isGameStarted = false;
        
        // A bust pays nothing, since the stake was already taken when the round started.
        if (playerHand > 21)
        {
            resultText.text = "Перебор! Вы проиграли.";
        }
        else
        {
            float multiplier = GetMultiplier(playerHand);
            // Example: bet 10 with 19 points gives 10 × 1.3 = 13 coins; with 16 points 10 × 0.5 =
            // 5, less than the stake.
            int reward = Mathf.RoundToInt(currentBet * multiplier);

            resultText.text = $"Выигрыш: {reward} монет!";
            PlayerInstance.Instance.PlayerInventoryNew.AddCoin(reward);
        }
        
        // The slider ceiling is refreshed after the payout so the next bet can use the new coin
        // count.
        slider.maxValue = PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin < 2 ? 2 : PlayerInstance.Instance.PlayerInventoryNew.CurrentCoin;
        
        drawButton.gameObject.SetActive(true);
        stopButton.gameObject.SetActive(false);
        restartButton.gameObject.SetActive(true);
        ruleButton.gameObject.SetActive(true);
    }
    
    // Метод для очистки созданных карт
    private void ClearCards()
    {
        foreach (var cardPrefab in cardPrefabs)
        {
            Destroy(cardPrefab); // Удаляем карты
        }
        cardPrefabs.Clear(); // Очищаем список
    }
    
    // Метод для получения множителя за выигрыш
    private float GetMultiplier(int score)
    {
        // Scores below 15 pay 0; only 19 and above return more than the stake.
        return score switch
        {
            21 => 2f,
            20 => 1.45f,
            19 => 1.3f,
            18 => 1f,
            17 => 0.9f,
            16 => 0.5f,
            15 => 0.25f,
            _ => 0f,
        };
    }
}
