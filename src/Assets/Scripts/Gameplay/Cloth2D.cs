/*
 * CreateMesh and LoadMesh copy xcount, ycount and size into a BuildCurtainMesh. CreateMesh builds
 * a new grid mesh and puts it on the MeshFilter, while LoadMesh rebuilds the grid from the
 * MeshFilter's current mesh. One of the two must run before UpdateMesh, which shifts the vertices
 * by offset and reassigns the mesh.
 */
using UnityEngine;

namespace dev.physic.cloth
{
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public class Cloth2D : MonoBehaviour
    {
        public int xcount = 16; //横坐标的数量
        public int ycount = 9; //纵坐标的数量
        public Vector2 size = new Vector2(16f, 9f); //布料的大小
        public Vector2 offset = new Vector2(0.1f, 0.1f);

        private BuildCurtainMesh buildCurtainMesh = new BuildCurtainMesh();

        public void CreateMesh()
        {
            buildCurtainMesh.xcount = xcount;
            buildCurtainMesh.ycount = ycount;
            buildCurtainMesh.size = size;
            buildCurtainMesh.Build();
            GetComponent<MeshFilter>().mesh = buildCurtainMesh.mesh;
        }

        public void LoadMesh()
        {
            buildCurtainMesh.xcount = xcount;
            buildCurtainMesh.ycount = ycount;
            buildCurtainMesh.size = size;
            buildCurtainMesh.LoadMesh(GetComponent<MeshFilter>().mesh);
        }

        public void UpdateMesh()
        {
            buildCurtainMesh.Update(offset);
            GetComponent<MeshFilter>().mesh = buildCurtainMesh.mesh;
        }
    }
}
