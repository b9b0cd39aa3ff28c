/*
 * Checks that the patched sapling carries its meshes, texture and icon, and that a planted copy
 * grows from starting to full size over the plant's grow time. It also checks that an invalid net
 * view or a zero grow time holds the sprout still, and how the asset loader reads meshes and
 * textures. Time.time carries over between tests, so each check advances time from the moment its
 * own copy was planted.
 */
using System.IO;
using LavenderOnions;
using UnityEngine;
using Xunit;

// One class, as the stand-ins hold static state.
public class LavenderOnionsTests
{
    /// <summary>
    /// This is built once: Program.Start wakes the plugin, whose patch dresses this prefab when the
    /// scene wakes.
    /// </summary>
    static readonly GameObject Sapling = Program.Start();

    static GrowingSprout Plant(float growTime)
    {
        // Instantiate wakes the copies here, so the copy's Plant records the current time and its
        // ZNetView checks ZNetScene.instance at this point.
        GameObject planted = Object.Instantiate(Sapling);
        planted.GetComponent<global::Plant>().m_growTime = growTime;
        // Advancing by zero runs one frame, Start and then Update, without moving the clock, so
        // the sizes are those at planting.
        Time.Advance(0f);
        return planted.GetComponent<GrowingSprout>();
    }

    // Leaves across, tall and height, then crown size and height.
    static void Grown(GrowingSprout s, params float[] expected)
    {
        Transform l = s.Leaves[0];
        float[] actual = { l.localScale.x, l.localScale.y, l.localPosition.y, s.Crown.localScale.x, s.Crown.localPosition.y };
        // Compares to four decimal places and only as many values as are given, so a shorter list
        // skips the trailing ones.
        for (int i = 0; i < expected.Length; i++) Assert.Equal(expected[i], actual[i], 4);
    }

    [Fact]
    public void StartDressesTheOnionSapling()
    {
        GrowingSprout s = Sapling.GetComponent<GrowingSprout>();
        Assert.Equal("leaves.obj", s.Leaves[0].GetComponent<MeshFilter>().sharedMesh.name);
        Assert.Equal("crown.obj", s.Crown.GetComponent<MeshFilter>().sharedMesh.name);
        // Both parts share one material, whose texture is the 8-pixel-wide image.
        foreach (Transform t in new[] { s.Leaves[0], s.Crown }) Assert.Equal(8, t.GetComponent<MeshRenderer>().sharedMaterial.mainTexture.width);
        Assert.Equal(6f, Sapling.GetComponent<Piece>().m_icon.rect.height);
    }

    [Fact]
    public void PlantedSaplingGrowsWithThePlantTimerOnceASecond()
    {
        GrowingSprout s = Plant(2400f);
        Grown(s, 0.35f, 0.25f, -0.02f, 0.25f, -0.14f);
        // Unchecked within a second: else the crown would be 0.2502.
        Time.Advance(0.5f);
        Grown(s, 0.35f, 0.25f, -0.02f, 0.25f);
        Time.Advance(1199.5f);
        // At 1200 of 2400 seconds each scale is halfway: leaves across 0.35 + 0.65/2 = 0.675, tall
        // 0.25 + 0.75/2 = 0.625, crown likewise 0.625.
        Grown(s, 0.675f, 0.625f, -0.0075f, 0.625f, -0.08f);
        Time.Advance(1200f);
        // When fully grown, the crown's height equals CrownTop, the highest y of its mesh.
        Grown(s, 1f, 1f, 0.03f, 1f, s.CrownTop);
    }

    [Fact]
    public void InvalidNetViewHoldsMidValueAndNoGrowTimeASprout()
    {
        ZNetScene scene = ZNetScene.instance;
        // With no instance during planting, the copy's ZNetView wakes invalid; the instance is
        // restored once that copy has woken and run its first frame.
        ZNetScene.instance = null;
        GrowingSprout s = Plant(2400f);
        ZNetScene.instance = scene;
        Grown(s, 0.5788f, 0.514f, -0.012f, 0.55f);
        // With a grow time of zero, the leaves still show their starting width of 0.35 five
        // seconds later.
        s = Plant(0f);
        Time.Advance(5f);
        Grown(s, 0.35f);
    }

    [Fact]
    public void AssetsLoadAsTheModAsksOrThrowWhenMissing()
    {
        // X negated, scale before offset, the quad fanned with reversed winding
        Mesh m = AssetLoader.Mesh("leaves.obj", 2f, new Vector3(0f, 1f, 0f));
        // Vertex 2 of the file reads x 0.5, y 1: 0.5 × 2 negated gives -1, and 1 × 2 + 1 gives 3.
        Assert.Equal((-1f, 3f), (m.vertices[2].x, m.vertices[2].y));
        Assert.Equal(new[] { 0, 2, 1, 0, 3, 2 }, m.triangles);
        m = AssetLoader.Mesh("leaves.obj", 1f, new Vector3(), true);
        // With the last argument true, the same vertex at scale 1 comes out as (0.5, -1), both
        // signs opposite to the (-0.5, 1) that the first call's rules give.
        Assert.Equal((0.5f, -1f), (m.vertices[2].x, m.vertices[2].y));
        Texture2D t = AssetLoader.Texture("lavenderonion.png");
        Assert.Equal((8, 4, TextureWrapMode.Repeat, FilterMode.Bilinear), (t.width, t.height, t.wrapMode, t.filterMode));
        // Assert.Throws passes only for exactly FileNotFoundException, not a subclass, and the
        // message must name the file.
        Assert.Contains("missing.png", Assert.Throws<FileNotFoundException>(() => AssetLoader.Texture("missing.png")).Message);
    }
}
