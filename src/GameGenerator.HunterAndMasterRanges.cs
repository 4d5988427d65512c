using Gamelogic.Grids;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameGenerator : GridBehaviour<FlatHexPoint>
{
    /// <summary>
    /// Actualiza la casillas a las que el personaje puede moverse en cada turno
    /// </summary>
    public void UpdatePointsInRange(GameObject thisCharacter)
    {
        // The list is emptied first so cells from an earlier call never remain.
        PointsInRange.Clear();

        FlatHexPoint pointCharacter = thisCharacter.GetComponent<Character>().currentPositionCell;
        // Only typeOfCharacter 2 gets cells here. For any other character the method returns with
        // the list empty.
        if (thisCharacter.GetComponent<Character>().typeOfCharacter == 2)
        {//si es el personaje controlado por el jugador
            // Each loop makes walkPerRound passes and moves one cell per pass. This is therefore
            // the farthest distance looked at along a line: 4, or 5 in dungeons 1 and 2.
            int walkPerRound = 4;
            if (gameManager.GetDungeonChoosen() == 1 || gameManager.GetDungeonChoosen() == 2)
            {
                walkPerRound = 5;
            }
            #region ruta norte-sur 
            for (int i = 0; i < walkPerRound; i++)
            {
                // The first pass looks at the cell next to the character. With walkPerRound 4, the
                // cells added along this line are the ones 1 to 4 steps away.
                if (GetGrid().Contains(pointCharacter + FlatHexPoint.North))
                {//si contiene el punto a calcular y no es el punto en el que está
                    // Every cell in the grid is expected to carry a WalkableNodeCell component,
                    // since the lava flag is read from it.
                    if (!GetGrid()[pointCharacter + FlatHexPoint.North].GetComponent<WalkableNodeCell>().isLava
                        && !HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.North))
                    {//si la casilla no contiene lava y no tiene un enemigo máster
                        PointsInRange.Add(pointCharacter + FlatHexPoint.North);//añade la casilla a su ruta
                        // Moving on from the added cell lets the next pass look one cell further
                        // along the same line.
                        pointCharacter = pointCharacter + FlatHexPoint.North;//el punto actual se actualiza a la última casilla añadida a las rutas
                    }
                    else
                    {
                        // This branch is reached when the cell is lava or holds an enemy, so the
                        // enemy test is repeated to tell the two apart. Lava is not added, but the
                        // walk carries on past it. An enemy ends this direction, and the enemy's
                        // own cell is not added. For example, with 4 passes and lava 3 steps away,
                        // the cells 1, 2 and 4 steps away are added. With an enemy 3 steps away
                        // instead, only the cells 1 and 2 steps away are added.
                        if (!HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.North))
                        {//si hay lava
                            pointCharacter = pointCharacter + FlatHexPoint.North;//para acortar el coste computacional, el punto actual se actualiza si había lava
                        }
                        else
                        {//si hay una demonio máster, no hay forme de continuar por la ruta ya que también bloquea el paso
                            break;
                        }
                    }
                }
                else {
                    // This branch covers any cell outside the grid. The point moves on without
                    // adding anything.
                    if (!HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.North))
                    {//si no lo contiene, suma la casilla pero no el punto, ya que no está dentro de las casillas walkable
                        pointCharacter = pointCharacter + FlatHexPoint.North;
                    }
                    else
                    {//si hay una demonio máster, no hay forme de continuar por la ruta ya que también bloquea el paso
                        break;
                    }
                }
            }
            // Each direction must start again from the character's own cell. Without this reset,
            // the next line would begin where the previous one stopped. The same reset follows
            // every region except the last.
            pointCharacter = thisCharacter.GetComponent<Character>().currentPositionCell;
            #endregion
            #region ruta noroeste-suroeste
            for (int i = 0; i < walkPerRound; i++)
            {
                if (GetGrid().Contains(pointCharacter + FlatHexPoint.NorthWest))
                {//si contiene el punto a calcular y no es el punto en el que está
                    if (!GetGrid()[pointCharacter + FlatHexPoint.NorthWest].GetComponent<WalkableNodeCell>().isLava
                        && !HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.NorthWest))
                    {//si la casilla no contiene lava
                        PointsInRange.Add(pointCharacter + FlatHexPoint.NorthWest);//añade la casilla a su ruta
                        pointCharacter = pointCharacter + FlatHexPoint.NorthWest;//el punto actual se actualiza a la última casilla añadida a las rutas
                    }
                    else
                    {
                        if (!HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.NorthWest))
                        {//si hay lava
                            pointCharacter = pointCharacter + FlatHexPoint.NorthWest;//para acortar el coste computacional, el punto actual se actualiza si había lava
                        }
                        else
                        {//si hay una demonio máster, no hay forme de continuar por la ruta ya que también bloquea el paso
                            break;
                        }
                    }
                }
                else
                {
                    if (!HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.NorthWest))
                    {//si no lo contiene, suma la casilla pero no el punto, ya que no está dentro de las casillas walkable
                        pointCharacter = pointCharacter + FlatHexPoint.NorthWest;
                    }
                    else
                    {//si hay una demonio máster, no hay forme de continuar por la ruta ya que también bloquea el paso
                        break;
                    }
                }
            }
            pointCharacter = thisCharacter.GetComponent<Character>().currentPositionCell;
            #endregion
            #region ruta noreste-sureste
            for (int i = 0; i < walkPerRound; i++)
            {
                if (GetGrid().Contains(pointCharacter + FlatHexPoint.NorthEast))
                {//si contiene el punto a calcular y no es el punto en el que está
                    if (!GetGrid()[pointCharacter + FlatHexPoint.NorthEast].GetComponent<WalkableNodeCell>().isLava
                        && !HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.NorthEast))
                    {//si la casilla no contiene lava
                        PointsInRange.Add(pointCharacter + FlatHexPoint.NorthEast);//añade la casilla a su ruta
                        pointCharacter = pointCharacter + FlatHexPoint.NorthEast;//el punto actual se actualiza a la última casilla añadida a las rutas
                    }
                    else
                    {
                        if (!HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.NorthEast))
                        {//si hay lava
                            pointCharacter = pointCharacter + FlatHexPoint.NorthEast;//para acortar el coste computacional, el punto actual se actualiza si había lava
                        }
                        else
                        {//si hay una demonio máster, no hay forme de continuar por la ruta ya que también bloquea el paso
                            break;
                        }
                    }
                }
                else
                {
                    if (!HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.NorthEast))
                    {//si no lo contiene, suma la casilla pero no el punto, ya que no está dentro de las casillas walkable
                        pointCharacter = pointCharacter + FlatHexPoint.NorthEast;
                    }
                    else
                    {//si hay una demonio máster, no hay forme de continuar por la ruta ya que también bloquea el paso
                        break;
                    }
                }
            }
            pointCharacter = thisCharacter.GetComponent<Character>().currentPositionCell;
            #endregion
            #region ruta sur-norte
            for (int i = 0; i < walkPerRound; i++)
            {
                if (GetGrid().Contains(pointCharacter + FlatHexPoint.South))
                {//si contiene el punto a calcular y no es el punto en el que está
                    if (!GetGrid()[pointCharacter + FlatHexPoint.South].GetComponent<WalkableNodeCell>().isLava 
                        && !HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.South))
                    {//si la casilla no contiene lava
                        PointsInRange.Add(pointCharacter + FlatHexPoint.South);//añade la casilla a su ruta
                        pointCharacter = pointCharacter + FlatHexPoint.South;//el punto actual se actualiza a la última casilla añadida a las rutas
                    }
                    else
                    {
                        if (!HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.South))
                        {//si hay lava
                            pointCharacter = pointCharacter + FlatHexPoint.South;//para acortar el coste computacional, el punto actual se actualiza si había lava
                        }
                        else
                        {//si hay una demonio máster, no hay forme de continuar por la ruta ya que también bloquea el paso
                            break;
                        }
                    }
                }
                else
                {
                    if (!HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.South))
                    {//si no lo contiene, suma la casilla pero no el punto, ya que no está dentro de las casillas walkable
                        pointCharacter = pointCharacter + FlatHexPoint.South;
                    }
                    else
                    {//si hay una demonio máster, no hay forme de continuar por la ruta ya que también bloquea el paso
                        break;
                    }
                }
            }
            pointCharacter = thisCharacter.GetComponent<Character>().currentPositionCell;
            #endregion
            #region ruta suroeste-noreste
            for (int i = 0; i < walkPerRound; i++)
            {
                if (GetGrid().Contains(pointCharacter + FlatHexPoint.SouthWest))
                {//si contiene el punto a calcular y no es el punto en el que está
                    if (!GetGrid()[pointCharacter + FlatHexPoint.SouthWest].GetComponent<WalkableNodeCell>().isLava
                        && !HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.SouthWest))
                    {//si la casilla no contiene lava
                        PointsInRange.Add(pointCharacter + FlatHexPoint.SouthWest);//añade la casilla a su ruta
                        pointCharacter = pointCharacter + FlatHexPoint.SouthWest;//el punto actual se actualiza a la última casilla añadida a las rutas
                    }
                    else
                    {
                        if (!HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.SouthWest))
                        {//si hay lava
                            pointCharacter = pointCharacter + FlatHexPoint.SouthWest;//para acortar el coste computacional, el punto actual se actualiza si había lava
                        }
                        else
                        {//si hay una demonio máster, no hay forme de continuar por la ruta ya que también bloquea el paso
                            break;
                        }
                    }
                }
                else
                {
                    if (!HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.SouthWest))
                    {//si no lo contiene, suma la casilla pero no el punto, ya que no está dentro de las casillas walkable
                        pointCharacter = pointCharacter + FlatHexPoint.SouthWest;
                    }
                    else
                    {//si hay una demonio máster, no hay forme de continuar por la ruta ya que también bloquea el paso
                        break;
                    }
                }
            }
            pointCharacter = thisCharacter.GetComponent<Character>().currentPositionCell;
            #endregion
            #region ruta sureste-noroeste
            for (int i = 0; i < walkPerRound; i++)
            {
                if (GetGrid().Contains(pointCharacter + FlatHexPoint.SouthEast))
                {//si contiene el punto a calcular y no es el punto en el que está
                    if (!GetGrid()[pointCharacter + FlatHexPoint.SouthEast].GetComponent<WalkableNodeCell>().isLava
                        && !HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.SouthEast))
                    {//si la casilla no contiene lava
                        PointsInRange.Add(pointCharacter + FlatHexPoint.SouthEast);//añade la casilla a su ruta
                        pointCharacter = pointCharacter + FlatHexPoint.SouthEast;//el punto actual se actualiza a la última casilla añadida a las rutas
                    }
                    else
                    {
                        if (!HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.SouthEast))
                        {//si hay lava
                            pointCharacter = pointCharacter + FlatHexPoint.SouthEast;//para acortar el coste computacional, el punto actual se actualiza si había lava
                        }
                        else
                        {//si hay una demonio máster, no hay forme de continuar por la ruta ya que también bloquea el paso
                            break;
                        }
                    }
                }
                else
                {
                    if (!HasEnemyInPointAndSpawned(pointCharacter + FlatHexPoint.SouthEast))
                    {//si no lo contiene, suma la casilla pero no el punto, ya que no está dentro de las casillas walkable
                        pointCharacter = pointCharacter + FlatHexPoint.SouthEast;
                    }
                    else
                    {//si hay una demonio máster, no hay forme de continuar por la ruta ya que también bloquea el paso
                        break;
                    }
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// Actualiza la casillas a las que el demonio Máster puede lanzar sus hechizos en cada turno
    /// </summary>
    public void UpdatePointsInDemonMasterRange(GameObject thisCharacter)
    {
        // The list is emptied first so targets from an earlier position never remain.
        PointsInDemonMasterRange.Clear();
        FlatHexPoint pointCharacter = thisCharacter.GetComponent<Character>().currentPositionCell;
        // Every step costs 1, so the search covers cells up to 4 steps from the boss.
        IEnumerable<FlatHexPoint> pointsToRefreshRange = grid.GetPointsInRange<SpriteCell, FlatHexPoint>(pointCharacter, GiveAlwaysTrue, (x, y) => 1, 4);
        int it = 0;
        foreach (var point in pointsToRefreshRange)
        {
            // The distance test keeps only cells 2 to 4 steps away. It drops the boss's own cell
            // (distance 0) and its six neighbours (distance 1). The it != 0 test also drops the
            // first point the enumeration yields. A cell must also be walkable and free of lava to
            // become a target.
            if (it != 0 && point.DistanceFrom(thisCharacter.GetComponent<Character>().currentPositionCell) > 1
                && grid[point].GetComponent<WalkableNodeCell>().isWalkable 
                && !grid[point].GetComponent<WalkableNodeCell>().isLava)
            {
                PointsInDemonMasterRange.Add(point);
            }
            ++it;
        }
    }
}
