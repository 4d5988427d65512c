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

    public void SetExplosinoShadow()
    {
        throw new System.NotImplementedException("issue 6");
    }

    public void SetExplosivePentagram()
    {
        throw new System.NotImplementedException("issue 6");
    }

    public void SetPentagramOfSpawn()
    {
        throw new System.NotImplementedException("issue 6");
    }

    public void SetWarlockMagicAttack()
    {
        throw new System.NotImplementedException("issue 6");
    }
}
