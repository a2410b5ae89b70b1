// Stand-in for the Unity engine's Camera (no Unity here): draws nothing; Camera.main is the first enabled, active scene camera tagged "MainCamera".
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Engine.SceneObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
    }
}
