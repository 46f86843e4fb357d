using UnityEngine;

/// <summary>
/// Keeps the main camera at its starting offset from the dog.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController instance;

    Vector3 offset;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        offset = transform.position - Dog.instance.transform.position;
    }

    void LateUpdate()
    {
        Init();
    }

    public void Init()
    {
        transform.position = Dog.instance.transform.position + offset;
    }
}
