/*
 * Obstacle that reacts to the first Player-tagged contact according to the player's power-ups. A
 * constant shield ignores it, and a normal shield is removed half a second later. Otherwise the
 * horizontal distance between this collider and the player root decides the outcome: a near-centre
 * hit ends the game, and a side hit costs coins. Context-menu helpers strip components in the
 * editor.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {

    /// <summary>
    /// Never reset in this class, so only the first player contact has any effect.
    /// </summary>
    private bool triggerEntered = false;
    private Collider collider;

    [SerializeField] private bool useDistanceHitCalculation = true;

    /// <summary>
    /// Looks up the Collider on first use and caches it.
    /// </summary>
    private Collider getCollider
    {
        get
        {
            if (!collider)
            {
                collider = GetComponent<Collider>();
            }
            return collider;
        }
    }

    [ContextMenu("DestroySomeShit")]
    private void DestroySomeShit()
    {
        DestroyImmediate(GetComponent<MeshFilter>());
        DestroyImmediate(GetComponent<MeshRenderer>());
    }

    [ContextMenu("DestroyAllSomeShit")]
    private void DestroyFuckinAllSomeShit()
    {
        // Removes every other component first, then this one, since removing itself first would
        // stop the loop.
        foreach (Component component in gameObject.GetComponents<Component>())
        {
            if (component != this)
                DestroyImmediate(component);
        }

        DestroyImmediate(this);
    }
   
    void OnTriggerEnter(Collider c)
    {
        if (triggerEntered)
            return;

        if (c.gameObject.CompareTag("Player"))
        {
            triggerEntered = true;

            if (GameController.instance.constantShield)
                return;

            // Without any shield, active magnet and modifier timers end.
            if (!GameController.instance.shield && !GameController.instance.constantShield)
            {
                if (GameController.instance.magnet)
                    GameController.instance.t_magnet.End();
                if (GameController.instance.modifier)
                    GameController.instance.t_modifier.End();
            }

            if (GameController.instance.shield)
            {
                StartCoroutine(RemoveShield(0.5f));
            }
            else
            {
                Vector3 hit = c.ClosestPointOnBounds(c.transform.position);

                float hitX = getCollider.transform.position.x;
                float carTriggerX = c.transform.root.position.x;

                // Only x is compared. A gap of 0.15 units or less counts as a head-on hit.
                float distance = Mathf.Abs(carTriggerX - hitX);

                UserInteraction userInteraction = c.transform.root.gameObject.GetComponent<UserInteraction>();
                Transform holder = userInteraction.hips;

                if (useDistanceHitCalculation)
                {
                    if (distance <= 0.15f)
                    {
                        HandlePlayerKick(userInteraction);
                    }
                    else
                    {
                        PlayerControl playerControl = c.transform.root.GetComponent<PlayerControl>();

                        playerControl.Avoid();

                        userInteraction.PlayerKickSound();

                        // The player loses 10% of this game's coins, rounded up. For example, 37
                        // coins costs 4 and 200 costs 20, but at most 15 coin particles are
                        // emitted.
                        int lostCoins = Mathf.CeilToInt(GameController.instance.coinsThisGame.getValue * 0.1f);

                        GameController.instance.UpdateCoins(-lostCoins, false);

                        GameObject coinEffect = Instantiate(PlayerParticleControl.GetEffect("CoinHitEffect"), userInteraction.hips.position + Vector3.forward * 1.5f, Quaternion.identity);
                        GameObject hitEffect = Instantiate(PlayerParticleControl.GetEffect("HitEffect"), userInteraction.hips.position + Vector3.forward * 1.5f + Vector3.down, Quaternion.identity);

                        // The effects are parented to the player's root so they move with it.
                        coinEffect.transform.SetParent(holder.root);
                        hitEffect.transform.SetParent(holder.root);

                        ParticleSystem coinParticles = coinEffect.GetComponent<ParticleSystem>();

                        coinParticles.Emit(Mathf.Clamp(lostCoins, 0, 15));

                        Destroy(coinEffect, 1f);
                        Destroy(hitEffect, 2f);

                        Vibration.Vibrate();
                    }
                }
                else
                {
                    HandlePlayerKick(userInteraction);
                }
            }
        }
    }

    /// <summary>
    /// Head-on hit: spawns the kick effect behind the hips, sets game over, saves the max distance
    /// and ends the shield timer.
    /// </summary>
    private void HandlePlayerKick(UserInteraction userInteraction)
    {
        GameObject kickEffect = Instantiate(PlayerParticleControl.GetEffect("KickEffect"), userInteraction.hips.position + Vector3.back, Quaternion.identity);
        Destroy(kickEffect, 1f);
        userInteraction.PlayerKickSound();
        GameManager.instance.GameOver = true;
        SaveLoadData.SaveMaxDistance(GameController.instance.maxDistance.getValue);
        GameController.instance.t_shield.End();
        Vibration.Vibrate();
    }

     IEnumerator SetGameOver()
    {
        yield return new WaitForSeconds(1f);
        GameController.instance.currentAttempt += 1;
       GameManager.instance.GameOver = true;
    }

    /// <summary>
    /// Ends the shield timer after t seconds.
    /// </summary>
    IEnumerator RemoveShield(float t)
    {
        yield return new WaitForSeconds(t);
        GameController.instance.t_shield.End();
    }
}
