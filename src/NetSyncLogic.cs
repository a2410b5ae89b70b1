/*
 * Keeps a player's weapon slots in step across a networked game, using Unity's NetworkBehaviour
 * with Command and ClientRpc. The local player fills slots 0 and 1 at start and cycles the active
 * slot with Q. On every physics step it sends its current slot and weapon id to the server, which
 * applies them and relays them to the other copies of that player. There, UpdateWeapon adds,
 * replaces or selects the weapon in that slot. Weapon only holds an id, and its SetActive does
 * nothing.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Weapon
{
    public Weapon(int id)
    {
        this.id = id;
    }

    public int id { get; private set; }

    public void SetActive(bool value)
    {
        return;
    }
}

public class NetSyncLogic : NetworkBehaviour 
{
    /// <summary>
    /// Eight slots; a null entry is an empty slot.
    /// </summary>
    private Weapon[] weapons = new Weapon[8];
    private int currentWeaponSlot = 0;
    private int currentWeaponId = 0;

    void Start ()
    {
		if (isLocalPlayer)
        {
            UpdateWeapon(0, 0);
            UpdateWeapon(1, 1);
        }
	}

    void Update()
    {
        if (isLocalPlayer)
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                // Moves to the next filled slot after the current one. It wraps to slot 0 when
                // none is found or when already on the last slot. With only slots 0 and 1 filled
                // and slot 1 current, slots 2 to 7 are empty, so the choice wraps to 0.
                if (currentWeaponSlot < weapons.Length - 1)
                {
                    if (weapons[currentWeaponSlot + 1] != null)
                        currentWeaponSlot++;
                    else
                    {
                        bool found = false;
                        for (int i = currentWeaponSlot + 2; i < weapons.Length; i++)
                        {
                            if (weapons[i] != null)
                            {
                                currentWeaponSlot = i;
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                            currentWeaponSlot = 0;
                    }
                }
                else
                {
                    currentWeaponSlot = 0;
                }

                currentWeaponId = weapons[currentWeaponSlot].id;
                SetActiveSlot(currentWeaponSlot);
            }
        }
    }

    void FixedUpdate()
    {
        if (isLocalPlayer)
        {
            // Sent on every physics step even when nothing changed; a repeated slot and id only
            // rewrites the two fields in UpdateWeapon.
            Cmd_UpdateWeapon(currentWeaponSlot, currentWeaponId);
        }
    }

    [Command]
    void Cmd_UpdateWeapon(int slot, int id)
    {
        // The slot comes from the client, so it is bounds-checked before it is used as an array
        // index.
        if (slot < 0 || slot >= weapons.Length)
            return;

        if (isServer)
        {
            UpdateWeapon(slot, id);
            Rpc_UpdateWeapon(slot, id);
        }
    }

    [ClientRpc]
    void Rpc_UpdateWeapon(int slot, int id)
    {
        if (slot < 0 || slot >= weapons.Length)
            return;

        // The local player has already applied this change itself, so only the other copies
        // update.
        if (isClient && isLocalPlayer == false)
        {
            UpdateWeapon(slot, id);
        }
    }

    /// <summary>
    /// An empty slot gets a new weapon, and a different id replaces the weapon. The same id only
    /// reselects the slot, and only when it is not already current.
    /// </summary>
    private void UpdateWeapon(int slot, int id)
    {
        if (weapons[slot] != null)
        {
            if (weapons[slot].id != id)
            {
                Debug.Log("Replace weapon");
                RemoveWeapon(slot);
                AddWeapon(slot, id);
                SetActiveSlot(slot);
            }
            else if (currentWeaponSlot != slot)
            {
                Debug.Log("Select weapon");
                SetActiveSlot(slot);
            }
        }
        else
        {
            Debug.Log("Add weapon");
            AddWeapon(slot, id);
            SetActiveSlot(slot);
        }

        currentWeaponSlot = slot;
        currentWeaponId = id;
    }

    private void RemoveWeapon(int slot)
    {
        weapons[slot] = null;
    }

    private void AddWeapon(int slot, int id)
    {
        weapons[slot] = new Weapon(id);
    }

    private void SetActiveSlot(int slot)
    {
        // The counter follows the array index, including empty slots, so it lines up with slot.
        int activeCounter = 0;
        foreach (Weapon weapon in weapons)
        {
            if (weapon != null)
                weapon.SetActive(activeCounter == slot);

            activeCounter++;
        }
    }
}
