/*
 * Holds the game's story and quest state as a persistent singleton. This covers the game stage,
 * quest flags, each villager's dialogue stage and quest marker, which villagers exist, completed
 * tasks and delayed updates. NPC scripts call its story methods from dialogue, and each method
 * rewrites entries through SetNpcStageToVillage and UpdateVillageQuestStageByVillagerType; the
 * second of these raises the quest-update event. State is read from ES3 in Awake and written on
 * application quit unless the stage is still NewGame. Delayed changes are kept per villager,
 * applied by a coroutine and saved with the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Element;
using Enum;
using Events.Event;
using SaveSystem;
using UI.Village;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Story progress. Only NewGame is tested directly: it marks the tutorial, blocks saving and makes
/// IsOrderActive false.
/// </summary>
public enum GameStage
{
    NewGame,
    TutorialPrologueEnd,
    BlacksmithShowOrderTable,
    FirstActReady,
    FirstAct,
    FirstActEnd,
    SecondAct,
    ThirdAct,
    Default,
}

public class GameSettings : MonoBehaviour, ILifeSaveSystem
{
    /// <summary>
    /// Set by the first instance to wake and read through the class by the NPC scripts.
    /// </summary>
    public static GameSettings Instance;
    [SerializeField] private GameStage _gameStage;
    [SerializeField] private bool isDemo;
    [SerializeField] private bool isBanditTauntQuest;
    [SerializeField] private bool isFirstPrisonerQuest;
    [SerializeField] private bool isEscapeFromTutorial;
    [SerializeField] private bool isDeadInTutorial;
    [SerializeField] private bool isDruidQuest;
    
    /// <summary>
    /// The dialogue stage for each villager. GetActualNpcStage reads it and falls back to Nofing
    /// for villagers with no entry.
    /// </summary>
    [Tooltip("Персонажи, у которых есть кастомные диалоги")]
    [SerializeField] private List<VillageDialogueStage> villageType = new List<VillageDialogueStage>();
    
    /// <summary>
    /// Villagers present in the world. TutorialPrologueEnd, BanditsEscaped and FirstActBossEnd add
    /// to this list, and NPC Start methods check it to decide whether to hide.
    /// </summary>
    [Tooltip("Персонажи, которые появляются со временем")]
    [SerializeField] private List<VillagerType> activeVillagerTypes = new List<VillagerType>();
    
    /// <summary>
    /// The quest marker for each villager, changed only through
    /// UpdateVillageQuestStageByVillagerType so that the update event fires.
    /// </summary>
    [Tooltip("Персонажи, у которых есть квесты")]
    [SerializeField] private List<VillageQuestStage> villagersQuestStage = new List<VillageQuestStage>();
    
    /// <summary>
    /// Tasks are appended and never removed here. CheckAvailableFirstActBoss tests them for
    /// membership only.
    /// </summary>
    [Tooltip("Выполненые задания")]
    [SerializeField] private List<CompletedTaskEnum> completedTasks = new List<CompletedTaskEnum>();
    
    [Tooltip("Компоненты для сюжетных заданий")]
    [SerializeField] private BardStory bardStory;
    [SerializeField] private MageStory mageStory;
    
    [Header("Events")]
    [SerializeField] private VoidEvent onQuestUpdateEvent;
    
    public GameStage GameStage => _gameStage;

    public bool IsDemo => isDemo;

    public bool IsEscapeFromTutorial
    {
        get => isEscapeFromTutorial;
        set => isEscapeFromTutorial = value;
    }

    public bool IsDeadInTutorial => isDeadInTutorial;

    public bool IsDruidQuest => isDruidQuest;
    public BardStory BardStory => bardStory;
    public MageStory MageStory => mageStory;
    /// <summary>
    /// Pending delayed updates, one per villager. A newer schedule replaces the older task for the
    /// same villager.
    /// </summary>
    private Dictionary<VillagerType, QuestScheduledTask> questScheduledTasks = new Dictionary<VillagerType, QuestScheduledTask>();
    public List<VillageQuestStage> VillagersQuestStage => villagersQuestStage;
    public List<CompletedTaskEnum> CompletedTasks => completedTasks;


    private void Awake()
    {
        // The first GameSettings to wake becomes Instance; a later one on another object destroys
        // its own GameObject.
        if (Instance == null)
        {
            Instance = this;
        }

        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        // Loading in Awake puts saved stages in place before NPC Start methods in the same scene
        // read them.
        Load();
        DontDestroyOnLoad(gameObject);
    }
    
    // Задержка обновления статуса после ухода игрока от персонажа
    public void ScheduleNpcUpdate(QuestScheduledTask task, float delay = 10f)
    {
        // A later call for the same villager overwrites the stored task, but the earlier coroutine
        // keeps running. Whichever coroutine ends first applies the newest task and removes it,
        // and the rest find nothing. For example, scheduling 180 s at t=0 and 10 s at t=5 applies
        // the second task at t=15, and the 180 s coroutine then does nothing.
        questScheduledTasks[task.VillagerType] = task;
        StartCoroutine(UpdateNpcWithDelay(task.VillagerType, delay));
    }
    
    /// <summary>
    /// Проверка активной сцены по имени
    /// </summary>
    /// <param name="sceneName">Имя сцены</param>
    /// <returns>true - если на данный момент игрок на сцене cо переданным именем</returns>
    public bool IsSceneByName(string sceneName)
    {
        var currentScene = SceneManager.GetActiveScene().name;
        // Exact, case-sensitive comparison with the active scene's name.
        return currentScene == sceneName;
    }
    
    /// <summary>
    /// Активен ли npc. Если нет, то они появляются по ходу сюжета.
    /// </summary>
    /// <param name="villagerType">Тип NPC</param>
    /// <returns>true - в игре</returns>
    public bool IsVillagerActive(VillagerType villagerType)
    {
        return activeVillagerTypes.Contains(villagerType);
    }

    /// <summary>
    /// Одно завершенное задание или кусок сюжетной задачи
    /// </summary>
    /// <param name="taskType">Тип задачи</param>
    /// <returns>true - задание выполненно</returns>
    public bool IsTaskCompleted(CompletedTaskEnum taskType)
    {
        return completedTasks.Contains(taskType);
    }

    /// <summary>
    /// Персонаж завершил обучение
    /// </summary>
    public void TutorialPrologueEnd(bool isPlayerDead)
    {
        // Leaving NewGame here also enables saving and makes IsTutorial false. The calls below set
        // each village NPC's post-tutorial stage and marker.
        _gameStage = GameStage.TutorialPrologueEnd;
        isDeadInTutorial = isPlayerDead;
        SetNpcStageToVillage(VillagerType.InnKeeper, NPCStage.AfterTutorialPrologue);
        UpdateVillageQuestStageByVillagerType(VillagerType.InnKeeper, QuestMarkEnum.SideQuestComplete);

        SetNpcStageToVillage(VillagerType.RoyalGuardHelper, NPCStage.RoyalGuardPrisonerFirst);
        
        SetNpcStageToVillage(VillagerType.VillagerFemale, NPCStage.Nofing);
        
        // Кузнец
        SetNpcStageToVillage(VillagerType.Blacksmith, NPCStage.BlacksmithShowOrderTable);
        UpdateVillageQuestStageByVillagerType(VillagerType.Blacksmith, QuestMarkEnum.SideQuestReady);
        
        // Бандит Тонт
        SetNpcStageToVillage(VillagerType.BanditTaunt, NPCStage.BanditTauntNeedHelp);
        UpdateVillageQuestStageByVillagerType(VillagerType.BanditTaunt, QuestMarkEnum.MainQuestReady);

        // Бард
        SetNpcStageToVillage(VillagerType.Bard, NPCStage.AfterTutorialPrologue);
        UpdateVillageQuestStageByVillagerType(VillagerType.Bard, QuestMarkEnum.SideQuestReady);

        // Маг Красный
        SetNpcStageToVillage(VillagerType.MageRed, NPCStage.AfterTutorialPrologue);
        UpdateVillageQuestStageByVillagerType(VillagerType.MageRed, QuestMarkEnum.SideQuestReady);
        
        // Королевский страж
        SetNpcStageToVillage(VillagerType.RoyalGuard, NPCStage.RoyalGuardPrisonerFirst);
        UpdateVillageQuestStageByVillagerType(VillagerType.RoyalGuard, QuestMarkEnum.MainQuestReady);
        
        // Рыбак
        SetNpcStageToVillage(VillagerType.Fisherman, NPCStage.AfterTutorialPrologue);
        UpdateVillageQuestStageByVillagerType(VillagerType.Fisherman, QuestMarkEnum.MainQuestReady);
        
        // BanditTaunt and RoyalGuard join the active list here. The bandit's NeedHelp stage set
        // above is what BanditTauntVillage uses to place him at the first-visit spot.
        activeVillagerTypes.Add(VillagerType.BanditTaunt);
        activeVillagerTypes.Add(VillagerType.RoyalGuard);
    }

    /// <summary>
    /// Возвращает актуальную стадию этапа NPC
    /// </summary>
    /// <param name="villagerType">Тип NPC</param>
    public NPCStage GetActualNpcStage(VillagerType villagerType)
    {
        // Takes the first entry for the villager; a missing entry yields Nofing instead of null.
        return villageType.Find(villageStage => villageStage.VillagerType == villagerType)?.NpcStage ?? NPCStage.Nofing;
    }
    
    /// <summary>
    /// Выполняется ли квест с бандитом Тонтом, в котором он просит помощи
    /// </summary>
    public bool IsBanditTauntQuest()
    {
        return isBanditTauntQuest;
    }

    /// <summary>
    /// Находится ли игрок в квесте с первым стражем из подземелья
    /// </summary>
    public bool IsFirstPrisonerQuest()
    {
        return isFirstPrisonerQuest;
    }

    /// <summary>
    /// Активен порядок с кузнецом
    /// </summary>
    public bool IsOrderActive()
    {
        // True for every stage after NewGame, Default included.
        return _gameStage != GameStage.NewGame;
    }

    /// <summary>
    /// Пролог ещё идёт
    /// </summary>
    public bool IsTutorial()
    {
        return _gameStage == GameStage.NewGame;
    }
    
    /// <summary>
    /// Вернет актуальный квест персонажа
    /// </summary>
    public VillageQuestStage GetVillageQuestStageByVillagerType(VillagerType villagerType)
    {
        // Returns the first match, or null when the villager has no marker entry yet.
        foreach (var quest in villagersQuestStage)
        {
            if (quest.VillagerType == villagerType)
            {
                return quest;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Игрок принял квест на поиск Гитари
    /// </summary>
    public void AcceptFindGuitar()
    {
        UpdateVillageQuestStageByVillagerType(VillagerType.Bard, QuestMarkEnum.QuestWaiting);
        SetNpcStageToVillage(VillagerType.Bard, NPCStage.BardWaitGitare);
    }

    /// <summary>
    /// Игрок вернулся к барду с предметом
    /// </summary>
    public void OnPickedGuitar()
    {
        UpdateVillageQuestStageByVillagerType(VillagerType.Bard, QuestMarkEnum.SideQuestComplete);
        SetNpcStageToVillage(VillagerType.Bard, NPCStage.BardFoundGuitar);
    }

    /// <summary>
    /// Бард нашел Гитару
    /// </summary>
    public void FoundGuitar()
    {
        UpdateVillageQuestStageByVillagerType(VillagerType.Bard, QuestMarkEnum.QuestEmpty);
        SetNpcStageToVillage(VillagerType.Bard, NPCStage.Nofing);
        // The bard stays without a marker for 180 seconds. UpdateNpcWithDelay then applies
        // SideQuestReady and BardNeedMuse.
        ScheduleNpcUpdate(new QuestScheduledTask(VillagerType.Bard, QuestMarkEnum.SideQuestReady,
            NPCStage.BardNeedMuse), 180f);
    }
    
    /// <summary>
    /// Возрождение первого стражника
    /// </summary>
    public void FirstPrisonerReincarnation()
    {
        UpdateVillageQuestStageByVillagerType(VillagerType.RoyalGuard, QuestMarkEnum.MainQuestComplete);
        SetNpcStageToVillage(VillagerType.RoyalMage, NPCStage.RoyalGuardPrisonerFirstDefeat);
        UpdateVillageQuestStageByVillagerType(VillagerType.RoyalMage, QuestMarkEnum.SideQuestComplete);
    }

    public void FirstPrisonerWaitPlayer()
    {
        SetNpcStageToVillage(VillagerType.RoyalGuard, NPCStage.RoyalGuardPrisonerFirstWaitPlayer);
        SetNpcStageToVillage(VillagerType.RoyalGuardHelper, NPCStage.RoyalGuardPrisonerFirstWaitPlayer);
        UpdateVillageQuestStageByVillagerType(VillagerType.RoyalGuard, QuestMarkEnum.QuestWaiting);
    }

    /// <summary>
    /// Игрок атаковал первого стражника
    /// </summary>
    public void FirstPrisonerAttack()
    {
        // IsFirstPrisonerQuest reads this flag; FirstPrisonerDefeat and DwarfGrenadierDead clear
        // it.
        isFirstPrisonerQuest = true;
        SetNpcStageToVillage(VillagerType.RoyalGuard, NPCStage.RoyalGuardPrisonerFirstFind);
        SetNpcStageToVillage(VillagerType.RoyalGuardHelper, NPCStage.RoyalGuardPrisonerFirstFind);
        UpdateVillageQuestStageByVillagerType(VillagerType.RoyalGuard, QuestMarkEnum.QuestWaiting);
    }

    /// <summary>
    /// Уничтожили первого стражника
    /// </summary>
    public void FirstPrisonerDefeat()
    {
        isFirstPrisonerQuest = false;
        SetNpcStageToVillage(VillagerType.RoyalGuard, NPCStage.Nofing);
        SetNpcStageToVillage(VillagerType.RoyalGuardHelper, NPCStage.Nofing);
        UpdateVillageQuestStageByVillagerType(VillagerType.RoyalGuard, QuestMarkEnum.QuestEmpty);
        // Awards 150 coins and 500 experience, then checks whether the bandit task is done too.
        completedTasks.Add(CompletedTaskEnum.DefeatFirstPrisoner);
        PlayerInstance.Instance.PlayerInventoryNew.AddCoin(150);
        PlayerInstance.Instance.PlayerStats.TakeExperience(500);
        CheckAvailableFirstActBoss();
    }

    /// <summary>
    /// Игрок принял предложение бандитов помочь
    /// </summary>
    public void AcceptInviteToHelp()
    {
        // Setting this flag makes BanditTauntVillage hide the bandit at scene start until
        // BanditsEscaped clears it.
        isBanditTauntQuest = true;
        SetNpcStageToVillage(VillagerType.BanditTaunt, NPCStage.BanditTauntCommingForest);
        UpdateVillageQuestStageByVillagerType(VillagerType.BanditTaunt, QuestMarkEnum.QuestWaiting);
    }
    
    /// <summary>
    /// Игрок встретил бандита на полпути к порталу
    /// </summary>
    public void GoToPortal()
    {
        SetNpcStageToVillage(VillagerType.BanditTaunt, NPCStage.BanditTauntBattleEnd);
    }
    
    /// <summary>
    /// Игрок ушел, пообещав бандиту вернуться
    /// </summary>
    public void BanditsEscaped()
    {
        isBanditTauntQuest = false;
        // Activates the three bandit companions; BanditSlingshotVillager stays hidden until this
        // runs.
        activeVillagerTypes.Add(VillagerType.BanditGiant);
        activeVillagerTypes.Add(VillagerType.BanditArcher);
        activeVillagerTypes.Add(VillagerType.BanditSlingshot);
        SetNpcStageToVillage(VillagerType.BanditTaunt, NPCStage.BanditTauntAfterQuest);
        UpdateVillageQuestStageByVillagerType(VillagerType.BanditTaunt, QuestMarkEnum.MainQuestComplete);
    }

    /// <summary>
    /// Завершили квест по спасению бандитов
    /// </summary>
    public void BanditsQuestDone()
    {
        UpdateVillageQuestStageByVillagerType(VillagerType.BanditTaunt, QuestMarkEnum.QuestEmpty);
        SetNpcStageToVillage(VillagerType.BanditTaunt, NPCStage.Nofing);
        // Awards 40 coins and 50 experience. Together with DefeatFirstPrisoner, this can unlock
        // the first-act boss.
        completedTasks.Add(CompletedTaskEnum.SaveBandits);
        PlayerInstance.Instance.PlayerInventoryNew.AddCoin(40);
        PlayerInstance.Instance.PlayerStats.TakeExperience(50);
        CheckAvailableFirstActBoss();
    }

    /// <summary>
    /// Убили Гренадера дварфа
    /// </summary>
    public void DwarfGrenadierDead()
    {
        isFirstPrisonerQuest = false;
        SetNpcStageToVillage(VillagerType.RoyalGuard, NPCStage.RoyalGuardPrisonerFirstDefeat);
        SetNpcStageToVillage(VillagerType.RoyalGuardHelper, NPCStage.RoyalGuardPrisonerFirstDefeat);
        SetNpcStageToVillage(VillagerType.RoyalMage, NPCStage.Nofing);
        UpdateVillageQuestStageByVillagerType(VillagerType.RoyalMage, QuestMarkEnum.QuestEmpty);
    }
    
    /// <summary>
    /// Дальнейшие действия с кузнецом
    /// </summary>
    public void GoToFindBlacksmith()
    {
        _gameStage = GameStage.BlacksmithShowOrderTable;
        UpdateVillageQuestStageByVillagerType(VillagerType.InnKeeper, QuestMarkEnum.QuestEmpty);
        SetNpcStageToVillage(VillagerType.Blacksmith, NPCStage.BlacksmithShowOrderTable);
        UpdateVillageQuestStageByVillagerType(VillagerType.Blacksmith, QuestMarkEnum.MainQuestComplete);
    }

    /// <summary>
    /// Дальнейшие действия с кузнецом
    /// </summary>
    public void GoToOrderTable()
    {
        SetNpcStageToVillage(VillagerType.Blacksmith, NPCStage.BlacksmithCommingToBoard);
        UpdateVillageQuestStageByVillagerType(VillagerType.Blacksmith, QuestMarkEnum.QuestWaiting);
    }

    /// <summary>
    /// Дальнейшие действия с кузнецом
    /// </summary>
    public void GoToHome()
    {
        SetNpcStageToVillage(VillagerType.Blacksmith, NPCStage.Nofing);
        UpdateVillageQuestStageByVillagerType(VillagerType.Blacksmith, QuestMarkEnum.QuestEmpty);
    }

    /// <summary>
    /// Ждем заказ в таблице заказов кузнеца
    /// </summary>
    public void WaitComingOrder()
    {
        SetNpcStageToVillage(VillagerType.Blacksmith, NPCStage.BlacksmithWithBoard);
        UpdateVillageQuestStageByVillagerType(VillagerType.Blacksmith, QuestMarkEnum.MainQuestComplete);
    }
    
    /// <summary>
    /// Квестодатель готов отправить игрока разобраться с боссом
    /// </summary>
    public void StartFirstActBoss()
    {
        // The inn keeper's marker switches to waiting while the boss fight is pending;
        // FirstActBossEnd moves the stage on to SecondAct.
        _gameStage = GameStage.FirstActReady;
        SetNpcStageToVillage(VillagerType.InnKeeper, NPCStage.FirstActReady);
        UpdateVillageQuestStageByVillagerType(VillagerType.InnKeeper, QuestMarkEnum.QuestWaiting);
    }

    /// <summary>
    /// Победил первого босса
    /// </summary>
    public void FirstActBossEnd()
    {
        // Goes straight to SecondAct and activates the dwarf, whose companion script hides it in
        // the village until this has run.
        _gameStage = GameStage.SecondAct;
        completedTasks.Add(CompletedTaskEnum.DefeatFirstActBoss);
        activeVillagerTypes.Add(VillagerType.Dwarf);
        SetNpcStageToVillage(VillagerType.Dwarf, NPCStage.DwarfFirstMeet);
        UpdateVillageQuestStageByVillagerType(VillagerType.InnKeeper, QuestMarkEnum.MainQuestComplete);
        SetNpcStageToVillage(VillagerType.InnKeeper, NPCStage.FirstActComplete);
    }

    /// <summary>
    /// В таверне игроку ничего не говорят, точнее сказать нечего!)
    /// </summary>
    public void InnKeeperFirstActEnd()
    {
        SetNpcStageToVillage(VillagerType.InnKeeper, NPCStage.Nofing);
        UpdateVillageQuestStageByVillagerType(VillagerType.InnKeeper, QuestMarkEnum.QuestEmpty);

        // The inn keeper's reward of 200 coins is given once the markers are cleared.
        PlayerInstance.Instance.PlayerInventoryNew.AddCoin(200);
    }
    
    /// <summary>
    /// Запускаем путь друида
    /// </summary>
    public void StartDruidGrove()
    {
        SetNpcStageToVillage(VillagerType.Fisherman, NPCStage.FirstAct);
        UpdateVillageQuestStageByVillagerType(VillagerType.Fisherman, QuestMarkEnum.QuestEmpty);
        
        SetNpcStageToVillage(VillagerType.Priestess, NPCStage.FirstActReady);
        UpdateVillageQuestStageByVillagerType(VillagerType.Priestess, QuestMarkEnum.MainQuestReady);
    }

    /// <summary>
    /// Пошли дружинно открывать Священную рощу
    /// </summary>
    public void DruidGroveOpen()
    {
        isDruidQuest = true;
        SetNpcStageToVillage(VillagerType.Priestess, NPCStage.PriestessComing);
        UpdateVillageQuestStageByVillagerType(VillagerType.Priestess, QuestMarkEnum.QuestEmpty);
    }
    
    /// <summary>
    /// Обновляем кастоманую диалоговую заготовку
    /// </summary>
    public void SetNpcStageToVillage(VillagerType villagerType, NPCStage stage)
    {
        // Updates the first entry for the villager, or appends one, so story methods can set
        // stages for villagers that had no entry before.
        var villager = villageType.Find(villageStage => villageStage.VillagerType == villagerType);
        if (villager == null)
        {
            villageType.Add(new VillageDialogueStage(villagerType, stage));
        }
        else
        {
            villager.NpcStage = stage;
        }
    }
    
    /// <summary>
    /// Меняем статус для персонажа
    /// </summary>
    public void UpdateVillageQuestStageByVillagerType(VillagerType villagerType, QuestMarkEnum questMarkEnum)
    {
        // Updates the first marker for the villager, or appends one. Either way the update event
        // is raised exactly once per call.
        foreach (var quest in villagersQuestStage)
        {
            if (quest.VillagerType == villagerType)
            {
                quest.QuestMarkType = questMarkEnum;
                
                onQuestUpdateEvent.Raise();
                return;
            }
        }

        var newQuest = new VillageQuestStage
        {
            VillagerType = villagerType,
            QuestMarkType = questMarkEnum,
        };
        
        villagersQuestStage.Add(newQuest);
        onQuestUpdateEvent.Raise();
    }
    
    
    
    /// <summary>
    /// Если две задачи выполнены, то запускаем сюжетку
    /// </summary>
    private void CheckAvailableFirstActBoss()
    {
        // Both completion paths call this, so the boss unlocks when the second of the two tasks is
        // finished, in either order.
        if (completedTasks.Contains(CompletedTaskEnum.SaveBandits) && completedTasks.Contains(CompletedTaskEnum.DefeatFirstPrisoner))
        {
            UpdateVillageQuestStageByVillagerType(VillagerType.InnKeeper, QuestMarkEnum.MainQuestReady);
            SetNpcStageToVillage(VillagerType.InnKeeper, NPCStage.FirstAct);
            _gameStage = GameStage.FirstAct;
        }
    }

    private IEnumerator UpdateNpcWithDelay(VillagerType villagerType, float delay)
    {
        // WaitForSeconds counts scaled game time, so pausing through Time.timeScale also delays
        // the update.
        yield return new WaitForSeconds(delay);

        // The task is looked up when the wait ends, not when it starts, so the newest schedule for
        // the villager wins. A missing entry means another coroutine has already applied it.
        if (questScheduledTasks.TryGetValue(villagerType, out var task))
        {
            UpdateVillageQuestStageByVillagerType(villagerType, task.QuestMark);
            SetNpcStageToVillage(villagerType, task.Stage);
            questScheduledTasks.Remove(villagerType);
        }
    }
    
    public void Load()
    {
        // When no save key exists, the inspector values stay in use.
        if (ES3.KeyExists(KeyDataEnum.GameSettingDataKey))
        {
            var data = ES3.Load<GameSettingData>(KeyDataEnum.GameSettingDataKey);
            _gameStage = data.gameStage;
            isBanditTauntQuest = data.isBanditTauntQuest;
            isDruidQuest = data.isDruidQuest;
            isFirstPrisonerQuest = data.isFirstPrisonerQuest;
            // The lists are replaced by the loaded ones, not merged with the inspector values.
            villageType = data.villageType;
            activeVillagerTypes = data.activeVillagerTypes;
            villagersQuestStage = data.villagersQuestStage;
            completedTasks = data.completedTasks;
            isDeadInTutorial = data.isDeadInTutorial;
            // Pending tasks restart with the default 10-second delay rather than their remaining
            // time. For example, a bard follow-up saved with 170 s left fires 10 s after loading.
            foreach (var task in data.questScheduledTasks)
            {
                ScheduleNpcUpdate(new QuestScheduledTask(task.villagerType, task.questMarkEnum, task.npcStage));
            }
        }
    }

    public void Save()
    {
        // Nothing is written while the stage is NewGame, so quitting during the tutorial leaves
        // any existing save untouched.
        if (IsTutorial())
        {
            return;
        }
        
        var data = new GameSettingData
        {
            gameStage = _gameStage,
            isBanditTauntQuest = isBanditTauntQuest,
            isDruidQuest = isDruidQuest,
            isFirstPrisonerQuest = isFirstPrisonerQuest,
            villageType = villageType,
            activeVillagerTypes = activeVillagerTypes,
            villagersQuestStage = villagersQuestStage,
            completedTasks = completedTasks,
            questScheduledTasks = MakeScheduledTasksData(),
            isDeadInTutorial = isDeadInTutorial,
        };
        ES3.Save(KeyDataEnum.GameSettingDataKey, data);
    }

    /// <summary>
    /// Stores only villager, stage and marker for each pending task; the delay is not kept, which
    /// is why Load falls back to the default.
    /// </summary>
    private List<ScheduledTaskData> MakeScheduledTasksData()
    {
        var list = new List<ScheduledTaskData>();
        foreach (var task in questScheduledTasks)
        {
            list.Add(new ScheduledTaskData
            {
                villagerType = task.Value.VillagerType,
                npcStage = task.Value.Stage,
                questMarkEnum = task.Value.QuestMark,
            });
        }
        return list;
    }

    private void OnApplicationQuit()
    {
        // Saving runs when the application quits.
        Save();
    }
}
