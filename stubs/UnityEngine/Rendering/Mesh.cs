// Stand-in for the Unity engine's Mesh, CombineInstance and BoneWeight (no Unity here): vertex data and submesh triangle lists.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct BoneWeight
    {
        public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
        public float weight0, weight1, weight2, weight3;
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    public class Mesh : Object
    {
        List<int[]> subMeshes = new List<int[]> { new int[0] };
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public BoneWeight[] boneWeights = new BoneWeight[0];
        public Matrix4x4[] bindposes = new Matrix4x4[0];
        public Bounds bounds;

        public int vertexCount => vertices.Length;
        public int subMeshCount
        {
            get { return subMeshes.Count; }
            set { while (subMeshes.Count < value) subMeshes.Add(new int[0]); subMeshes.RemoveRange(value, subMeshes.Count - value); }
        }
        /// <summary>Every submesh's triangles in order; setting them leaves one submesh.</summary>
        public int[] triangles
        {
            get { return subMeshes.SelectMany(t => t).ToArray(); }
            // Takes any indices without checking them against vertexCount; Unity rejects triangles
            // whose indices point past the vertices.
            set { subMeshes = new List<int[]> { (int[])value.Clone() }; }
        }

        public int[] GetTriangles(int submesh) => (int[])subMeshes[submesh].Clone();
        public void SetTriangles(int[] triangles, int submesh)
        {
            // Adds empty submeshes until the index exists, unlike Unity, which rejects a submesh
            // index at or past subMeshCount.
            if (submesh >= subMeshCount) subMeshCount = submesh + 1;
            subMeshes[submesh] = (int[])triangles.Clone();
        }

        internal static Mesh Copy(Mesh m) => new Mesh
        {
            name = m.name, vertices = (Vector3[])m.vertices.Clone(), normals = (Vector3[])m.normals.Clone(), uv = (Vector2[])m.uv.Clone(),
            boneWeights = (BoneWeight[])m.boneWeights.Clone(), bindposes = (Matrix4x4[])m.bindposes.Clone(), bounds = m.bounds,
            subMeshes = m.subMeshes.Select(t => (int[])t.Clone()).ToList()
        };

        public void RecalculateBounds()
        {
            bounds = new Bounds(vertexCount > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
            foreach (Vector3 v in vertices) bounds.Encapsulate(v);
        }

        public void RecalculateNormals()
        {
            normals = new Vector3[vertexCount];
            int[] t = triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 n = Vector3.Cross(vertices[t[i + 1]] - vertices[t[i]], vertices[t[i + 2]] - vertices[t[i]]);
                normals[t[i]] += n; normals[t[i + 1]] += n; normals[t[i + 2]] += n;
            }
            for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
        }

        /// <summary>
        /// Replaces this mesh with the instances joined: each adds all its mesh's vertices (moved by its
        /// matrix when useMatrices) and the triangles of its subMeshIndex, as one submesh each unless merged.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            var verts = new List<Vector3>();
            var norms = new List<Vector3>();
            var uvs = new List<Vector2>();
            var subs = new List<int[]>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                int offset = verts.Count;
                verts.AddRange(useMatrices ? ci.mesh.vertices.Select(v => ci.transform.MultiplyPoint3x4(v)) : ci.mesh.vertices);
                norms.AddRange(useMatrices ? ci.mesh.normals.Select(n => ci.transform.MultiplyVector(n).normalized) : ci.mesh.normals);
                uvs.AddRange(ci.mesh.uv);
                subs.Add(ci.mesh.subMeshes[ci.subMeshIndex].Select(i => i + offset).ToArray());
            }
            vertices = verts.ToArray();
            normals = norms.Count == vertices.Length ? norms.ToArray() : new Vector3[0];
            uv = uvs.Count == vertices.Length ? uvs.ToArray() : new Vector2[0];
            subMeshes = mergeSubMeshes || subs.Count == 0 ? new List<int[]> { subs.SelectMany(t => t).ToArray() } : subs;
            RecalculateBounds();
        }
    }
}
