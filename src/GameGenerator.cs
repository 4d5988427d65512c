using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Gamelogic;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.UI;

public partial class GameGenerator : GridBehaviour<FlatHexPoint>
{
    // board
    private IGrid<SpriteCell, FlatHexPoint> grid;
    public Vector3 characterVecCompensator;
    private GameManager gameManager;

    // characters
    public GameObject Player1;
    public List<GameObject> NpcList = new List<GameObject>();
    private bool lastCharacterCompletedAction;
    private bool playerCanMove;

    // floor score: the time bonus left on this floor
    private int dungeonTimeCounter;

    // points in range
    private List<FlatHexPoint> PointsInRange = new List<FlatHexPoint>();
    private List<FlatHexPoint> PlayerPointsInRange = new List<FlatHexPoint>();
    private List<FlatHexPoint> PointsInWarlockRange = new List<FlatHexPoint>();
    private List<FlatHexPoint> PointsInDemonMasterRange = new List<FlatHexPoint>();
    private List<FlatHexPoint> PointsInDemonBoss1Range = new List<FlatHexPoint>();
    private List<FlatHexPoint> PlayerRangedListPoint = new List<FlatHexPoint>();
    private List<FlatHexPoint> PlayerRangedWarlockListPoint = new List<FlatHexPoint>();

