using System.Collections;
using Gamelogic.Grids;
using UnityEngine;

public class WalkableNodeCell : MonoBehaviour
{
    /*  the component on every cell of the dungeon board: what the cell holds and the sprites that show it
     */

    // position in the board
    public FlatHexPoint myFlatHexPoint;
    public int numberInGrid;

    // what the cell holds
    public bool isWalkable = true;
    public bool isOcupied;
    public bool isLava;
    public bool isEntrance;
    public bool isEnding;
    public bool isChest;

    // sprites
    public GameObject gameSprite;
    public GameObject gameTargets;
    public GameObject gameTargetsPlayer;
    public GameObject lavaSprite;
    public GameObject entranceSprite;
    public GameObject endingSprite;
    public GameObject chestSprite;

    // effects shown on the cell for a moment
    public GameObject gameExplosionShadow;
    public GameObject gameExplosivePentagram;
    public GameObject gamePentagramOfSpawn;
    public GameObject gameWarlockMagicAttack;

    // managers, found in Awake
    private GameManager gameManager;
    private GameGenerator gameGenerator;

    void Awake()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        gameGenerator = GameObject.FindGameObjectWithTag("generator").GetComponent<GameGenerator>();
    }

    /// <summary>
    /// Keeps the lava, stairs, ending and chest sprites in step with the flags, whoever sets them.
    /// </summary>
    void Update()
    {
        lavaSprite.SetActive(isLava);
        entranceSprite.SetActive(isEntrance);
        endingSprite.SetActive(isEnding);
        chestSprite.SetActive(isChest);
    }

    /// <summary>
    /// The scorch of a grenade that landed here; the grenade itself deals its damage.
    /// </summary>
    public void SetExplosinoShadow()
    {
        StartCoroutine(ShowForAMoment(gameExplosionShadow, 0.5f));
    }

    /// <summary>
    /// The demon master's spell: the pentagram explodes at the height of the caster's 0.35 s glow,
    /// within its 0.5 s cast, and hits the player on this cell or next to it (the spell aims next
    /// to the player). A ready angel shield takes the hit instead, as with the other spells.
    /// </summary>
    public void SetExplosivePentagram()
    {
        StartCoroutine(ShowForAMoment(gameExplosivePentagram, 0.5f));
        StartCoroutine(ExplodePentagram());
    }

    IEnumerator ExplodePentagram()
    {
        yield return new WaitForSeconds(0.35f);

        var player = gameGenerator.Player1.GetComponent<Character>();
        if (player.currentPositionCell.DistanceFrom(myFlatHexPoint) <= 1)
        {
            if (gameManager.HasAngelShield() && gameManager.GetMagicShieldCooldown() <= 0)
            {
                player.DesactivateShield();
            }
            else
            {
                player.GetHitFrom(gameObject, 1, 5);
            }
        }
    }

    /// <summary>
    /// The demon riser's spell: a demon (kind 1) rises on this cell at once if it is free, so the
    /// next spell of the same turn picks another cell; the pentagram stays for a moment.
    /// </summary>
    public void SetPentagramOfSpawn()
    {
        if (isWalkable && !isOcupied) gameGenerator.SpawnEnemyAt(1, myFlatHexPoint);
        StartCoroutine(ShowForAMoment(gamePentagramOfSpawn, 0.5f));
    }

    /// <summary>
    /// The warlock's fire on this cell; FireDemonMagicOn deals its damage.
    /// </summary>
    public void SetWarlockMagicAttack()
    {
        StartCoroutine(ShowForAMoment(gameWarlockMagicAttack, 0.5f));
    }

    IEnumerator ShowForAMoment(GameObject effect, float time)
    {
        effect.SetActive(true);
        yield return new WaitForSeconds(time);
        effect.SetActive(false);
    }
}
