/*
 * Obstacle that pushes the player by offset lanes and plays a quieter kick sound on contact,
 * before any power-up check. After that it applies the same shield, kick and coin-loss rules as
 * Enemy. Unlike Enemy, it resets its entry flag when the player leaves, so each pass can trigger
 * again.
 */
using System.Collections;
using UnityEngine;

public class EnemyBlocker : MonoBehaviour
{
    /// <summary>
    /// When false, contact only shifts the lane and plays the sound.
    /// </summary>
    [SerializeField] private bool hitPalyer = true;
    [SerializeField] private int offset = 0;
    [SerializeField] private bool useDistanceHitCalculation = true;
    /// <summary>
    /// When true, every unshielded hit costs coins and never ends the game.
    /// </summary>
    [SerializeField] private bool forceCoinHit = false;
    private Collider collider;
    private bool triggerEntered;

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

    void OnTriggerEnter(Collider c)
    {
        if (triggerEntered)
            return;

        // The root x is read before the tag check and is only used for player contacts.
        float carTriggerX = c.transform.root.position.x;
        if (c.CompareTag("Player"))
        {
            UserInteraction userInteraction = c.transform.root.gameObject.GetComponent<UserInteraction>();
            triggerEntered = true;
            PlayerControl playerControl = c.transform.root.GetComponent<PlayerControl>();
            // The lane shift and sound happen even with a constant shield, because they come
            // before the returns.
            playerControl.SwitchLine(offset, false);
            userInteraction.PlayerKickSound(0.3f);

            if (!hitPalyer)
                return;
            if (GameController.instance.constantShield)
                return;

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
                // Avoid runs before the outcome is chosen, so it also precedes a game-ending kick.
                playerControl.Avoid();

                Transform holder = userInteraction.hips;
                if (!forceCoinHit)
                {
                    Vector3 hit = c.ClosestPointOnBounds(c.transform.position);

                    float hitX = getCollider.transform.position.x;
                    // A gap of 0.15 units or less in x means a head-on kick; a larger gap costs
                    // coins.
                    float distance = Mathf.Abs(carTriggerX - hitX);

                    if (useDistanceHitCalculation)
                    {
                        if (distance <= 0.15f)
                        {
                            HandlePlayerKick(userInteraction);
                        }
                        else
                        {
                            HandlePlayerCoinHit(userInteraction, holder);
                        }
                    }
                    else
                    {
                        HandlePlayerKick(userInteraction);
                    }
                }
                else
                {
                    HandlePlayerCoinHit(userInteraction, holder);
                }
            }
        }
    }

    /// <summary>
    /// Removes 10% of this game's coins, rounded up. For example, 12 coins costs 2, with particles
    /// capped at 15, and the effects are parented to the player root.
    /// </summary>
    private void HandlePlayerCoinHit(UserInteraction userInteraction, Transform holder)
    {
        int lostCoins = Mathf.CeilToInt(GameController.instance.coinsThisGame.getValue * 0.1f);
        GameController.instance.UpdateCoins(-lostCoins, false);

        GameObject coinEffect = Instantiate(PlayerParticleControl.GetEffect("CoinHitEffect"), userInteraction.hips.position + Vector3.forward * 1.5f, Quaternion.identity);
        GameObject hitEffect = Instantiate(PlayerParticleControl.GetEffect("HitEffect"), userInteraction.hips.position + Vector3.forward * 1.5f + Vector3.down, Quaternion.identity);

        coinEffect.transform.SetParent(holder.root);
        hitEffect.transform.SetParent(holder.root);

        ParticleSystem coinParticles = coinEffect.GetComponent<ParticleSystem>();

        coinParticles.Emit(Mathf.Clamp(lostCoins, 0,  15));

        Destroy(coinEffect, 1f);
        Destroy(hitEffect, 2f);

        Vibration.Vibrate();
    }

    /// <summary>
    /// Ends the game: kick effect, save of max distance and end of the shield timer.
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
