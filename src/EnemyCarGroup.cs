/*
 * Group of cars that moves along axis every physics step while the game runs. It optionally
 * scatters its children across lanes at start, and plays a horn clip once when the player comes
 * within soundDistance.
 */
using UnityEngine;

public class EnemyCarGroup : MonoBehaviour {

    [SerializeField] private bool usePlayerSpeed = false;
    [SerializeField] private AudioClip signalClip;
    private bool isSignalPlayed = false;

    private Transform target;
    [SerializeField] private bool randomizeOnStart = true;
    [SerializeField] private float speed = 1f;

    [SerializeField] private Vector3 axis = Vector3.up;

    [SerializeField] private float playerSpeedMod = 0.5f;

    [SerializeField] private float soundDistance = 5f;

    void Start()
    {
        if (randomizeOnStart)
            RandomizeGroup();

        target = GameObject.FindGameObjectWithTag("Player").transform;
    }

    [ContextMenu("Randomize group")]
    private void RandomizeGroup()
    {
        foreach (Transform child in transform)
        {
            // Random.Range with ints excludes the upper bound, so any Line value can be picked.
            Line lane = (Line)Random.Range(0, System.Enum.GetValues(typeof(Line)).Length);

            float lineX = 0;

            // Left maps to x = -2 and right to x = 2. Any other Line value keeps x at 0, the
            // centre lane.
            switch (lane)
            {
                case Line.left:
                    lineX = -2f;
                    break;
                case Line.right:
                    lineX = +2f;
                    break;
            }

            // Z is jittered by up to half a unit either way.
            child.position = new Vector3(lineX, child.position.y, child.position.z + Random.Range(-0.5f, 0.5f));

        }
    }

    void FixedUpdate()
    {
        if (GameManager.instance.GameOver)
            return;

        if (GameManager.instance.state == GameState.Pause)
            return;
        // For example, speed 1, a fixedDeltaTime of 0.02 and a timeScale of 1 move the group 0.02
        // units per step. In player-speed mode, playerSpeedMod scales GameController.speed
        // instead.
        if(usePlayerSpeed)
            transform.position += axis * GameController.instance.speed * playerSpeedMod * Time.fixedDeltaTime * Time.timeScale;
        else
            transform.position += axis * speed * Time.fixedDeltaTime * Time.timeScale;

        // The horn plays at most once per group.
        if (signalClip && !isSignalPlayed && Vector3.Distance(transform.position, target.position) <= soundDistance)
        {
            GetComponent<AudioSource>().PlayOneShot(signalClip);
            isSignalPlayed = true;
        }
    }
}
