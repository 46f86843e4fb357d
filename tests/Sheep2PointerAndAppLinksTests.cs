/*
 * Tests three separate pieces. The first is a Sheep2 driven by the dog through a Finish assembled
 * by hand from two trigger gates. The second is a pointer that Test places at the canvas edge
 * toward cube2, and the third is the answers given by the AppLinks menu. Gates and sheep are built
 * with only the components, tags and settings these tests rely on.
 */
using Facebook.Unity.Example;
using UnityEngine;
using Xunit;

public class Sheep2PointerAndAppLinksTests : Scene
{
    /// <summary>
    /// Each gate is a 6 x 2 x 1 trigger tagged Done, parented under the given finish.
    /// </summary>
    static GameObject Gate(string name, Transform parent, Vector3 position)
    {
        GameObject gate = new GameObject(name, typeof(BoxCollider));
        gate.tag = "Done";
        gate.transform.SetParent(parent);
        gate.transform.position = position;
        gate.GetComponent<BoxCollider>().size = new Vector3(6, 2, 1);
        gate.GetComponent<BoxCollider>().isTrigger = true;
        return gate;
    }

    static Sheep2 NewSheep2(Vector3 position)
    {
        GameObject sheep = new GameObject("sheep2", typeof(Rigidbody), typeof(Animator), typeof(BoxCollider), typeof(Sheep2));
        sheep.tag = "Sheep";
        sheep.transform.position = position;
        sheep.GetComponent<Rigidbody>().drag = 2;
        // Init runs right after the components are added, before any frame.
        sheep.GetComponent<Sheep2>().Init();
        return sheep.GetComponent<Sheep2>();
    }

    [Fact]
    public void TheDogDrivesASheep2ThroughItsPointsInOrder()
    {
        Launch();
        Finish finish = new GameObject("Finish2", typeof(Finish)).GetComponent<Finish>();
        Gate("A", finish.transform, new Vector3(30, 0, 0));
        Gate("B", finish.transform, new Vector3(30, 0, 8));
        new GameObject("FinishPoint").transform.SetParent(finish.transform);
        finish.Init();
        GameManager.instance.currentFinish = finish;
        // The sheep starts on gate B, the second point, without crossing A, and this must not
        // count it, so CurrentNum stays 0.
        Sheep2 sheep = NewSheep2(new Vector3(30, 0, 8));
        Sheep2 bumped = NewSheep2(new Vector3(30, 0, 4));
        bumped.GetComponent<Animator>().state = "sheep|Respiratory";
        Host.Run(0.2f);
        Assert.Equal(0, GameManager.instance.CurrentNum);

        sheep.transform.position = new Vector3(30, 0, -6);
        // The dog is kept 4.5 units behind the sheep every frame until bumped sets expulsion, for
        // at most 120 frames.
        for (int i = 0; i < 120 && !bumped.expulsion; i++)
        {
            Dog.instance.transform.position = sheep.transform.position + new Vector3(0, 0, -4.5f);
            Host.Frame();
        }
        Host.Run(1);
        Assert.True(sheep.isFinish);
        Assert.Equal(1, GameManager.instance.CurrentNum);
        // The bumped sheep must end past z = 6 without finishing, so only the driven sheep is
        // counted.
        Assert.True(bumped.transform.position.z > 6);
        Assert.False(bumped.isFinish);

        // After 20 more seconds both rigidbodies must be at rest, with expulsion cleared and the
        // bumped sheep eating.
        Host.Run(20);
        Assert.Equal(Vector3.zero, bumped.GetComponent<Rigidbody>().velocity);
        Assert.Equal(Vector3.zero, sheep.GetComponent<Rigidbody>().velocity);
        Assert.False(bumped.expulsion);
        Assert.True(bumped.GetComponent<Animator>().GetBool("Eat"));
    }

    [Fact]
    public void ThePointerSitsAtTheCanvasEdgeTowardTheSecondCube()
    {
        RectTransform canvas = new GameObject("Canvas", typeof(RectTransform)).transform as RectTransform;
        canvas.sizeDelta = new Vector2(1334, 750);
        GameObject pointer = new GameObject("pointer", typeof(RectTransform));
        pointer.transform.SetParent(canvas, false);
        (pointer.transform as RectTransform).sizeDelta = new Vector2(40, 40);
        Test test = pointer.AddComponent<Test>();
        test.canvas = canvas;
        test.cube1 = new GameObject("cube1").transform;
        test.cube2 = new GameObject("cube2").transform;
        test.cube2.position = new Vector3(10, 0, 0);
        Host.Frame();
        // With a 1334-wide canvas and a 40-wide pointer, x is expected at 667 - 20 = 647, less one
        // unit of slack, because cube2 lies along +x from cube1.
        Assert.InRange(pointer.transform.localPosition.x, 667 - 21, 667 - 20);
        Assert.Equal(-20, pointer.transform.localPosition.y, 3);
    }

    [Fact]
    public void GetAppLinkHandsTheAnswerOnAndTheDeferredLinkIsForPhonesOnly()
    {
        AppLinks menu = new GameObject("menu", typeof(AppLinks)).GetComponent<AppLinks>();
        // The deferred link request must leave LastResponse null. The Get App Link answer is then
        // compared verbatim.
        MenuBase.Press("Fetch Deferred App Link");
        Host.Frame();
        Assert.Null(menu.LastResponse);
        MenuBase.Press("Get App Link");
        Host.Frame();
        Assert.Equal("{\"url\":\"\"}", menu.LastResponse);
    }
}
