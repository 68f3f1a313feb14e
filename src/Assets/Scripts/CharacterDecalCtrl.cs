using System.Collections.Generic;
using Edelweiss.DecalSystem;
using UnityEngine;

/// <summary>
/// Places decals on skinned meshes under the mouse cursor. At most m_MaximumNumberOfProjectors are
/// kept, and the oldest is dropped first.
/// </summary>
public class CharacterDecalCtrl : MonoBehaviour
{
	public LayerMask Mask;
	#region SERIALIZED MEMBERS: UNITY INSPECTOR

	[SerializeField]
	private DS_SkinnedDecals m_DecalsPrefab;

	#endregion


	#region NONSERIALIZED MEMBERS

	// the instance of the c_DecalsPrefab
	private DS_SkinnedDecals m_DecalsInstance;

	// the c_DecalsMesh object used to set up the shared mesh used by the c_DecalsInstance
	private SkinnedDecalsMesh m_DecalsMesh;

	// the c_DecalsMeshCutter object used to cut the c_DecalsMesh
	private SkinnedDecalsMeshCutter m_DecalsMeshCutter;

	// offset distance for the decals to prevent z-fighting.
	// NOTE: this is constant for all decals
	[SerializeField]
	private float m_MeshOffset = 0.0f;

	// index for the uv rectangle to be used for a new projector
	private int m_UVRectangleIndex = 0;

	// keeps track of the active projectors
	private List<SkinnedDecalProjector> m_DecalProjectors = new List<SkinnedDecalProjector>();

	#endregion


	#region PRIVATE/PROTECTED METHODS

	/// <summary>
	/// Advances the value for the next UV rectangle index.
	/// </summary>
	private void NextUVRectangleIndex()
	{
		// Cycles through the instance's UV rectangles. With 4 rectangles the index runs 0, 1, 2,
		// 3, 0, and so on.
		this.m_UVRectangleIndex++;
		if (this.m_UVRectangleIndex >= this.m_DecalsInstance.CurrentUvRectangles.Length)
		{
			this.m_UVRectangleIndex = 0;
		}
	}

	#endregion


	#region UNITY EVENTS

#region UNITY EVENTS: INSPECTOR OPTIONS

	// number of allowed decal projectors in the scene
	[SerializeField]
	private int m_MaximumNumberOfProjectors = 10;

	// offset distance to avoid z-fighting at the border of the decals quad
	[SerializeField]
	private float m_DecalProjectorOffset = 0.5f;

	// scale of the decal projector
	[SerializeField]
	private Vector3 m_DecalProjectorScale = new Vector3(0.2f, 2.0f, 0.2f);

	// decal reject angle in degrees, must not be lower than 0
	[SerializeField]
	private float m_CullingAngle = 80.0f;
	#endregion


	// Use this for initialization
	private void Start()
	{
		//Instantiate a copy of the DecalsPrefab prefab
		this.m_DecalsInstance = Object.Instantiate(this.m_DecalsPrefab) as DS_SkinnedDecals;
		// The "as" cast gives null when the instance is not a DS_SkinnedDecals. m_DecalsMesh and
		// the cutter then stay null, and AddDecal and the C key rely on them.
		if (this.m_DecalsInstance == null)
		{
			Debug.LogError("The decals prefab does not contain a DS_SkinnedDecals instance!");
		}
		else
		{
			//Create the DecalsMesh and the MeshCutter objects
			this.m_DecalsMesh = new SkinnedDecalsMesh(this.m_DecalsInstance);
			this.m_DecalsMeshCutter = new SkinnedDecalsMeshCutter();
		}
	}

	/// <summary>
	/// The ray is built from the current mouse position, not from pos. Only colliders on the Mask
	/// layers can receive a decal.
	/// </summary>
	public void AddDecal(Vector3 pos)
	{
		//Perform a ray cast to find the surface we want to place the decal projector next to
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition); //Get mouse position
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, Mask))
		{
			//Remove the first added projector, in case we have reached the maximum number of allowed projectors
			if (this.m_DecalProjectors.Count >= this.m_MaximumNumberOfProjectors)
			{
				// Eviction happens before the renderer checks below. The oldest projector is
				// removed even when no new decal ends up being added. The list and the mesh are
				// both updated so they stay in step.
				SkinnedDecalProjector firstProjector = this.m_DecalProjectors[0];
				this.m_DecalProjectors.RemoveAt(0);
				this.m_DecalsMesh.RemoveProjector(firstProjector);
			}

			//Calculate the position and the rotation of the new decal projector
			Vector3 projectorPosition = hit.point - (this.m_DecalProjectorOffset * ray.direction.normalized);
			// This is a fixed rotation that does not depend on the hit normal.
			Quaternion projectorRotation = Quaternion.Euler(-90, 0, 0);

			// The renderer is looked up on the hit collider's object and its children. Without a
			// renderer or a shared mesh, nothing is added.
			SkinnedMeshRenderer skinnedMeshRenderer = hit.collider.GetComponentInChildren<SkinnedMeshRenderer>();
				
			if (skinnedMeshRenderer != null)
			{
				Mesh sharedMesh = skinnedMeshRenderer.sharedMesh;

				if (sharedMesh != null)
				{
					//Create the new decal projector and add it to the DecalsMesh
					SkinnedDecalProjector newDecalProjector = new SkinnedDecalProjector(projectorPosition, projectorRotation, this.m_DecalProjectorScale, this.m_CullingAngle, this.m_MeshOffset, this.m_UVRectangleIndex, this.m_UVRectangleIndex);
					this.m_DecalProjectors.Add(newDecalProjector);
					this.m_DecalsMesh.AddProjector(newDecalProjector);

					//Get the world and local transformation matrices for the current gameobject (this will be the same for all decals)
					Matrix4x4 worldToRenderTransform = skinnedMeshRenderer.transform.worldToLocalMatrix;
					Matrix4x4 renderToWorldTransform = skinnedMeshRenderer.transform.localToWorldMatrix;

					// The projector is registered first, then this geometry is added and cut,
					// offset and pushed to the instance.
					this.m_DecalsMesh.Add(sharedMesh, skinnedMeshRenderer.bones, skinnedMeshRenderer.quality, worldToRenderTransform, renderToWorldTransform);

					//Cut the decal projectors in the DecalsMesh
					this.m_DecalsMeshCutter.CutDecalsPlanes(this.m_DecalsMesh);

					//Offset the decal vertices along their normals and update the decals instance to reflect the addition of a new projector
					this.m_DecalsMesh.OffsetActiveProjectorVertices();
					this.m_DecalsInstance.UpdateDecalsMeshes(this.m_DecalsMesh);

					//Increase the uv index so that we use the next decal sprite next time we add a projector
					this.NextUVRectangleIndex();
				}
			}
		}
	}

	// Update is called once per frame
	private void Update()
	{
		//Remove all decal projectors with the [c] key
		if (Input.GetKeyDown(KeyCode.C))
		{
			// The body empties the list, so it runs at most once.
			while (this.m_DecalProjectors.Count > 0)
			{
				this.m_DecalsMesh.ClearAll();
				this.m_DecalProjectors.Clear();
				this.m_DecalsMesh.Initialize(this.m_DecalsInstance);
			}

			// The instance is refreshed even when no projectors existed.
			this.m_DecalsInstance.UpdateDecalsMeshes(this.m_DecalsMesh);
		}

		//Add new projectors next to cursor position by pressing the [f] key
		if (Input.GetKeyDown(KeyCode.F))
		{
			AddDecal(Vector3.zero);
		}
	}

	#endregion
}
