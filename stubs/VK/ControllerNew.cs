// Stand-in for the VK social network login plug-in (no network here): Login finds no account,
// so nobody is ever signed in.
using UnityEngine;

public class ControllerNew : MonoBehaviour
{
    public void Login()
    {
        Debug.Log("VK login: no network here, nobody signed in");
    }
}
