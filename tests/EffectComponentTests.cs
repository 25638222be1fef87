using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The effect components art carries, in-process on the engine stand-in (Host is static: the
// tests of this one class never run at the same time).
public class EffectComponentTests
{
    /// <summary>
    /// Parents with worldPositionStays false and only afterwards sets position, so x, y and z are
    /// always world coordinates whatever the parent is; with the default null parent the object
    /// sits at the scene root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Stands in for the object passed to PlayDashedAnimation; the dashed-line test expects
    /// finished to have become true, through DashedPlayFinished, once every marker is shown.
    /// </summary>
    public class Receiver : MonoBehaviour
    {
        public bool finished;
        void DashedPlayFinished() { finished = true; }
    }

    [Fact]
    public void AnimationDelayHidesChildrenThenShowsThemPlaying()
    {
        Host.Reset();
        var root = Make("Effect");
        var child = Make("Child", root.transform);
        var anim = child.AddComponent<Animation>();
        root.AddComponent<AnimationDelay>().DelayTime = 0.5f;
        // 0.4 s is still inside the 0.5 s DelayTime, so the child must be hidden; the next 0.2 s
        // brings the total to 0.6 s, past the delay, where it must be active and its Animation
        // playing.
        Host.Run(0.4f);
        Assert.False(child.activeSelf);
        Host.Run(0.2f);
        Assert.True(child.activeSelf && anim.isPlaying);
    }

    [Fact]
    public void CLoadingEffectMovesLettersThroughItsMatrix()
    {
        Host.Reset();
        // Eight states, one digit per letter; the loop below wraps with k % 8, so row 7 is
        // followed by row 0 again.
        string[] rows = { "10001000", "21002100", "22102210", "12211221", "01220122", "00120012", "00010001", "00000000" };
        var root = Make("Loading");
        var parts = Enumerable.Range(0, 8).Select(i => Make("L" + i, root.transform).transform)
            .Select(l => (up: Make("Up", l).transform, down: Make("Down", l).transform)).ToArray();
        root.AddComponent<CLoadingEffect>();
        // The single Step lets the component start before timing; samples then fall at 0.5 s, 1.5
        // s and so on up to 8.5 s, nine in all, so the last one compares rows 0 and 1 again after
        // a full cycle.
        Host.Step();
        Host.Run(0.5f);
        for (int k = 0; k < 9; k++, Host.Run(1f))
            for (int i = 0; i < 8; i++)    // halfway from row k to row k+1: state s is Up 19*s, Down -8*s
            {
                // For letter 0 at k = 0 the digits are '1' and '2', so s = (1 + 2) / 2 = 1.5 and
                // Up must be within 1 of 28.5 and Down within 1 of -12.
                float s = (rows[k % 8][i] + rows[(k + 1) % 8][i] - 2 * '0') / 2f;
                Assert.InRange(parts[i].up.localPosition.y, 19 * s - 1, 19 * s + 1);
                Assert.InRange(parts[i].down.localPosition.y, -8 * s - 1, -8 * s + 1);
            }
    }

    [Fact]
    public void LookCameraTurnsTowardMainCamera()
    {
        Host.Reset();
        var cam = Make("Main Camera", null, 10, 5, 0);
        var go = Make("Sign");
        go.AddComponent<LookCamera>();
        Host.Step();
        // The camera object is at (10, 5, 0) and the sign at the origin, yet forward must match
        // plain +X; after the move to (0, -3, -10) it must match -Z. Both checks expect the height
        // difference to be dropped, so only the flat direction toward the camera counts.
        Assert.True(Vector3.Distance(go.transform.forward, Vector3.right) < 1e-4f);
        cam.transform.position = new Vector3(0, -3, -10);
        Host.Step();
        Assert.True(Vector3.Distance(go.transform.forward, new Vector3(0, 0, -1)) < 1e-4f);
    }

    [Fact]
    public void MapWayPointLineBuildsStripAndPlaysMarkers()
    {
        Host.Reset();
        var cube = Make("Cube");
        cube.AddComponent<MeshRenderer>();
        cube.SetActive(false);
        var go = Make("Way");
        go.AddComponent<MeshFilter>();
        var line = go.AddComponent<MapWayPoint_line>();
        line.cubeClone = cube;
        line.WayPoint = Enumerable.Range(0, 4).Select(i => Make("W" + i, null, 4 * i).transform).ToArray();
        // SetCurr arrives as a message carrying two waypoint names joined by '$'; the later call
        // passes "0" as the second part.
        go.SendMessage("SetCurr", "W2$W3");
        // 4 points, 40 samples: samples 1-26 lie before W2 (a strip of 26 rows, 1 wide), 28-40 even get markers.
        Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
        Vector3[] v = mesh.vertices;
        // 26 rows of 2 vertices give 52 vertices, and 25 gaps of 2 triangles with 3 indices each
        // give 150; the first two vertices are the two edges of a row, 1 apart.
        Assert.Equal(52, v.Length);
        Assert.Equal(150, mesh.triangles.Length);
        Assert.Equal(1f, Vector3.Distance(v[0], v[1]), 3);
        Transform dashed = GameObject.Find("Dasheds").transform;
        // The even samples from 28 to 40 are 28, 30 and so on up to 40, seven markers, all made
        // children of an object found by the name Dasheds.
        Assert.Equal(7, dashed.childCount);
        var receiver = Make("Map").AddComponent<Receiver>();
        // The markers then appear one at a time: one is active after 0.1 s, all seven after 0.8 s,
        // and by then the receiver has been told.
        line.PlayDashedAnimation(receiver.gameObject);
        Func<int> shown = () => dashed.Cast<Transform>().Count(t => t.gameObject.activeSelf);
        Host.Run(0.1f);
        Assert.Equal(1, shown());
        Host.Run(0.7f);
        Assert.Equal(7, shown());
        Assert.True(receiver.finished);
        // The next SetCurr leaves no empty Dasheds object behind.
        go.SendMessage("SetCurr", "W3$0");
        Host.Step();
        // Unity's overloaded == treats a destroyed object as null, so this checks that Dasheds was
        // destroyed within one step of the new SetCurr.
        Assert.True(dashed == null);
    }

    [Fact]
    public void ReadArrayTextureStepsThroughFrames()
    {
        Host.Reset();
        var tex = new Texture2D(4, 4, TextureFormat.RGBA32, false);
        // Frame f (left to right, top row first) is the quadrant coloured f/10.
        tex.SetPixels(0, 0, 4, 4, Enumerable.Range(0, 16).Select(p => new Color((p % 4 / 2 + (p < 8 ? 2 : 0)) / 10f, 0, 0, 1)).ToArray());
        var go = Make("Sheet");
        var r = go.AddComponent<MeshRenderer>();
        var read = go.AddComponent<ReadArrayTexture>();
        read.m_targetTex = tex;
        // 2 by 2 cells on a 4 by 4 sheet make each frame 2 pixels wide; the loop expects every
        // Step to advance exactly one frame.
        read.m_row = read.m_column = 2;
        Texture2D frame = null;
        for (int f = 0; f < 4; f++)
        {
            Host.Step();
            frame = (Texture2D)r.material.mainTexture;
            Assert.Equal(2, frame.width);
            Assert.All(frame.GetPixels(0, 0, 2, 2), c => Assert.Equal(f / 10f, c.r, 4));
        }
        // The cut frames and the renderer's own material go with the object.
        Material material = r.material;
        // r.material is read before Destroy so a reference is kept; both it and the last cut frame
        // must compare equal to null one step later.
        UnityEngine.Object.Destroy(go);
        Host.Step();
        Assert.True(frame == null && material == null);

        // 3 rows, 2 columns read top to bottom: frame f is row f % 3 of column f / 3, coloured f/10.
        tex = new Texture2D(2, 3, TextureFormat.RGBA32, false);
        // For p = 0 (bottom-left) the red is (0 + 2 - 0) / 10 = 0.2, the last row of column 0,
        // frame 2; p = 5 (top-right) gives (3 + 2 - 2) / 10 = 0.3, the first row of column 1,
        // frame 3.
        tex.SetPixels(0, 0, 2, 3, Enumerable.Range(0, 6).Select(p => new Color((p % 2 * 3 + 2 - p / 2) / 10f, 0, 0, 1)).ToArray());
        go = Make("Column sheet");
        r = go.AddComponent<MeshRenderer>();
        read = go.AddComponent<ReadArrayTexture>();
        read.m_targetTex = tex;
        read.m_row = 3;
        read.m_column = 2;
        read.m_readOrder = ReadArrayTexture.ReadOrder.U2D;
        for (int f = 0; f < 6; f++)
        {
            Host.Step();
            // With U2D, frame 4 is row 4 % 3 = 1 of column 4 / 3 = 1, the middle-right pixel,
            // coloured 0.4.
            Assert.Equal(f / 10f, ((Texture2D)r.material.mainTexture).GetPixels(0, 0, 1, 1)[0].r, 4);
        }

        // Started on the last cell, one loop plays and then it stops.
        go = Make("Last cell");
        go.AddComponent<MeshRenderer>();
        read = go.AddComponent<ReadArrayTexture>();
        read.m_targetTex = tex;
        read.m_row = 3;
        read.m_column = 2;
        // Index 5 is the last of the 3 × 2 = 6 cells.
        read.m_startIndex = 5;
        Host.Run(0.1f);
        // m_stop is private, so it is read through reflection; it must already be true after 0.1
        // s.
        Assert.True((bool)typeof(ReadArrayTexture).GetField("m_stop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(read));
    }

    [Fact]
    public void SMUVScrollerScrollsTextureOffset()
    {
        Host.Reset();
        var go = Make("Water");
        var r = go.AddComponent<MeshRenderer>();
        go.AddComponent<SM_UVScroller>().speedX = 1f;
        Host.Run(1f);
        Material material = r.material;
        // After 1 s with speedX 1 the x offset is 1, while y has moved by 0.5 although the test
        // sets no vertical speed.
        Assert.True((material.mainTextureOffset - new Vector2(1f, 0.5f)).magnitude < 1e-3f);
        UnityEngine.Object.Destroy(go);
        Host.Step();
        // The instanced material obtained through r.material must be destroyed along with the
        // object.
        Assert.True(material == null);
    }

    [Fact]
    public void SceneDynamicHideSwitchesWithVisibility()
    {
        Host.Reset();
        var cam = Make("Main Camera", null, 0, 0, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var go = Make("Prop");
        var anim = go.AddComponent<Animation>();
        var ps = go.AddComponent<ParticleSystem>();
        go.AddComponent<MeshRenderer>();
        // The camera gets the MainCamera tag and a Camera component; a prop moved to x = 100 must
        // have both its animation and its particle emission off, and moving it back to the origin
        // must turn both on again.
        go.AddComponent<SceneDynamicHide>();
        Host.Step();
        go.transform.position = new Vector3(100, 0, 0);
        Host.Step();
        Assert.False(anim.enabled || ps.enableEmission);
        go.transform.position = Vector3.zero;
        Host.Step();
        Assert.True(anim.enabled && ps.enableEmission);
    }
}
