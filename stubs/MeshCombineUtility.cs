// Stand-in for MeshCombineUtility, a Unity standard asset: combines mesh instances into one mesh.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>One mesh holding each instance's submesh triangles over its vertices moved by its
	/// matrix. Strips are not generated: the triangles are kept as lists.</summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance combine in combines)
		{
			int offset = vertices.Count;
			foreach (Vector3 v in combine.mesh.vertices)
				vertices.Add(combine.transform.MultiplyPoint(v));
			foreach (int index in combine.mesh.GetTriangles(combine.subMeshIndex))
				triangles.Add(index + offset);
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.SetTriangles(triangles.ToArray(), 0);
		return mesh;
	}
}