    /// <summary>
    /// The board is 8 cells wide; its cells are the children of this object, row by row, so child
    /// i is the i-th point of the grid.
    /// </summary>
    void Awake()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        grid = FlatHexGrid<SpriteCell>.Rectangle(8, transform.childCount / 8);
        var numberInGrid = 0;
        foreach (var point in grid.ToList())
        {
            var cell = transform.GetChild(numberInGrid).GetComponent<SpriteCell>();
            grid[point] = cell;
            cell.GetComponent<WalkableNodeCell>().myFlatHexPoint = point;
            cell.GetComponent<WalkableNodeCell>().numberInGrid = numberInGrid;
            numberInGrid++;
        }
    }

    public IGrid<SpriteCell, FlatHexPoint> GetGrid()
    {
        return grid;
    }

    /// <summary>
    /// The player's click on a cell of the board. Ignored while the player can't move or a panel is
    /// open. With an ability selected, only a cell marked by SetPossiblePoints* takes it (knives and
    /// the crossbow also need an enemy on it); any other cell leaves the selection as it was.
    /// Without one, an adjacent enemy is attacked, the stairs and a chest are walked to with their
    /// own accessibility rules, and any other reachable cell is walked to along the A* path.
    /// </summary>
    public void OnClick(FlatHexPoint point)
    {
        if (!playerCanMove || gameManager.GetHasPanelOpen()) return;

        var player = Player1.GetComponent<Character>();

        if (gameManager.hasAbilitySelected)
        {
            if (!IsValidPointToUseAbility(point)) return;

            switch (gameManager.GetAbilitySelected())
            {
                case 1:
                    player.JumpTo(point);
                    gameManager.SetUseJump();
                    break;
                case 2:
                    player.SendHE(point);
                    gameManager.SetUseHE();
                    break;
                case 3:
                    // The throw reads the character on the cell without a check, so it needs an enemy there.
                    if (!HasEnemyInPointAndSpawned(point)) return;
                    player.SetThrowKnive(point);
                    gameManager.SetUseKnives();
                    break;
                case 4:
                    // Same as the knives: the shot reads the character on the cell.
                    if (!HasEnemyInPointAndSpawned(point)) return;
                    player.SetUseCrossbow(point);
                    gameManager.SetUseCrossbow();
                    break;
                case 5:
                    player.SendFlashbang(point);
                    gameManager.SetUseStunGrenade();
                    break;
            }
            return;
        }

        if (PointIsMyNeighbour(point) && HasEnemyInPointAndSpawned(point))
        {
            player.ActionAttackCharacter(ReturnEnemyNPCinPoint(point));
            return;
        }

        Func<SpriteCell, bool> isAccessible = IsCellAccessible;
        if (IsEntrancePoint(point)) isAccessible = IsCellAccessibleWithEntrance;
        if (grid[point].GetComponent<WalkableNodeCell>().isChest) isAccessible = IsCellAccessibleWithChest;

        // null when the cell can't be reached; MoveCharacter walks one step of it while enemies are
        // left and all of it on a cleared floor.
        var path = grid.AStar(player.currentPositionCell, point, (p, q) => p.DistanceFrom(q), isAccessible, (p, q) => 1);
        if (path == null) return;

        player.SetMoveCharacter(path);
    }

    /// <summary>
    /// The chest gives one pack of a random equipment (0 bolts, 1 knives, 2 holy grenade, 3 stun
    /// grenade, as IncreaseNumberOfGivenEquipmentNumber counts them) and leaves a plain floor cell.
    /// Opened by the player's walk when it steps onto the chest.
    /// </summary>
    public void OpenChest(WalkableNodeCell chestCell)
    {
        chestCell.isChest = false;
        chestCell.isWalkable = true;

        // Range with ints excludes the maximum, so 0 to 3.
        var equipmentNumber = UnityEngine.Random.Range(0, 4);
        gameManager.IncreaseNumberOfGivenEquipmentNumber(equipmentNumber);
        gameManager.ChestOpenAudio.Play();

        string[][] equipmentNames =
        {
            new[] { "+3 Bolts", "+3 Setas", "+3 Flechas" },
            new[] { "+3 Knives", "+3 Facas", "+3 Cuchillos" },
            new[] { "+1 Holy Grenade", "+1 Granada Sagrada", "+1 Granada Sagrada" },
            new[] { "+1 Stun Grenade", "+1 Granada de Atordoamento", "+1 Granada Aturdidora" }
        };
        var language = gameManager.GetLanguage();
        if (language < 0 || language > 2) language = 0;

        StopCoroutine("DisableChestInfoText");
        gameManager.ChestInfoText.GetComponent<Text>().text = equipmentNames[equipmentNumber][language];
        gameManager.ChestInfoText.SetActive(true);
        StartCoroutine("DisableChestInfoText");
    }

    IEnumerator DisableChestInfoText()
    {
        yield return new WaitForSeconds(2.5f);
        gameManager.ChestInfoText.SetActive(false);
    }

    /// <summary>
    /// Read by OnClick only: false while the player's action or the enemies' turn is running.
    /// </summary>
    public void SetPlayerCanMove(bool canMove)
    {
        playerCanMove = canMove;
    }

    public void DoNPCTurn()
    {
        StartCoroutine(NPCTurn());
    }

    /// <summary>
    /// The enemies spawned when the turn starts act one after another in NpcList order; each one's
    /// action is awaited through CheckForAllEnemiesCompletedAction before the next begins, so the
    /// later ones see the earlier ones' new cells. A stunned enemy, or one killed meanwhile, loses
    /// its turn, and none acts once the player is dead. Then every spawned enemy refreshes its stun,
    /// the cooldowns tick and the player may move again if alive.
    /// </summary>
    private IEnumerator NPCTurn()
    {
        SetPlayerCanMove(false);

        // The firing spots are worked out from the board as it is before anyone moves.
        UpdatePlayerRangedPoints();

        var enemiesOfThisTurn = NpcList.Where(npc => npc.GetComponent<Character>().hasSpawn).ToList();
        foreach (var npc in enemiesOfThisTurn)
        {
            if (!ArePlayersAlive()) break;
            if (!npc.GetComponent<Character>().hasSpawn || npc.GetComponent<Character>().isStunned) continue;

            npc.GetComponent<Character>().canAction = false;
            lastCharacterCompletedAction = false;
            NpcBehaviour(npc);
            StartCoroutine("CheckForAllEnemiesCompletedAction");
            yield return new WaitUntil(() => lastCharacterCompletedAction);
        }

        foreach (var npc in NpcList)
        {
            if (npc.GetComponent<Character>().hasSpawn) npc.GetComponent<Character>().RefreshState();
        }

        gameManager.RefreshCooldowns();
        SetPlayerCanMove(ArePlayersAlive());
    }

    /// <summary>
    /// The firing spots: every cell from which a hunter (kind 2, PlayerRangedListPoint) or a
    /// warlock (PlayerRangedWarlockListPoint) would have the player in range. Each cell is tried
    /// with the range check of a spawned enemy of that kind standing there for a moment; the
    /// warlock's range also serves kinds 4 and 5, which walk like it. A list stays empty when no
    /// such enemy is spawned.
    /// </summary>
    private void UpdatePlayerRangedPoints()
    {
        PlayerRangedListPoint.Clear();
        PlayerRangedWarlockListPoint.Clear();

        var hunter = NpcList.FirstOrDefault(npc => npc.GetComponent<Character>().hasSpawn
            && npc.GetComponent<Character>().typeOfCharacter == 2);
        var warlock = NpcList.FirstOrDefault(npc => npc.GetComponent<Character>().hasSpawn
            && npc.GetComponent<Character>().typeOfCharacter >= 3 && npc.GetComponent<Character>().typeOfCharacter <= 5);

        foreach (var point in grid)
        {
            if (hunter != null && IsPlayerInRangeFrom(hunter, point, IsPlayerInRange)) PlayerRangedListPoint.Add(point);
            if (warlock != null && IsPlayerInRangeFrom(warlock, point, IsPlayerInRangeOfWarlock)) PlayerRangedWarlockListPoint.Add(point);
        }
    }

    private bool IsPlayerInRangeFrom(GameObject thisCharacter, FlatHexPoint point, Func<GameObject, bool> isPlayerInRange)
    {
        var position = thisCharacter.GetComponent<Character>().currentPositionCell;
        thisCharacter.GetComponent<Character>().currentPositionCell = point;
        var inRange = isPlayerInRange(thisCharacter);
        thisCharacter.GetComponent<Character>().currentPositionCell = position;
        return inRange;
    }

    /// <summary>
    /// The stairs appear on the end cell, child 81, the one isPossibleToGetToEnding keeps
    /// reachable.
    /// </summary>
    public void SetEntrancePoint()
    {
        transform.GetChild(81).GetComponent<WalkableNodeCell>().isEntrance = true;
    }

    /// <summary>
    /// The floor's time bonus: it starts at startTime (a saved value when a run is continued) and
    /// loses one each second until it reaches 0 or StopCounting is called.
    /// </summary>
    public void StartCountingDungeonTime(int startTime)
    {
        StopCoroutine("CountDungeonTime");
        dungeonTimeCounter = startTime;
        StartCoroutine("CountDungeonTime");
    }

    IEnumerator CountDungeonTime()
    {
        while (dungeonTimeCounter > 0)
        {
            yield return new WaitForSeconds(1f);
            dungeonTimeCounter--;
        }
    }

    public void StopCounting()
    {
        StopCoroutine("CountDungeonTime");
    }

    public int GetDungeonTimeCounter()
    {
        return dungeonTimeCounter;
    }

    /// <summary>
    /// Builds a training floor, the player on cell 6. trainingDungeon 0 (Training 1) holds three
    /// dummies (kind 9): one alone, for frontal and side attacks, and two on either side of cell
    /// 42, so a step between cells 42 and 50 hits both at once for the double attack.
    /// trainingDungeon 1 (Training 2) holds a row of three dummies for the crossbow, the knives and
    /// both grenades, and leaves cells 49, 56 and 57 free, the cells the jump task counts. Neither
    /// has stairs: SetEntrancePoint opens them once the tasks are met.
    /// </summary>
    public void GenerateTrainingDungeon(int trainingDungeon)
    {
        ResetAllNPC();
        ResetDungeon();
        SpawnPlayerAt(6);
        // Training 1's stairs faded the player away, and nothing before showed his hearts.
        Player1.GetComponent<Character>().ShowCharacter();
        gameManager.UpdatePlayerHealth();

        if (trainingDungeon == 0)
        {
            SpawnEnemyAt(9, 28);
            SpawnEnemyAt(9, 41);
            SpawnEnemyAt(9, 43);
        }

        if (trainingDungeon == 1)
        {
            SpawnEnemyAt(9, 34);
            SpawnEnemyAt(9, 36);
            SpawnEnemyAt(9, 38);
        }
    }

    /// <summary>
    /// Rebuilds the floor saved by SaveGameLevel and puts the player back on the cell saved as
    /// PlayerPosition. The enemies come back through LoadNPC.
    /// </summary>
    public void GenerateLoadedDungeon(int dungeon)
    {
        ResetAllNPC();
        ResetDungeon();

        bool[] isWalkable = ES2.LoadArray<bool>("game.txt?tag=isWalkable");
        bool[] isLava = ES2.LoadArray<bool>("game.txt?tag=isLava");
        bool[] isEntrance = ES2.LoadArray<bool>("game.txt?tag=isEntrance");
        bool[] isEnding = ES2.LoadArray<bool>("game.txt?tag=isEnding");
        bool[] isChest = ES2.LoadArray<bool>("game.txt?tag=isChest");
        for (int i = 0; i < transform.childCount; i++)
        {
            WalkableNodeCell cell = transform.GetChild(i).GetComponent<WalkableNodeCell>();
            cell.isWalkable = isWalkable[i];
            cell.isLava = isLava[i];
            cell.isEntrance = isEntrance[i];
            cell.isEnding = isEnding[i];
            cell.isChest = isChest[i];
        }

        SpawnPlayerAt(ES2.Load<int>("game.txt?tag=PlayerPosition"));
    }

    /// <summary>
    /// Builds a campaign level: lava, the player on cell 6, the stairs on cell 81, now and then a
    /// chest, and enemies of the set GameManager.GetDungeonEnemies gives. Level 23 has the boss of
    /// GetDungeonBoss alone instead, and cell 81 is the ending, closed until the boss dies.
    /// </summary>
    public void GenerateNewDungeon(int dungeon, int level)
    {
        ResetAllNPC();
        ResetDungeon();

        // Twelve throws of lava, never on the start or the end cell, thrown again until the start
        // can still walk around them to cell 81.
        do
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).GetComponent<WalkableNodeCell>().isLava = false;
                transform.GetChild(i).GetComponent<WalkableNodeCell>().isWalkable = true;
            }

            for (int i = 0; i < 12; i++)
            {
                int randomInt = UnityEngine.Random.Range(0, transform.childCount);
                if (randomInt != 6 && randomInt != 81)
                {
                    transform.GetChild(randomInt).GetComponent<WalkableNodeCell>().isLava = true;
                    transform.GetChild(randomInt).GetComponent<WalkableNodeCell>().isWalkable = false;
                }
            }
        }
        while (!isPossibleToGetToEnding());

        SpawnPlayerAt(6);

        // Stairs and ending are not walkable, so no enemy spawns or walks on them; the player
        // reaches the stairs through IsCellAccessibleWithEntrance.
        WalkableNodeCell lastCell = transform.GetChild(81).GetComponent<WalkableNodeCell>();
        lastCell.isWalkable = false;
        if (level < 23)
        {
            lastCell.isEntrance = true;
        }
        else
        {
            lastCell.isEnding = true;
        }

        // One level in three has a chest, on a free cell away from the start. It is not walkable
        // either; the player opens it through IsCellAccessibleWithChest.
        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            while (true)
            {
                int randomInt = UnityEngine.Random.Range(10, transform.childCount);
                if (transform.GetChild(randomInt).GetComponent<WalkableNodeCell>().isWalkable &&
                    !transform.GetChild(randomInt).GetComponent<WalkableNodeCell>().isOcupied)
                {
                    transform.GetChild(randomInt).GetComponent<WalkableNodeCell>().isChest = true;
                    transform.GetChild(randomInt).GetComponent<WalkableNodeCell>().isWalkable = false;
                    break;
                }
            }
        }

        if (level < 23)
        {
            // One enemy more every three levels, from one on levels 1 and 2 to eight on levels 21
            // and 22, each of a kind taken at random from the dungeon's set.
            for (int i = 0; i < 1 + level / 3; i++)
            {
                SpawnGroupsOfEnemies(1, gameManager.GetDungeonEnemies()[UnityEngine.Random.Range(0, gameManager.GetDungeonEnemies().Length)]);
            }
        }
        else
        {
            SpawnGroupsOfEnemies(1, gameManager.GetDungeonBoss());
            StartCoroutine("CheckForBossDeath");
        }
    }

    /// <summary>
    /// Saves what the cells hold, one array a flag, in child order. Occupancy is not saved: the
    /// player and LoadNPC's BuildNPC take their cells again.
    /// </summary>
    public void SaveGameLevel()
    {
        bool[] isWalkable = new bool[transform.childCount];
        bool[] isLava = new bool[transform.childCount];
        bool[] isEntrance = new bool[transform.childCount];
        bool[] isEnding = new bool[transform.childCount];
        bool[] isChest = new bool[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            WalkableNodeCell cell = transform.GetChild(i).GetComponent<WalkableNodeCell>();
            isWalkable[i] = cell.isWalkable;
            isLava[i] = cell.isLava;
            isEntrance[i] = cell.isEntrance;
            isEnding[i] = cell.isEnding;
            isChest[i] = cell.isChest;
        }

        ES2.Save(isWalkable, "game.txt?tag=isWalkable");
        ES2.Save(isLava, "game.txt?tag=isLava");
        ES2.Save(isEntrance, "game.txt?tag=isEntrance");
        ES2.Save(isEnding, "game.txt?tag=isEnding");
        ES2.Save(isChest, "game.txt?tag=isChest");
    }

    /// <summary>
    /// Saves the NPCs of NpcList, one array a field, in list order: spawned or not, kind, cell
    /// (its child index), health, spawn timer and stun.
    /// </summary>
    public void SaveNPC()
    {
        bool[] hasSpawn = new bool[NpcList.Count];
        int[] typeOfCharacter = new int[NpcList.Count];
        int[] position = new int[NpcList.Count];
        int[] healthPoints = new int[NpcList.Count];
        int[] spawnDemonTimer = new int[NpcList.Count];
        bool[] isStunned = new bool[NpcList.Count];
        int[] stunTimer = new int[NpcList.Count];
        for (int i = 0; i < NpcList.Count; i++)
        {
            Character npc = NpcList[i].GetComponent<Character>();
            hasSpawn[i] = npc.hasSpawn;
            typeOfCharacter[i] = npc.typeOfCharacter;
            // An NPC that is not spawned has no cell of its own.
            if (npc.hasSpawn)
            {
                position[i] = grid[npc.currentPositionCell].GetComponent<WalkableNodeCell>().numberInGrid;
            }
            healthPoints[i] = npc.healthPoints;
            spawnDemonTimer[i] = npc.spawnDemonTimer;
            isStunned[i] = npc.isStunned;
            stunTimer[i] = npc.stunTimer;
        }

        ES2.Save(hasSpawn, "game.txt?tag=NPChasSpawn");
        ES2.Save(typeOfCharacter, "game.txt?tag=NPCtypeOfCharacter");
        ES2.Save(position, "game.txt?tag=NPCposition");
        ES2.Save(healthPoints, "game.txt?tag=NPChealthPoints");
        ES2.Save(spawnDemonTimer, "game.txt?tag=NPCspawnDemonTimer");
        ES2.Save(isStunned, "game.txt?tag=NPCisStunned");
        ES2.Save(stunTimer, "game.txt?tag=NPCstunTimer");
    }

    /// <summary>
    /// Gives back the NPCs saved by SaveNPC; BuildNPC puts each spawned one on its cell. Call it
    /// after GenerateLoadedDungeon. A boss level whose ending is still closed waits for the boss
    /// again.
    /// </summary>
    public void LoadNPC()
    {
        bool[] hasSpawn = ES2.LoadArray<bool>("game.txt?tag=NPChasSpawn");
        int[] typeOfCharacter = ES2.LoadArray<int>("game.txt?tag=NPCtypeOfCharacter");
        int[] position = ES2.LoadArray<int>("game.txt?tag=NPCposition");
        int[] healthPoints = ES2.LoadArray<int>("game.txt?tag=NPChealthPoints");
        int[] spawnDemonTimer = ES2.LoadArray<int>("game.txt?tag=NPCspawnDemonTimer");
        bool[] isStunned = ES2.LoadArray<bool>("game.txt?tag=NPCisStunned");
        int[] stunTimer = ES2.LoadArray<int>("game.txt?tag=NPCstunTimer");
        for (int i = 0; i < NpcList.Count; i++)
        {
            Character npc = NpcList[i].GetComponent<Character>();
            npc.hasSpawn = hasSpawn[i];
            if (npc.hasSpawn)
            {
                npc.typeOfCharacter = typeOfCharacter[i];
                npc.currentPositionCell = transform.GetChild(position[i]).GetComponent<WalkableNodeCell>().myFlatHexPoint;
                npc.healthPoints = healthPoints[i];
                npc.spawnDemonTimer = spawnDemonTimer[i];
                npc.isStunned = isStunned[i];
                npc.stunTimer = stunTimer[i];
                npc.BuildNPC();
            }
        }

        if (transform.GetChild(81).GetComponent<WalkableNodeCell>().isEnding &&
            !transform.GetChild(81).GetComponent<WalkableNodeCell>().isWalkable)
        {
            StartCoroutine("CheckForBossDeath");
        }
    }

    /// <summary>
    /// Takes every NPC off the board: not spawned, not stunned, hidden, its cell freed.
    /// </summary>
    public void ResetAllNPC()
    {
        StopCoroutine("CheckForBossDeath");
        for (int i = 0; i < NpcList.Count; i++)
        {
            Character npc = NpcList[i].GetComponent<Character>();
            if (npc.hasSpawn)
            {
                grid[npc.currentPositionCell].GetComponent<WalkableNodeCell>().isOcupied = false;
            }

            npc.hasSpawn = false;
            npc.canAction = true;
            npc.spawnDemonTimer = 0;
            npc.ResetCharacter();
            npc.characterMainSprite.SetActive(false);
            npc.characterShadowSprite.SetActive(false);
            npc.characterWeaponSprite.SetActive(false);
        }
    }

    /// <summary>
    /// Empties every cell: walkable, free, no lava, stairs, ending or chest, no target shown.
    /// </summary>
    private void ResetDungeon()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            WalkableNodeCell cell = transform.GetChild(i).GetComponent<WalkableNodeCell>();
            cell.isWalkable = true;
            cell.isOcupied = false;
            cell.isLava = false;
            cell.isEntrance = false;
            cell.isEnding = false;
            cell.isChest = false;
            cell.gameTargetsPlayer.SetActive(false);
        }

        DisableAllPointsInRange();
    }

    /// <summary>
    /// Puts the player on the cell of child idLocation, the way SpawnEnemyAt places an enemy.
    /// </summary>
    private void SpawnPlayerAt(int idLocation)
    {
        Player1.GetComponent<Character>().currentPositionCell = transform.GetChild(idLocation).GetComponent<WalkableNodeCell>().myFlatHexPoint;
        transform.GetChild(idLocation).GetComponent<WalkableNodeCell>().isOcupied = true;
        Player1.transform.position = transform.GetChild(idLocation).transform.position + characterVecCompensator;
        Player1.GetComponent<Character>().SetSortingLayer(transform.GetChild(idLocation).GetComponent<WalkableNodeCell>().gameSprite.GetComponent<SpriteRenderer>().sortingOrder);
    }

    /// <summary>
    /// Waits until no boss (kind 6, 7, 8 or 10) is spawned any more, then opens the ending on cell
    /// 81. Started by name, so ResetAllNPC can stop it by name.
    /// </summary>
    private IEnumerator CheckForBossDeath()
    {
        yield return new WaitUntil(() => !NpcList.Exists(npc => npc.GetComponent<Character>().hasSpawn &&
            (npc.GetComponent<Character>().typeOfCharacter == 6 || npc.GetComponent<Character>().typeOfCharacter == 7 ||
             npc.GetComponent<Character>().typeOfCharacter == 8 || npc.GetComponent<Character>().typeOfCharacter == 10)));

        transform.GetChild(81).GetComponent<WalkableNodeCell>().isWalkable = true;
    }

    /// <summary>
    /// Polls once per frame until no spawned NPC still has canAction false, then sets
    /// lastCharacterCompletedAction. NPCs with hasSpawn false are ignored, and an empty NpcList
    /// finishes after one frame.
    /// </summary>
    private IEnumerator CheckForAllEnemiesCompletedAction()
    {
        var canGetOut = true;
        for (var a = 0; a < NpcList.Count; a++)
        {
            if (NpcList[a].GetComponent<Character>().hasSpawn == true &&
                NpcList[a].GetComponent<Character>().canAction == false) canGetOut = false;
        }

        // The yield must come before the restart. StartCoroutine runs the new instance
        // synchronously up to its first yield, so without it the restart would recurse within one
        // frame with no limit.
        yield return null;

        if (canGetOut == false)
        {
            // Restarted by name, so renaming the method breaks the wait without any compile error.
            StartCoroutine("CheckForAllEnemiesCompletedAction");
        }

        else
        {
            lastCharacterCompletedAction = true;
        }
    }


    /// <summary>
    /// Runs one turn for one NPC. wasAbleToAttackPlayer makes each kind take exactly one action: an
    /// attack, a spell, a summon, a jump or a move. Kinds outside 1–11 do nothing here and leave
    /// canAction unchanged.
    /// </summary>
    private void NpcBehaviour(GameObject thisNPC)
    {
        var wasAbleToAttackPlayer = false;

        if (thisNPC.GetComponent<Character>().typeOfCharacter == 1)
        {
            if (IsPlayerNear(thisNPC) && wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                thisNPC.GetComponent<Character>().ActionAttackCharacter(Player1);
            }

            if (wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                MoveNPCFunction(thisNPC);
            }
        }

        if (thisNPC.GetComponent<Character>().typeOfCharacter == 2)
        {
            if (IsPlayerInRange(thisNPC) && wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                thisNPC.GetComponent<Character>().FireNormalArrow(Player1);
            }

            if (wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                MoveNPCHunter(thisNPC);
            }
        }

        if (thisNPC.GetComponent<Character>().typeOfCharacter == 3)
        {
            if (IsPlayerInRangeOfWarlock(thisNPC) && wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                thisNPC.GetComponent<Character>().FireMagicWarlock(Player1);
            }

            if (wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                MoveNPCWarlock(thisNPC);
            }
        }

        if (thisNPC.GetComponent<Character>().typeOfCharacter == 4)
        {
            // Summons only when the timer has reached 2 and a free spawn point exists. Otherwise
            // it walks the way the warlock does.
            if (thisNPC.GetComponent<Character>().GetSpawnDemonTimer() >= 2 && wasAbleToAttackPlayer == false &&
                HasPointsToSpawn(thisNPC))
            {
                wasAbleToAttackPlayer = true;
                thisNPC.GetComponent<Character>().SendDemonRiserPower(GetRandomPointToSpawnDemon(thisNPC));
            }

            if (wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                MoveNPCWarlock(thisNPC);
            }
        }

        if (thisNPC.GetComponent<Character>().typeOfCharacter == 5)
        {
            if (isPlayerInRangeOfDemonMaster(thisNPC) && wasAbleToAttackPlayer == false &&
                thisNPC.GetComponent<Character>().GetSpawnDemonTimer() >= 2)
            {
                wasAbleToAttackPlayer = true;
                thisNPC.GetComponent<Character>().ThrowDemonMasterSpell(GetNeighbourPointOfPlayerInDemonMasterRange());
            }

            if (wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                MoveNPCWarlock(thisNPC);
            }
        }

        if (thisNPC.GetComponent<Character>().typeOfCharacter == 6)
        {
            if (IsPlayerInRangeOfDemonBoss1(thisNPC) && wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                thisNPC.GetComponent<Character>().FireBossWeapon1(Player1);
            }

            if (wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                MoveNPCDemonBoss1(thisNPC);
            }
        }

        if (thisNPC.GetComponent<Character>().typeOfCharacter == 7)
        {
            if (IsPlayerNear(thisNPC) && wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                thisNPC.GetComponent<Character>().ActionAttackCharacter(Player1);
            }

            if (wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                MoveNPCFunction(thisNPC);
            }
        }

        if (thisNPC.GetComponent<Character>().typeOfCharacter == 8)
        {
            // Only at a timer of 4 or more. UnityEngine.Random.Range with ints excludes the
            // maximum, so Range(0, 2) yields 0 or 1, a 50/50 choice between summoning and jumping.
            if (wasAbleToAttackPlayer == false && thisNPC.GetComponent<Character>().GetSpawnDemonTimer() >= 4)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    wasAbleToAttackPlayer = true;
                    thisNPC.GetComponent<Character>().SendDemonRiserPower(GetRandomPointToSpawnDemon(thisNPC));
                }
                else
                {
                    wasAbleToAttackPlayer = true;
                    thisNPC.GetComponent<Character>()
                        .JumpTo(GetPointToJumpBoss3(thisNPC.GetComponent<Character>().currentPositionCell));
                }
            }


            if (wasAbleToAttackPlayer == false && IsPlayerInRangeOfDemonBoss1(thisNPC))
            {
                // Range(0, 3) yields 0, 1 or 2, so each of the three ranged attacks has a
                // one-in-three chance.
                var random = UnityEngine.Random.Range(0, 3);

                if (random == 0)
                {
                    wasAbleToAttackPlayer = true;
                    thisNPC.GetComponent<Character>().FireBossWeapon1(Player1);
                }

                if (random == 1)
                {
                    wasAbleToAttackPlayer = true;
                    thisNPC.GetComponent<Character>().ThrowDemonMasterSpell(GetNeighbourPointOfPlayerInDemonMasterRange());
                }

                if (random == 2)
                {
                    wasAbleToAttackPlayer = true;
                    thisNPC.GetComponent<Character>().FireMagicWarlock(Player1);
                }
            }

            if (wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                MoveNPCFunction(thisNPC);
            }
        }

        // This kind never acts. Setting canAction marks its turn as finished so the completion
        // wait can end.
        if (thisNPC.GetComponent<Character>().typeOfCharacter == 9 && wasAbleToAttackPlayer == false)
        {
            wasAbleToAttackPlayer = true;
            thisNPC.GetComponent<Character>().canAction = true;
        }

        if (thisNPC.GetComponent<Character>().typeOfCharacter == 10)
        {
            if (wasAbleToAttackPlayer == false && thisNPC.GetComponent<Character>().GetSpawnDemonTimer() >= 4)
            {
                var randomIndex = UnityEngine.Random.Range(0, 2);

                // At hex distance 2 or more it casts at the player. When adjacent (distance 0 or
                // 1) it summons four times instead.
                if (thisNPC.GetComponent<Character>().currentPositionCell.DistanceFrom
                        (Player1.GetComponent<Character>().currentPositionCell) >= 2)
                {
                    if (randomIndex == 0 || randomIndex == 1 || randomIndex == 2)
                    {
                        wasAbleToAttackPlayer = true;
                        thisNPC.GetComponent<Character>()
                            .ThrowDemonMasterSpell(GetNeighbourPointOfPlayerInDemonMasterRange());
                    }
                }

                else
                {
                    wasAbleToAttackPlayer = true;

                    // Each call picks its own random spawn point.
                    thisNPC.GetComponent<Character>().SendDemonRiserPower(GetRandomPointToSpawnDemon(thisNPC));
                    thisNPC.GetComponent<Character>().SendDemonRiserPower(GetRandomPointToSpawnDemon(thisNPC));
                    thisNPC.GetComponent<Character>().SendDemonRiserPower(GetRandomPointToSpawnDemon(thisNPC));
                    thisNPC.GetComponent<Character>().SendDemonRiserPower(GetRandomPointToSpawnDemon(thisNPC));
                }
            }


            if (wasAbleToAttackPlayer == false && IsPlayerInRangeOfDemonBoss1(thisNPC))
            {
                wasAbleToAttackPlayer = true;
                thisNPC.GetComponent<Character>().FireBossWitchWeapon(Player1);
            }

            if (wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                MoveNPCDemonBoss1(thisNPC);
            }
        }

        if (thisNPC.GetComponent<Character>().typeOfCharacter == 11)
        {
            // Jumps next to the player only from exactly 3 cells away. At any other distance it
            // falls through to melee or walking.
            if (wasAbleToAttackPlayer == false
                && thisNPC.GetComponent<Character>().currentPositionCell.DistanceFrom
                    (Player1.GetComponent<Character>().currentPositionCell) == 3
                && HasEmptySpaceNearPlayer())
            {
                wasAbleToAttackPlayer = true;
                thisNPC.GetComponent<Character>().JumpTo(GetNeighbourPointOfPlayer());
            }

            if (IsPlayerNear(thisNPC) && wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                thisNPC.GetComponent<Character>().ActionAttackCharacter(Player1);
            }

            if (wasAbleToAttackPlayer == false)
            {
                wasAbleToAttackPlayer = true;
                MoveNPCFunction(thisNPC);
            }
        }
    }


    /// <summary>
    /// Walks toward the player's own cell. The player's cell is allowed as a path node through
    /// IsCellAccessibleWithPlayerInIt.
    /// </summary>
    private void MoveNPCFunction(GameObject thisNPC)
    {
        var haveMoved = false;

        var playerPosition = Player1.GetComponent<Character>().currentPositionCell;

        // The first AStar, with unit costs, only tests reachability, and null means no path. The
        // second, with zero step cost and a hex-distance heuristic, builds the path that is handed
        // to SetMoveCharacter.
        if (IsCellAccessibleWithPlayerInIt(grid[playerPosition]))
            if (Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                , playerPosition, (p, p2) => 1
                , IsCellAccessibleWithPlayerInIt, (p, p2) => 1) != null)
            {
                var results = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                    , playerPosition, (p, p2) => 0
                    , IsCellAccessibleWithPlayerInIt, (p, p2) => p.DistanceFrom(p2));

                thisNPC.GetComponent<Character>().SetMoveCharacter(results);
                haveMoved = true;
            }

        if (haveMoved == false)
        {
            // Fallback: tries the neighbouring cells in random order and moves to the first one
            // that is accessible and reachable.
            var bufferListPoint = new List<FlatHexPoint>();
            foreach (var p in grid.GetNeighbors(thisNPC.GetComponent<Character>().currentPositionCell))
                bufferListPoint.Add(p);

            bufferListPoint.Shuffle();

            foreach (var ps in bufferListPoint)
            {
                if (IsCellAccessible(grid[ps]))
                    if (Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                        , ps, (p, p2) => 1
                        , IsCellAccessible, (p, p2) => 1) != null)
                    {
                        var results = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                            , ps, (p, p2) => 0
                            , IsCellAccessible, (p, p2) => p.DistanceFrom(p2));

                        thisNPC.GetComponent<Character>().SetMoveCharacter(results);
                        haveMoved = true;
                        break;
                    }
            }
        }

        // If no move was started, the turn is marked done here. Otherwise a spawned NPC left with
        // canAction false would keep CheckForAllEnemiesCompletedAction waiting.
        if (!haveMoved) thisNPC.GetComponent<Character>().canAction = true;
    }

    /// <summary>
    /// Heads for the ranged point chosen by GetPlayerNearestRangedPoint rather than the player's
    /// cell. That target must pass IsCellAccessible, not the player-inclusive check.
    /// </summary>
    private void MoveNPCHunter(GameObject thisNPC)
    {
        var haveMoved = false;

        // When PlayerRangedListPoint is empty, no target is sought and only the random step is
        // tried.
        if (PlayerRangedListPoint.Count != 0)
        {
            var playerPosition = GetPlayerNearestRangedPoint(thisNPC);

            if (IsCellAccessible(grid[playerPosition]))
                if (Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                    , playerPosition, (p, p2) => 1
                    , IsCellAccessible, (p, p2) => 1) != null)
                {
                    var results = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                        , playerPosition, (p, p2) => 0
                        , IsCellAccessible, (p, p2) => p.DistanceFrom(p2));

                    thisNPC.GetComponent<Character>().SetMoveCharacter(results);
                    haveMoved = true;
                }
        }


        if (haveMoved == false)
        {
            var bufferListPoint = new List<FlatHexPoint>();
            foreach (var p in grid.GetNeighbors(thisNPC.GetComponent<Character>().currentPositionCell))
                bufferListPoint.Add(p);

            bufferListPoint.Shuffle();

            foreach (var ps in bufferListPoint)
            {
                if (IsCellAccessible(grid[ps]))
                    if (Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                        , ps, (p, p2) => 1
                        , IsCellAccessible, (p, p2) => 1) != null)
                    {
                        var results = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                            , ps, (p, p2) => 0
                            , IsCellAccessible, (p, p2) => p.DistanceFrom(p2));

                        thisNPC.GetComponent<Character>().SetMoveCharacter(results);
                        haveMoved = true;
                        break;
                    }
            }
        }

        if (!haveMoved) thisNPC.GetComponent<Character>().canAction = true;
    }

    private void MoveNPCWarlock(GameObject thisNPC)
    {
        var haveMoved = false;

        // Gated on the list its target comes from, GetPlayerNearestRangedWarlockPoint's.
        if (PlayerRangedWarlockListPoint.Count != 0)
        {
            var playerPosition = GetPlayerNearestRangedWarlockPoint(thisNPC);

            if (IsCellAccessible(grid[playerPosition]))
                if (Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                    , playerPosition, (p, p2) => 1
                    , IsCellAccessible, (p, p2) => 1) != null)
                {
                    var results = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                        , playerPosition, (p, p2) => 0
                        , IsCellAccessible, (p, p2) => p.DistanceFrom(p2));

                    thisNPC.GetComponent<Character>().SetMoveCharacter(results);
                    haveMoved = true;
                }
        }


        if (haveMoved == false)
        {
            var bufferListPoint = new List<FlatHexPoint>();
            foreach (var p in grid.GetNeighbors(thisNPC.GetComponent<Character>().currentPositionCell))
                bufferListPoint.Add(p);

            bufferListPoint.Shuffle();

            foreach (var ps in bufferListPoint)
            {
                if (IsCellAccessible(grid[ps]))
                    if (Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                        , ps, (p, p2) => 1
                        , IsCellAccessible, (p, p2) => 1) != null)
                    {
                        var results = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                            , ps, (p, p2) => 0
                            , IsCellAccessible, (p, p2) => p.DistanceFrom(p2));

                        thisNPC.GetComponent<Character>().SetMoveCharacter(results);
                        haveMoved = true;
                        break;
                    }
            }
        }

        if (!haveMoved) thisNPC.GetComponent<Character>().canAction = true;
    }

    /// <summary>
    /// Follows the same steps as MoveNPCFunction: a path to the player's cell, then a random
    /// reachable neighbour, then marking the turn done.
    /// </summary>
    private void MoveNPCDemonBoss1(GameObject thisNPC)
    {
        var haveMoved = false;

        var playerPosition = Player1.GetComponent<Character>().currentPositionCell;

        if (IsCellAccessibleWithPlayerInIt(grid[playerPosition]))
            if (Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                , playerPosition, (p, p2) => 1
                , IsCellAccessibleWithPlayerInIt, (p, p2) => 1) != null)
            {
                var results = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                    , playerPosition, (p, p2) => 0
                    , IsCellAccessibleWithPlayerInIt, (p, p2) => p.DistanceFrom(p2));

                thisNPC.GetComponent<Character>().SetMoveCharacter(results);
                haveMoved = true;
            }

        if (haveMoved == false)
        {
            var bufferListPoint = new List<FlatHexPoint>();
            foreach (var p in grid.GetNeighbors(thisNPC.GetComponent<Character>().currentPositionCell))
                bufferListPoint.Add(p);

            bufferListPoint.Shuffle();

            foreach (var ps in bufferListPoint)
            {
                if (IsCellAccessible(grid[ps]))
                    if (Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                        , ps, (p, p2) => 1
                        , IsCellAccessible, (p, p2) => 1) != null)
                    {
                        var results = Algorithms.AStar(grid, thisNPC.GetComponent<Character>().currentPositionCell
                            , ps, (p, p2) => 0
                            , IsCellAccessible, (p, p2) => p.DistanceFrom(p2));

                        thisNPC.GetComponent<Character>().SetMoveCharacter(results);
                        haveMoved = true;
                        break;
                    }
            }
        }

        if (!haveMoved) thisNPC.GetComponent<Character>().canAction = true;
    }

    /// <summary>
    /// Only Player1 is checked. A health of exactly 0 counts as dead.
    /// </summary>
    private bool ArePlayersAlive()
    {
        if (Player1.GetComponent<Character>().healthPoints > 0) return true;

        return false;
    }

    /// <summary>
    /// True when thisPoint is adjacent to Player1's cell. The player's own cell gives false.
    /// </summary>
    private bool PointIsMyNeighbour(FlatHexPoint thisPoint)
    {
        foreach (var p in grid.GetNeighbors(Player1.GetComponent<Character>().currentPositionCell))
            if (thisPoint.Equals(p))
                return true;

        return false;
    }

    /// <summary>
    /// NPCs with hasSpawn false do not occupy a cell, even when their currentPositionCell matches.
    /// </summary>
    public bool HasEnemyInPointAndSpawned(FlatHexPoint thisPoint)
    {
        for (var a = 0; a < NpcList.Count; a++)
            if (NpcList[a].GetComponent<Character>().currentPositionCell.Equals(thisPoint) &&
                NpcList[a].GetComponent<Character>().hasSpawn == true)
                return true;

        return false;
    }

    public bool HasEnemyInMyNeighbour(FlatHexPoint thisPoint)
    {
        foreach (var p in grid.GetNeighbors(thisPoint))
            if (HasEnemyInPointAndSpawned(p))
                return true;

        return false;
    }

    /// <summary>
    /// Returns Player1, not null, when no spawned NPC stands on the point, so callers must compare
    /// the result against Player1.
    /// </summary>
    public GameObject ReturnEnemyNPCinPoint(FlatHexPoint thisPoint)
    {
        for (var a = 0; a < NpcList.Count; a++)
            if (NpcList[a].GetComponent<Character>().currentPositionCell.Equals(thisPoint) &&
                NpcList[a].GetComponent<Character>().hasSpawn == true)
                return NpcList[a];

        return Player1;
    }

    private bool ThePointHasEnemyNearby(FlatHexPoint thisPoint)
    {
        return false;
    }

    /// <summary>
    /// Requires a WalkableNodeCell component on the cell at thisPoint.
    /// </summary>
    private bool IsEntrancePoint(FlatHexPoint thisPoint)
    {
        return grid[thisPoint].GetComponent<WalkableNodeCell>().isEntrance == true;
    }

    /// <summary>
    /// In a training dungeon this is always true, whatever NpcList holds. Otherwise it is true only
    /// when no NPC in the list has spawned.
    /// </summary>
    public bool NoEnemiesNPC()
    {
        if (!gameManager.IsTrainingDungeon())
            for (var a = 0; a < NpcList.Count; a++)
                if (NpcList[a].GetComponent<Character>().hasSpawn)
                    return false;
       

        return true;
    }

    /// <summary>
    /// True only when the character is on a cell adjacent to Player1. Sharing the player's cell
    /// gives false.
    /// </summary>
    private bool IsPlayerNear(GameObject thisCharacter)
    {
        foreach (var p in grid.GetNeighbors(Player1.GetComponent<Character>().currentPositionCell))
            if (p.Equals(thisCharacter.GetComponent<Character>().currentPositionCell))
                return true;

        return false;
    }
}
