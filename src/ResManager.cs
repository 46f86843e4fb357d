/*
 * Holds prefabs, audio clips and UI sprites assigned in the scene, and exposes the last awakened
 * instance through the static field.
 */
using UnityEngine;

public class ResManager : MonoBehaviour
{
    public static ResManager instance;

    public GameObject AddOne;
    public GameObject lostSheep;
    public GameObject rainBow;

    public AudioClip Bgm;
    public AudioClip sheepIn;
    public AudioClip Done;


    public Sprite musicOn;
    public Sprite musicOff;
    public Sprite soundOn;
    public Sprite soundOff;


    void Awake()
    {
        instance = this;
    }
}
