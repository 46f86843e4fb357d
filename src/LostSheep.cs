/*
 * Draws an off-screen pointer for a sheep. While the object it sits on is outside the main
 * camera's view, Update places a copy of the lostSheep prefab on the edge of the main canvas, in
 * the direction of the sheep as seen from the dog; otherwise it hides it. Start reads the canvas
 * from GameManager and precomputes its corner offsets, and Init creates the icon. FindLostSheep
 * turns the dog-to-sheep direction into a 2D screen direction with a helper transform, picks one
 * of eight regions from it and clamps the icon to that edge. OnDestroy removes the icon and the
 * helper.
 */
using UnityEngine;

/// <summary>
/// 控制小羊走丢的提示图标
/// </summary>
public class LostSheep : MonoBehaviour
{
    /// <summary>
    /// 判断图标的位置：左，右，上，下，上左，上右，下左，下右
    /// </summary>
    public enum Disstate
    {
        /// <summary>
        /// The four corner values are chosen only when the direction lies exactly on a canvas
        /// diagonal.
        /// </summary>
        Left, Right, Up, Down, leftUp, rightUp, leftDown, rightDown
    }
    /// <summary>
    /// 提示图标对象
    /// </summary>
    public GameObject LostImage;
    /// <summary>
    /// 当前小羊变换
    /// </summary>
    Transform sheep;
    /// <summary>
    /// 当前狗变换
    /// </summary>
    Transform dog;
    /// <summary>
    /// 画布引用
    /// </summary>
    public RectTransform canvas;
    /// <summary>
    /// 画布大小
    /// </summary>
    Vector2 size;
    /// <summary>
    /// 画布左上右上左下右下Vector2
    /// </summary>
    Vector2 leftUp, rightUp, leftDown, rightDown;
    /// <summary>
    /// 提示图标变换
    /// </summary>
    RectTransform tf;

    /// <summary>
    /// 提示图标方向
    /// </summary>
    Disstate m_dis;

    /// <summary>
    /// 用来计算小羊在狗的坐标系中的向上方向与狗目标变换的夹角
    /// </summary>
    public GameObject cube1;
    /// <summary>
    /// 狗目标变换
    /// </summary>
    Transform target;
    /// <summary>
    /// 临时变换用来计算上面提到的角度
    /// </summary>
    public Transform temp;
    private void Start()
    {
        //创建Temp变换
        GameObject ob = new GameObject("Temp");
        // Temp is a root object, not a child of this one, so OnDestroy has to destroy it itself.
        temp = ob.transform;
        canvas = GameManager.instance.canvas.transform as RectTransform;//赋值画布
        size = canvas.sizeDelta;//赋值大小
        //赋值
        leftUp = Vector2.left * (size.x / 2) + Vector2.up * (size.y / 2);
        rightUp = Vector2.right * (size.x / 2) + Vector2.up * (size.y / 2);
        leftDown = Vector2.left * (size.x / 2) + Vector2.down * (size.y / 2);
        rightDown = Vector2.right * (size.x / 2) + Vector2.down * (size.y / 2);
        sheep = transform.parent;
        dog = Dog.instance.transform;
        Init();//初始化提示图标
    }
    /// <summary>
    /// 初始化提示图标
    /// </summary>
    private void Init()
    {
        LostImage = Instantiate(ResManager.instance.lostSheep);
        tf = LostImage.transform as RectTransform;
        // Passing false keeps the prefab's local layout, so localPosition set later is measured in
        // the canvas's own space as FindLostSheep expects.
        LostImage.transform.SetParent(canvas.transform, false);//设置为Canvas下的子物体
        target = Dog.instance.target2.transform;//赋值狗目标变换
    }

