using UnityEngine;

/// <summary>
/// The player's dog: while the game runs and the mouse is held, it runs toward the drag from where the
/// press began, read in target2's frame.
/// </summary>
public class Dog : MonoBehaviour
{
    public static Dog instance;

    /// <summary>
    /// Its forward is the world direction shown as up on screen.
    /// </summary>
    public GameObject target2;
    public float speed = 8f;

    Animator animator;
    Vector3 startPos;
    Quaternion startRot;
    Vector3 pressPos;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        animator = GetComponent<Animator>();
        startPos = transform.position;
        startRot = transform.rotation;
    }

    void Update()
    {
        if (!GameManager.instance.IsStartGame)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            pressPos = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            Vector3 drag = Input.mousePosition - pressPos;
            Vector3 dir = target2.transform.right * drag.x + target2.transform.forward * drag.y;
            dir.y = 0;
            if (dir != Vector3.zero)
            {
                transform.forward = dir.normalized;
                transform.position += transform.forward * speed * Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Plays the happy animation at the level's end.
    /// </summary>
    public void GameOver()
    {
        animator.SetTrigger("Happy");
    }

    public void Init()
    {
        transform.position = startPos;
        transform.rotation = startRot;
    }
}
