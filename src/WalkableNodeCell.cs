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