    private void OnDestroy()
    {
        // The icon lives under the canvas rather than under this object, so without this it would
        // outlive the sheep.
        Destroy(LostImage);
        if (temp != null)
        {
            Destroy(temp.gameObject);
        }
    }
    /// <summary>
    /// 判断物体是否在摄像机视野内
    /// </summary>
    /// <param name="worldPos">目标物体世界坐标</param>
    /// <returns></returns>
    public bool IsInView(Vector3 worldPos)
    {
        Transform camTransform = Camera.main.transform;//摄像机变换
        Vector2 viewPos = Camera.main.WorldToViewportPoint(worldPos);//从目标物体坐标到屏幕坐标//屏幕左下角为（0，0）屏幕右上角（1，1）
        Vector3 dir = (worldPos - camTransform.position).normalized;//从摄像机到物体
        // WorldToViewportPoint can also give x and y within 0 to 1 for points behind the camera,
        // so the angle to the camera's forward is checked as well.
        float dot = Vector3.Dot(camTransform.forward, dir);      //判断物体是否在相机前面
        if (dot > 0 && viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1)//点乘大于零物体在相机前面，同时viewPos在0-1之间说明物体在摄像机视野中
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void Update()
    {
        // transform.position is that of the sheep model this component was added to.
        if (IsInView(transform.position))//在视野中关闭提示物
        {
            LostImage.SetActive(false);
        }
        else//不再视野中开启提示物
        {
            FindLostSheep();
        }
    }


    /// <summary>
    /// 计算提示物的显示位置
    /// </summary>
    private void FindLostSheep()
    {
        // Resetting up first makes each frame's rotation absolute instead of adding to the
        // previous frame's.
        temp.up = Vector3.up;//temp重置朝向
        #region 计算下面两个向量的夹角
        Vector3 dir = (transform.position - dog.transform.position).normalized;//狗指向小羊方向向量 公式：小羊世界坐标 - 狗世界坐标 的单位化
        // Vector3.Angle only gives 0 to 180 degrees, so the side is decided separately by the next
        // step.
        float angle = Vector3.Angle(dir, target.forward);//与狗目标朝向方向向量的夹角
        #endregion
        #region 按照狗目标在左还是右旋转temp朝向，达到通过角度把上向量变成所需向量效果
        // Rotating about negative z turns up clockwise: a sheep straight to the target's right
        // gives angle 90 and a positive dot, so up becomes (1, 0), and one straight behind gives
        // 180, so up becomes (0, -1).
        temp.Rotate(Vector3.Dot(dir, target.right) > 0 ? -Vector3.forward : Vector3.forward, angle, Space.Self);//通过目标右朝向点积方向向量判断大小确认旋转方向
        #endregion
        // upDir is a unit screen direction in which the dog target's forward maps to canvas up.
        Vector2 upDir = temp.up;//获得temp上向量，为上面提到的重要向量，省略z分量，方便简化计算
        #region 根据upDir向量位置决定提示物Lost位置
        // Cross(a, b).z is a.x*b.y - a.y*b.x; for a 1920 by 1080 canvas, upDir (1, 0) gives 540
        // against both leftUp and rightUp and lands in Right, while (0, 1) gives 960 and then -960
        // and lands in Up.
        if (Vector3.Cross(upDir, leftUp).z > 0)
        {
            if (Vector3.Cross(upDir, rightUp).z > 0)// 在右边
            {
                m_dis = Disstate.Right;
            }
            else if (Vector3.Cross(upDir, rightUp).z == 0)//在右上角与画布相交
            {
                m_dis = Disstate.rightUp;
            }
            else//在上面
            {
                m_dis = Disstate.Up;
            }
        }
        else if (Vector3.Cross(upDir, leftUp).z == 0)//与左上对角线共线，因为此公式只能计算一侧，所以可以用来确定1/4范围
        {
            if (upDir == leftUp.normalized)//在左上角与画布相交
            {
                m_dis = Disstate.leftUp;
            }
            else//其他角度
            {
                // A direction collinear with leftUp but pointing the opposite way is the
                // right-down diagonal.
                m_dis = Disstate.rightDown;
            }
        }
        else if (Vector3.Cross(upDir, leftDown).z > 0)//在左
        {
            m_dis = Disstate.Left;
        }
        else if (Vector3.Cross(upDir, leftDown).z == 0)
        {
            m_dis = Disstate.leftDown;
        }
        else//在下
        {
            m_dis = Disstate.Down;
        }
        #endregion
        float dis;//放置计算出的值
        switch (m_dis)//在八个区域，将提示物显示出来
        {
            case Disstate.Left://转换到左边要做的操作
                //画布宽度的一半除以Cosθ(upDir和左向量夹角)，得到到画布边缘的距离
                dis = size.x / 2 / Mathf.Cos(Vector3.Angle(upDir, Vector3.left) * Mathf.Deg2Rad);
                LostImage.transform.localPosition = upDir * Mathf.Abs(dis);// 设置显示位置为upDir的方向
                LostImage.transform.localPosition = new Vector3(LostImage.transform.localPosition.x + tf.sizeDelta.x / 2, LostImage.transform.localPosition.y);
                //因为提示物通过变换位置显示到左边，需要以图标水平大小为宽度的一半，补正位置
                break;
            case Disstate.Right:
                // Right, Up and Down follow the same projection against their own axis, each
                // pulling the icon inward by half its width or height.
                dis = size.x / 2 / Mathf.Cos(Vector3.Angle(upDir, Vector3.right) * Mathf.Deg2Rad);
                LostImage.transform.localPosition = upDir * Mathf.Abs(dis);
                LostImage.transform.localPosition = new Vector3(LostImage.transform.localPosition.x - tf.sizeDelta.x / 2, LostImage.transform.localPosition.y);
                break;
            case Disstate.Up:
                dis = size.y / 2 / Mathf.Cos(Vector3.Angle(upDir, Vector3.up) * Mathf.Deg2Rad);
                LostImage.transform.localPosition = upDir * Mathf.Abs(dis);
                LostImage.transform.localPosition = new Vector3(LostImage.transform.localPosition.x, LostImage.transform.localPosition.y - tf.sizeDelta.y / 2);
                break;
            case Disstate.Down:
                dis = size.y / 2 / Mathf.Cos(Vector3.Angle(upDir, Vector3.down) * Mathf.Deg2Rad);
                LostImage.transform.localPosition = upDir * Mathf.Abs(dis);
                LostImage.transform.localPosition = new Vector3(LostImage.transform.localPosition.x, LostImage.transform.localPosition.y + tf.sizeDelta.y / 2);
                break;
            case Disstate.leftUp:
                // Corner regions skip the projection and pin the icon to the corner, moved inward
                // by half its size on both axes.
                LostImage.transform.localPosition = leftUp;
                LostImage.transform.localPosition = new Vector3(LostImage.transform.localPosition.x + tf.sizeDelta.x / 2, LostImage.transform.localPosition.y - tf.sizeDelta.y / 2);
                break;
            case Disstate.leftDown:
                LostImage.transform.localPosition = leftDown;
                LostImage.transform.localPosition = new Vector3(LostImage.transform.localPosition.x + tf.sizeDelta.x / 2, LostImage.transform.localPosition.y + tf.sizeDelta.y / 2);
                break;
            case Disstate.rightUp:
                LostImage.transform.localPosition = rightUp;
                LostImage.transform.localPosition = new Vector3(LostImage.transform.localPosition.x - tf.sizeDelta.x / 2, LostImage.transform.localPosition.y - tf.sizeDelta.y / 2);
                break;
            case Disstate.rightDown:
                LostImage.transform.localPosition = rightDown;
                LostImage.transform.localPosition = new Vector3(LostImage.transform.localPosition.x - tf.sizeDelta.x / 2, LostImage.transform.localPosition.y + tf.sizeDelta.y / 2);
                break;
            default:
                break;
        }
        // Reactivated every off-screen frame, after the position is set, since Update hides it
        // whenever the sheep is in view.
        LostImage.SetActive(true);//显示提示物
    }
}
