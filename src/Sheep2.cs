/*
 * Moves a Rigidbody sheep that the dog pushes along a chain of waypoints. When the dog is within 5
 * units, the velocity is set to 10 toward the current waypoint. Once the sheep is close to that
 * waypoint, or has finished, the velocity follows the waypoint's forward instead. A pushed sheep
 * that touches another passes the push on. Reaching the current waypoint's trigger advances to the
 * next, and the last one marks the sheep finished and raises GameManager's count. Init fills
 * points and finish from GameManager's current finish. A random eat animation plays while the
 * sheep is not pushed.
 */
using UnityEngine;

public class Sheep2 : MonoBehaviour
{

    Transform dog;
    Rigidbody rig;
    Animator animator;
    public Transform finish;

    Transform[] points;
    int index;
    float coldTime;
    private bool _expulsion;

    float eatInterval;

    Vector3 pos;
    bool istart;
    public bool isFinish;

    Vector3 dir;

    void Start()
    {
        dog = Dog.instance.transform;
        rig = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        // This is the integer overload, so the interval is a whole number from 3 to 19 seconds.
        eatInterval = Random.Range(3, 20);

        // Run detection starts half a second later, measured from the position recorded then.
        Invoke("StartGame", 0.5f);
    }

    public bool expulsion
    {
        get { return _expulsion; }
        set
        {
            // Only a change from true to false turns the sheep to a random heading, so the
            // repeated false writes from Update don't keep spinning it.
            if (value != _expulsion)
            {
                _expulsion = value;
                if (!_expulsion)
                {
                    ChangeIdle();
                }
            }
        }
    }

    void ChangeIdle()
    {
        var vec = Random.insideUnitCircle;
        transform.forward = new Vector3(vec.x, 0f, vec.y).normalized;
    }

    void StartGame()
    {
        pos = transform.position;
        istart = true;
        isFinish = false;
    }

    public void Init()
    {
        index = 0;
        points = GameManager.instance.currentFinish.points;
        finish = points[index];
    }

    void Update()
    {
        // Only an exactly zero velocity ends the push, so a sheep still sliding counts as pushed.
        if (rig.velocity == Vector3.zero)
        {
            expulsion = false;
        }
        if (!expulsion)
        {
            if (coldTime > eatInterval)
            {
                // The trigger fires only from the state named "sheep|Respiratory". Otherwise the
                // eat waits another full interval, because coldTime resets either way.
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("sheep|Respiratory"))
                {
                    animator.SetTrigger("Eat");
                    eatInterval = Random.Range(3, 20);
                }
                coldTime = 0;
            }
            else
            {
                coldTime += Time.deltaTime;
            }
        }
        dir = Vector3.zero;
        if (Vector3.Distance(this.transform.position, dog.position) < 5f)
        {
            expulsion = true;
            if (!isFinish)
            {
                if (Vector3.Distance(finish.position, transform.position) < 2)
                {
                    dir = finish.forward;

                }
                else
                {
                    // Adding forward softens the turn. Example: a waypoint offset of (−6,0,8) with
                    // forward (0,0,1) gives (−6,0,9), which points less sideways.
                    dir = (finish.position - (transform.position)) + transform.forward;
                }
            }
            else
            {
                dir = transform.forward;
            }
        }
        if (dir != Vector3.zero)
        {
            // Velocity is rewritten every frame the dog is near, holding the speed at 10.
            rig.velocity = dir.normalized * 10;
            transform.forward = dir.normalized;
        }
        if (istart)
        {
            // Any position change between frames counts as running, including being pushed by
            // physics.
            if (transform.position != pos)
            {
                animator.SetBool("Run", true);
                pos = transform.position;
            }
            else
            {
                animator.SetBool("Run", false);
            }
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Sheep" && expulsion)
        {
            Sheep2 sheep = collision.gameObject.GetComponent<Sheep2>();
            sheep.expulsion = true;
            if (!sheep.isFinish)
            {
                // The direction is measured from this sheep's own waypoint and position, so the
                // touched sheep is sent toward the pusher's target.
                collision.gameObject.GetComponent<Rigidbody>().velocity = (finish.position - transform.position).normalized * 10;
                collision.gameObject.transform.forward = (finish.position - transform.position).normalized;
            }
            else
            {
                collision.gameObject.GetComponent<Rigidbody>().velocity = finish.transform.forward * 10;
                collision.gameObject.transform.forward = finish.transform.forward;
            }

        }
    }

    /// <summary>
    /// Together with isFinish, this guards the single increment of CurrentNum.
    /// </summary>
    bool isin;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Done" && !isFinish)
        {
            // Only the trigger of the current waypoint counts, so reaching waypoints out of order
            // does nothing.
            if (finish == other.transform)
            {
                if (IsLast() && !isin)
                {
                    isFinish = true;
                    isin = true;
                    GameManager.instance.CurrentNum++;
                    rig.velocity = finish.forward * 10;
                    transform.forward = finish.forward;
                }
                else
                {
                    finish = points[++index];
                }
            }
        }
    }

    public bool IsLast()
    {
        // Compares references, so a sheep is on its last leg only when finish is the array's final
        // Transform.
        return finish == points[points.Length - 1];
    }
}
