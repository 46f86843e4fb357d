/*
 * Drives a sheep through three phases chosen by the State property. Each new state stops every
 * coroutine and starts the one named for that state and the SType. In Idle the High type walks
 * forward, steers away from obstacles hit by a 2-unit ray, and switches to Chased when the dog is
 * within 5 units. In Chased it runs along the waypoint chain until the dog is 10 units away. A
 * Done trigger counts the sheep, shows a floating +1 and switches to Arrivals, which walks to the
 * finish point and then back to Idle.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Sheep3 : MonoBehaviour
{
    public SType type;

    /// <summary>
    /// Writing this field directly skips the setter, so no coroutine starts or stops.
    /// </summary>
    public SheepState m_state;

    Animator animator;
    Transform[] points;

    public GameObject sheepModel;
    Transform dog;
    Vector3 dir = Vector3.zero;

    Vector3 pos;

    Transform finish;
    int index;
    public bool isFinish;

    Transform finishPoint;

    public bool isRotate;

    bool ishit;

    float time;

    GameObject addone;
    public SheepState State
    {
        get { return m_state; }
        set
        {
            // An equal value does nothing, so assigning the current state never restarts its
            // coroutine.
            if (m_state != value)
            {
                m_state = value;
                switch (m_state)
                {
                    case SheepState.Idle:
                        IdleMove();
                        break;
                    case SheepState.Chased:
                        BeChased();
                        break;
                    case SheepState.Arrivals:
                        Arrivals();
                        break;
                    default:
                        break;
                }
            }
        }
    }
    void Start()
    {
        pos = transform.position;
        dog = Dog.instance.transform;
        animator = GetComponent<Animator>();
        // This replaces any inspector value with the child named "sheep_model", which the Done
        // trigger reads.
        sheepModel = transform.Find("sheep_model").gameObject;
    }

    /// <summary>
    /// Chased reads points and finish, so Init has to run before the sheep can be chased. Setting
    /// State here starts idle movement for a new state.
    /// </summary>
    public void Init(SType type)
    {
        index = 0;
        this.type = type;
        State = SheepState.Idle;
        points = GameManager.instance.currentFinish.points;
        finish = points[index];
        finishPoint = GameManager.instance.currentFinish.FinishPoint;
    }

    void Update()
    {
        // Since the coroutines move the transform directly, a change in position is what drives
        // the Run animation.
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

    void IdleMove()
    {
        // Stopping all coroutines first leaves only one movement loop running at a time.
        StopAllCoroutines();
        switch (type)
        {
            case SType.High:
                // The coroutine is started by its method name, so the string must match the name
                // exactly.
                StartCoroutine("HighSheepMove");
                break;
            case SType.Middle:
                StartCoroutine("MiddleSheepMove");
                break;
            case SType.Low:
                StartCoroutine("LowSheepMove");
                break;
            default:
                break;
        }
    }

    IEnumerator HighSheepMove()
    {
        while (true)
        {
            // Yielding first makes each step happen on a later frame, after the state change has
            // finished.
            yield return null;

            // The ray starts half a unit up and runs 2 units along forward, matching the gizmo
            // drawn below.
            var ray = new Ray(transform.position + transform.up * 0.5f, transform.forward);
            RaycastHit hitInfo;
            // A hit on the Bole or Sheep layers makes the sheep bounce off like a mirror.
            if (Physics.Raycast(ray, out hitInfo, 2, LayerMask.GetMask("Bole") | LayerMask.GetMask("Sheep")))
            {
                // While a turn is under way new hits are ignored, so the target direction stays
                // fixed until the turn completes.
                if (!isRotate)
                {
                    var point = hitInfo.point;
                    // The hit object's right axis is flipped toward this sheep's side, judged by x
                    // position only.
                    var up = transform.position.x > hitInfo.transform.position.x ? hitInfo.transform.right : -hitInfo.transform.right;
                    var toHit = (point - transform.position).normalized;
                    // This reflects toHit across the plane normal to up. Example: toHit
                    // (0.6,0,0.8) with up (1,0,0) has a dot of 0.6, giving (−0.6,0,0.8).
                    dir = (toHit - 2 * Vector3.Dot(toHit, up) * up).normalized;
                }
            }
            // Hits on Bush, Finish or OBS send the sheep straight back. This check runs second, so
            // its dir wins when both rays hit.
            if (Physics.Raycast(ray, out hitInfo, 2, LayerMask.GetMask("Bush") | LayerMask.GetMask("Finish") | LayerMask.GetMask("OBS"))) 
            {
                if (!isRotate)
                {
                    var point = hitInfo.point;
                    var toHit = (point - transform.position).normalized;
                    dir = -toHit;
                }
            }
            // dir is a field and persists, so after aligning the sheep keeps matching it each
            // frame until a new hit or collision changes it.
            if (dir != Vector3.zero)
            {
                dir = new Vector3(dir.x, 0, dir.z);
                // Within 3 degrees the sheep snaps to dir. Otherwise it turns at 180 degrees per
                // second, so a 90-degree turn takes about half a second.
                if (Vector3.Angle(transform.forward,dir)<3)
                {
                   transform.forward = dir;
                    isRotate = false;
                }
                else
                {
                    // The sign of dir against right picks which way to rotate.
                    var axis = Vector3.Dot(dir, transform.right) > 0 ? transform.up : -transform.up;
                    transform.Rotate(axis, 180 * Time.deltaTime);
                    isRotate = true;
                }
            }
            if (Vector3.Distance(transform.position, dog.position) < 5f)
            {
                State = SheepState.Chased;
            }
            // The sheep advances at 1 unit per second even while turning, so its path through a
            // turn is curved.
            transform.position += transform.forward * 1 * Time.deltaTime;
        }
    }

    private void OnDrawGizmos()
    {

       Gizmos.DrawRay(transform.position + transform.up*0.5f, transform.forward*2);
    }

    IEnumerator MiddleSheepMove()
    {
        while (true)
        {
            yield return null;
        }
    }

    IEnumerator LowSheepMove()
    {
        while (true)
        {
            yield return null;
        }
    }

    void BeChased()
    {
        StopAllCoroutines();
        switch (type)
        {
            case SType.High:
                StartCoroutine("HighSheepBeChased");
                break;
            case SType.Middle:
                StartCoroutine("MiddleSheepBeChased");
                break;
            case SType.Low:
                StartCoroutine("LowSheepBeChased");
                break;
            default:
                break;
        }
    }

    IEnumerator HighSheepBeChased()
    {
        while (true)
        {
            yield return null;

            // Waypoints advance at most one per frame while the sheep is within 5 units, and stop
            // at the last index.
            var reach = 5f;
            if (GameManager.instance.currentLevel == 10)
            {
                reach = 5;
            }
            if (Vector3.Distance(transform.position, finish.position) < reach && index < points.Length - 1)
            {
                index++;
                finish = points[index];
            }

            // The heading is the dog-to-waypoint direction, not sheep-to-waypoint, and it is
            // flattened to the ground plane before use.
            dir = (finish.position - dog.position).normalized;
            // If the dog stands exactly on the waypoint the direction is zero, and the previous
            // heading is kept.
            if (dir != Vector3.zero)
            {
                dir = new Vector3(dir.x, 0, dir.z);
                transform.forward = dir;
            }
            // Chased starts at 5 units but ends only beyond 10, so the gap between them stops the
            // state flickering.
            if (Vector3.Distance(transform.position, dog.position) > 10f)
            {
                State = SheepState.Idle;
            }
            // Chased speed is 8 units per second, compared with 1 in Idle.
            transform.position += transform.forward * 8 * Time.deltaTime;
        }
    }

    IEnumerator MiddleSheepBeChased()
    {
        while (true)
        {
            yield return null;
        }
    }

    IEnumerator LowSheepBeChased()
    {
        while (true)
        {
            yield return null;
        }
    }

    void Arrivals()
    {

        StopAllCoroutines();
        switch (type)
        {
            case SType.High:
                StartCoroutine("HighSheepArrivals");
                break;
            case SType.Middle:
                StartCoroutine("MiddleSheepArrivals");
                break;
            case SType.Low:
                StartCoroutine("LowSheepArrivals");
                break;
            default:
                break;
        }
    }

    IEnumerator HighSheepArrivals()
    {
        while (true)
        {
            yield return null;

            // The sheep walks at 5 units per second straight to the finish point and returns to
            // Idle within 2 units.
            dir = finishPoint.position - transform.position;
            transform.forward = dir.normalized;
            transform.position += transform.forward * 5 * Time.deltaTime;
            if (Vector3.Distance(finishPoint.position, transform.position) < 2)
            {
                State = SheepState.Idle;
            }
        }
    }

    IEnumerator MiddleSheepArrivals()
    {
        while (true)
        {
            yield return null;
        }
    }

    IEnumerator LowSheepArrivals()
    {
        while (true)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Spawns a +1 sprite facing the camera at a random scale from 0.5 to 1. It rises 1 to 2.5
    /// units over one second, then fades over one second and is destroyed.
    /// </summary>
    void CreatAddOne(Vector3 startPos)
    {
        addone = Instantiate(ResManager.instance.AddOne);
        addone.transform.position = startPos;
        addone.transform.LookAt(Camera.main.transform);
        addone.transform.localScale = Vector3.one * Random.Range(0.5f, 1f);
        addone.transform.DOMove(startPos + Vector3.up * Random.Range(1f, 2.5f), 1)
            .OnComplete(() =>
            {
                addone.GetComponent<SpriteRenderer>().DOFade(0, 1).OnComplete(() =>
                {
                    Destroy(addone);
                }
                );
            });
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Done")
        {
            // isFinish is only ever set here, so each sheep is counted at most once.
            if (!isFinish)
            {
                // Exceptions from removing the LostSheep component and its objects are caught and
                // logged, so counting still happens.
                try
                {
                   var lostSheep = sheepModel.GetComponent<LostSheep>();
                    if (lostSheep != null)
                    {
                        Destroy(lostSheep.temp.gameObject);
                        Destroy(lostSheep.LostImage);
                        Destroy(lostSheep);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.Data);
                
                }
                isFinish = true;
                GameManager.instance.CurrentNum++;
                CreatAddOne(transform.position + Vector3.up * 1);
               
                // The state switches last, after counting, so Arrivals starts with the sheep
                // already marked finished.
                State = SheepState.Arrivals;
            }

        }
    }



    private void OnCollisionEnter(Collision collision)
    {
        // A chased sheep spreads the chase to any sheep it bumps.
        if (collision.gameObject.tag == "Sheep" && State == SheepState.Chased)
        {
            collision.gameObject.GetComponent<Sheep3>().State = SheepState.Chased;
        }
        if (collision.gameObject.tag == "Sheep" && State == SheepState.Idle)
        {
            // An idle sheep takes the opposite of the other sheep's facing as its new dir, and the
            // idle loop then turns toward it.
            dir = -collision.gameObject.transform.forward;
        }
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }
}
