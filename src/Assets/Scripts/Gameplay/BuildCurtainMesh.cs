/*
 * Builds and edits a flat grid mesh of xcount by ycount vertices. Each grid cell holds a
 * VertexConfig, and the mesh arrays store the same vertices flattened column by column at index i
 * * ycount + j, a layout that Build, LoadMesh, Update and the Collect methods all share. Build
 * creates the grid from size and writes a new Mesh. LoadMesh goes the other way, rebuilding the
 * grid from an existing mesh. Update shifts vertices along x and pushes the arrays back into the
 * mesh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace dev.physic.cloth
{
    /**
     * 布料需要的顶点数据
     */
    public class VertexConfig
    {
        public Vector3 velocity = new Vector3(0, 0, 0);
        public Vector3 vertex; //当前物体的位置数据
        public Vector3 normal; //当前顶点的法向数据
        public Vector2 uv;

        private float mass = 1; //顶点默认的质量
        public float inertia; //惯性系数
        public Vector3 force; //受到的力的大小
    }

    public class BuildCurtainMesh
    {
        public int xcount; //横坐标的数量
        public int ycount; //纵坐标的数量
        public Vector2 size; //布料的大小
        public float elasticity; //弹性系数
        public Mesh mesh; //网格数据
        private VertexConfig[,] grid; //布料网格的数据
        /// <summary>
        /// Example: with ycount 9, grid[2, 3] is stored at index 2 * 9 + 3 = 21.
        /// </summary>
        private Vector3[] vertices;
        private int[] triangles; //三角面顶点数据
        private Vector2[] uv;
        private Vector3[] normals;
        public float forceK;
        public float distance;

        private List<VertexConfig> fixedPoints = new List<VertexConfig>(); //固定的点
        private List<VertexConfig> montPoints = new List<VertexConfig>(); //被要求运动的点

        private Vector3 pullForce = new Vector3(); //拉对应物体到正确位置的力
        private Vector3 gravity = new Vector3(0, -8, 0); //重力

        private Vector3 minEffectForce = new Vector3(1, 1, 1); //力的最小作用值


        public void Build()
        {
            grid = CreateVertexConfigs(xcount, ycount);
            vertices = CollectVertices(grid, xcount, ycount);
            triangles = CreateTriangles(grid, xcount, ycount);
            uv = CollectUV(grid, xcount, ycount);
            normals = CollectNormals(grid, xcount, ycount);

            mesh = new Mesh();
            // Vertices are assigned before triangles because Unity rejects triangle indices beyond
            // the current vertex count.
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.uv = uv;
            mesh.normals = normals;
        }

        public void LoadMesh(Mesh mesh)
        {
            this.mesh = mesh;
            vertices = mesh.vertices;
            triangles = mesh.triangles;
            uv = mesh.uv;
            normals = mesh.normals;

            // Assumes the mesh holds at least xcount * ycount vertices, uvs and normals in the
            // same column-major order; otherwise the lookups go out of range.
            grid = new VertexConfig[xcount, ycount];
            for (var i = 0; i < xcount; i++)
            {
                for (var j = 0; j < ycount; j++)
                {
                    var seq = i * ycount + j;
                    var obj = new VertexConfig();
                    obj.vertex = vertices[seq];
                    obj.uv = uv[seq];
                    obj.normal = normals[seq];
                    grid[i, j] = obj;
                }
            }
        }

        public void Update(Vector2 offset)
        {
            for (var i = 0; i < xcount; i++)
            for (var j = 0; j < ycount; j++)
            {
                // Columns shift in proportion to their index, and the shift adds up on each call.
                // Example: with xcount 16 and offset.x 0.1, column 0 never moves, column 8 moves
                // 0.05 and column 15 moves about 0.094 per call.
                var influence = (float) i / xcount * offset.x;
                grid[i, j].vertex.x += influence;
                // The flat array must be rewritten because the mesh is fed from it, not from the
                // grid.
                vertices[i * ycount + j] = grid[i, j].vertex;
            }

            mesh.Clear();
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.uv = uv;
            mesh.normals = normals;
        }

        //布料的运动
        public void ApplyForce(Vector3 gravity, float airForceK, float duration)
        {
            // Fixed and moving points are skipped; both checks are list searches, run once per
            // vertex.
            for (var i = 0; i < xcount; i++)
            for (var j = 0; j < ycount; j++)
            {
                var item = grid[i, j];
                if (fixedPoints.Contains(item)) continue;
                if (montPoints.Contains(item)) continue;
                //计算得到当前顶点受到的力
                VertexConfig left = null, top = null, right = null, bottom = null;
                // Edge vertices lack neighbours on one or two sides, which stay null; i runs along
                // x and j along y, so top is j + 1.
                if (i > 0) left = grid[i - 1, j];
                if (j > 0) bottom = grid[i, j - 1];
                if (i < xcount - 1) right = grid[i + 1, j];
                if (j < ycount - 1) top = grid[i, j + 1];

                var compute = ComputeForce(left, top, right, bottom, item, airForceK);

                if (!IsEffectForce(compute)) continue;

                var force = compute;
                var acceleration = 0.5f * force * duration;
            }
        }

        /// <summary>
        /// With minEffectForce at (1, 1, 1), a force passes only if x, y and z each exceed 1.
        /// </summary>
        private bool IsEffectForce(Vector3 force)
        {
            return force.x > minEffectForce.y && force.y > minEffectForce.y && force.z > minEffectForce.z;
        }

        /// <summary>
        /// Sums one term per neighbour that exists, then keeps (1 - airForceK) of it: airForceK 0.2
        /// keeps 80 percent, and 1 gives zero.
        /// </summary>
        private Vector3 ComputeForce(VertexConfig left, VertexConfig top, VertexConfig right, VertexConfig bottom,
            VertexConfig mid, float airForceK)
        {
            var forceSum = new Vector3();

            if (left != null) forceSum += new Vector3();

            if (top != null) forceSum += new Vector3();

            if (right != null) forceSum += new Vector3();

            if (bottom != null) forceSum += new Vector3();

            return forceSum - forceSum * airForceK;
        }

        public void UpdateVertices(int xcoordinate, int ycoordinate, Vector3 newPos, float duration, Action onUpdate)
        {
            var oldVertex = grid[xcoordinate, ycoordinate].vertex;


            for (var i = 0; i < xcoordinate; i++)
            for (var j = 0; j < ycount; j++)
            {
            }

            for (var i = xcoordinate; i < xcount; i++)
            for (var j = 0; j < ycount; j++)
            {
            }

            UpdateNormals();
        }

        public void UpdateNormals()
        {
        }

        public VertexConfig[,] CreateVertexConfigs(int xcount, int ycount)
        {
            var grid = new VertexConfig[xcount, ycount];
            for (var i = 0; i < xcount; i++)
            for (var j = 0; j < ycount; j++)
            {
                var item = new VertexConfig();
                // Dividing by count - 1 makes the first and last columns and rows reach uv 0 and
                // 1; with 16 columns and size.x 16, column 5 sits at x 5.33. Each axis needs at
                // least 2 vertices, or the division gives NaN.
                item.uv = new Vector2((float) i / (xcount - 1), (float) j / (ycount - 1));
                item.vertex = new Vector3(item.uv.x * size.x, item.uv.y * size.y, 0);
                item.normal = new Vector3(0, 0, -1);
                // The centre vertex, found by integer division ((8, 4) for a 16 by 9 grid), is
                // lifted to z 2 and its normal flipped to +z.
                if (i == xcount / 2 && j == ycount / 2)
                {
                    item.vertex = new Vector3(item.uv.x * size.x, item.uv.y * size.y, 2);
                    item.normal = new Vector3(0, 0, 1);
                }

                grid[i, j] = item;
            }

            return grid;
        }

        public Vector3[] CollectVertices(VertexConfig[,] grid, int xcount, int ycount)
        {
            var vs = new Vector3[xcount * ycount];
            for (var i = 0; i < xcount; i++)
            for (var j = 0; j < ycount; j++)
            {
                var idx = i * ycount + j;
                vs[idx] = grid[i, j].vertex;
            }

            return vs;
        }

        public int[] CreateTriangles(VertexConfig[,] grid, int xcount, int ycount)
        {
            var xgap = xcount - 1;
            var ygap = ycount - 1;
            // Two triangles, six indices, for each of the (xcount - 1) * (ycount - 1) cells.
            var ts = new int[xgap * ygap * 6];

            for (var i = 0; i < xgap; i++)
            for (var j = 0; j < ygap; j++)
            {
                // a is the cell's lower-left corner, b the one above it, c the upper-right and d
                // the lower-right; for cell (0, 0) with ycount 9 they are 0, 1, 10 and 9.
                var a = i * ycount + j;
                var b = i * ycount + (j + 1);
                var c = (i + 1) * ycount + (j + 1);
                var d = (i + 1) * ycount + j;

                var index = (i * ygap + j) * 6;
                // a-b-c and c-d-a run clockwise seen from -z, the side Unity treats as the front,
                // which matches the -z normals.
                ts[index] = a;
                ts[index + 1] = b;
                ts[index + 2] = c;

                ts[index + 3] = c;
                ts[index + 4] = d;
                ts[index + 5] = a;
            }

            return ts;
        }

        public Vector2[] CollectUV(VertexConfig[,] grid, int xcount, int ycount)
        {
            var uvs = new Vector2[xcount * ycount];
            for (var i = 0; i < xcount; i++)
            for (var j = 0; j < ycount; j++)
            {
                var idx = i * ycount + j;
                uvs[idx] = grid[i, j].uv;
            }

            return uvs;
        }

        public Vector3[] CollectNormals(VertexConfig[,] grid, int xcount, int ycount)
        {
            var cnormals = new Vector3[xcount * ycount];
            for (var i = 0; i < xcount; i++)
            for (var j = 0; j < ycount; j++)
            {
                var idx = i * ycount + j;
                cnormals[idx] = grid[i, j].normal;
            }

            return cnormals;
        }
    }
}
