using UnityEngine;
using System.Collections;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	/// This script combines children meshes into one mesh, and adds a mesh collider.
	/// It is useful for optimization (already at runtime, but better in the editor
	/// so you can static batch it etc.).
			
	/// Should triangle strips be generated?
	public bool generateTriangleStrips = true;
	
	void Start () {
		Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
		// Child vertices are moved into this object's local space, so the combined mesh lines up
		// when attached here or under a child at identity.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();

		for (int i=0;i<filters.Length;i++) {
			MeshFilter filter = (MeshFilter)filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			
			if (curRenderer!=null && curRenderer.enabled && instance.mesh!=null) {
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
							
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++) {
					// A renderer can list more materials than its mesh has submeshes; extra
					// materials reuse the last one. E.g. 3 materials on 2 submeshes map to 0, 1,
					// 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);					
					
					// Groups instances by shared material; each group becomes one combined mesh.
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null) {
						objects.Add(instance);
					}
					else {
						objects = new ArrayList ();						
						objects.Add(instance);
						materialToMesh.Add(materials[m], objects);
					}
				}
				
				// The source renderer is hidden so the combined copy is not drawn twice.
				curRenderer.enabled = false;
			}
		}
	
		foreach (DictionaryEntry de in materialToMesh) {
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// We have a maximum of one material, so just attach the mesh to our own game object
			if (materialToMesh.Count == 1) {					
				// Make sure we have a mesh filter & renderer
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
				if (!GetComponent("MeshRenderer"))
	                gameObject.AddComponent("MeshRenderer");
				
				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
			
			// We have multiple materials to take care of, build one mesh / gameobject for each material
			// and parent it to this object			
			else {
				// Identity local transform keeps the vertices, already in this object's space,
				// where they were.
				GameObject go = new GameObject ("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}
	}
}
