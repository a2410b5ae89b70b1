/*
 * Moves the player root to toTeleport's position on contact, before any power-up check. A constant
 * shield ignores the contact and a normal shield is removed after a second; otherwise the game
 * ends at once.
 */
using UnityEngine;
using System.Collections;

public class EnemyTeleporter : MonoBehaviour {
    public Transform toTeleport;
    void OnTriggerEnter(Collider __col)
    {
        if (__col.CompareTag("Player"))
        {
            __col.transform.root.position = toTeleport.position;

            if (GameController.instance.constantShield)
                return;

            if(GameController.instance.shield)
            {
                StartCoroutine(RemoveShield(1f));
            }
            else
            { 
                GameManager.instance.GameOver = true;
                // Game over is set before the shield timer is ended.
                GameController.instance.t_shield.End();
            }
        }
    }

    IEnumerator SetGameOver()
    {
        yield return new WaitForSeconds(1f);
        GameManager.instance.GameOver = true;
    }

    IEnumerator RemoveShield(float t)
    {
        yield return new WaitForSeconds(t);
        GameController.instance.t_shield.End();
    }
}
