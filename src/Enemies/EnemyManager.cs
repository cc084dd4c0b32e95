/*
 * Keeps the registered enemies and each frame hands the boy's controller to every one's Watch,
 * which switches each enemy on or off by distance.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour
{
    List<IEnemy> enemies = new List<IEnemy>();
    PlayerController playerController;

    void Start()
    {
        playerController = God.GOD.BoyPlayerController;
    }

    public void Add(IEnemy enemy) 
    {
        enemies.Add(enemy);
    }

    public void Remove(IEnemy enemy)
    {
        enemies.Remove(enemy);
    }

    void Update()
    {
        foreach (IEnemy enemy in enemies) 
        {
            enemy.Watch(playerController);
        }
    }
}
