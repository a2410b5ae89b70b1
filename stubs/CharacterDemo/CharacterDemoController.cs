// Stand-in for the character asset pack's demo controller (the pack is not here): only its
// weapon state, which the number keys 0-9 set.
using UnityEngine;

public class CharacterDemoController : MonoBehaviour
{
    public int WeaponState;

    static KeyCode[] numberKeys = { KeyCode.Alpha0, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9 };

    void Update()
    {
        for (int i = 0; i < numberKeys.Length; i++)
        {
            if (Input.GetKeyDown(numberKeys[i]))
                WeaponState = i;
        }
    }
}
