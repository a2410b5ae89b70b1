/*
 * Obstacle that knocks the player back along z instead of ending the game. Without a shield it
 * pushes the player root back by offset units and vibrates. With a shield it uses the shield up,
 * granting one shield when the count is zero.
 */
using UnityEngine;
using System.Collections;

public class EnemyPlayerKickBack : MonoBehaviour {
    [SerializeField] private float offset = 15f;
    
    private bool triggerEntered = false;

    void OnTriggerEnter(Collider c)
    {
        if (triggerEntered)
            return;
        if (c.CompareTag("Player"))
        {
            triggerEntered = true;

            if (GameController.instance.constantShield)
                return;

            // Active magnet and modifier timers end, and the player root moves offset units back.
            // The default offset of 15 turns z 100 into 85.
            if (!GameController.instance.shield && !GameController.instance.constantShield)
            {
                if (GameController.instance.magnet)
                    GameController.instance.t_magnet.End();
                if (GameController.instance.modifier)
                    GameController.instance.t_modifier.End();

                c.transform.root.position = new Vector3(c.transform.root.position.x, c.transform.root.position.y, c.transform.root.position.z - offset);
                Handheld.Vibrate();
            }
            if (GameController.instance.shield)
            {
                if (GameController.instance.shields.getValue == 0)
                    GameController.instance.UpdateShields(1);
                // The shield timer ends right away and again after one second.
                StartCoroutine(RemoveShield(1f));
                GameController.instance.t_shield.End();
            }
        }
    }

    /// <summary>
    /// Re-arms the trigger once the player leaves.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            triggerEntered = false;
        }
    }

    IEnumerator SetGameOver()
    {
        yield return new WaitForSeconds(1f);
        GameController.instance.currentAttempt += 1;
        GameManager.instance.GameOver = true;
    }

    IEnumerator RemoveShield(float t)
    {
        yield return new WaitForSeconds(t);
        GameController.instance.t_shield.End();
    }
}
