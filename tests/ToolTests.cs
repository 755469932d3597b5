using dev.physic.cloth;
using UnityEngine;
using Xunit;

public class ToolTests
{
    [Fact]
    public void SizeSetterScalesTheTreeAndKeepsTheAspect()
    {
        if (App.Start(this)) return;
        var root = new GameObject("Panel");
        var child = new GameObject("Item");
        child.transform.SetParent(root.transform);
        ((RectTransform)root.transform).sizeDelta = new Vector2(100, 50);
        ((RectTransform)child.transform).sizeDelta = new Vector2(20, 10);
        var setter = root.AddComponent<UISizeSetter>();
        setter.relativeSize = 2;
        setter.UpdateSize();
        Assert.Equal(new Vector2(200, 100), ((RectTransform)root.transform).sizeDelta);
        Assert.Equal(new Vector2(40, 20), ((RectTransform)child.transform).sizeDelta);
        setter.aspect = 4;
        setter.UpdateAspect();
        Assert.Equal(new Vector2(200, 50), ((RectTransform)root.transform).sizeDelta);
    }

    [Fact]
    public void CurtainMeshIsAGridOfTrianglesOverItsSize()
    {
        if (App.Start(this)) return;
        var cloth = new GameObject("Curtain").AddComponent<Cloth2D>();
        cloth.CreateMesh();
        Mesh mesh = cloth.GetComponent<MeshFilter>().mesh;
        Assert.Equal(16 * 9, mesh.vertices.Length);
        Assert.Equal(15 * 8 * 6, mesh.triangles.Length);
        Assert.Equal(new Vector3(16, 9, 0), mesh.vertices[16 * 9 - 1]);
        Assert.Equal(2, mesh.vertices[8 * 9 + 4].z);
        Assert.Equal(new[] { 0, 1, 10, 10, 9, 0 }, new[] { mesh.triangles[0], mesh.triangles[1], mesh.triangles[2], mesh.triangles[3], mesh.triangles[4], mesh.triangles[5] });
    }
}
