using UnityEngine;

/// <summary>
/// The level's spawn point: its sheep appear round it.
/// </summary>
public class Create : MonoBehaviour
{
    public int num = 18;
    public float radius = 4f;

    public void Init()
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/sheep");
        for (int i = 0; i < GetNum(); i++)
        {
            GameObject sheep = Instantiate(prefab);
            Vector2 offset = Random.insideUnitCircle * radius;
            sheep.transform.position = transform.position + new Vector3(offset.x, 0, offset.y);
            sheep.GetComponent<Sheep3>().Init(SType.High);
            GameManager.instance.sheepList.Add(sheep);
        }
    }

    public int GetNum()
    {
        return num;
    }
}
