/*
 * Builds and animates a height-field mesh of 56 columns by 112 half-unit rows, in which even rows
 * hold cell corners and odd rows hold cell centers shifted half a unit in x. Public SetPlatform
 * calls update a bit mask of raised cells and queue AnimCommand entries that move the affected
 * vertices toward heights given by GetHeight. Update advances those commands each frame. It then
 * rechooses the triangle diagonals of the quads around moving centers, recomputes normals with
 * corners before centers, and pushes the arrays to the Mesh and to the optional water surface.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShouxueTerrain : MonoBehaviour {
	/// <summary>
	/// Width, in cells, of the flat border around the 46 by 46 playable cells on each side (5 + 46
	/// + 5 = Max).
	/// </summary>
	public const int Rim = 5;
	/// <summary>
	/// Vertex columns per row; there are Max * 2 rows, so the vertex count is 56 * 112 = 6272.
	/// </summary>
	public const int Max = 56;

	public Material mat;
	public BBWater bbWater;

	// terrain info
	//================================================================
	private int[] indices;
	/// <summary>
	/// Row-major by GetVertexIndex, with y counted in half-unit rows; only the y components change
	/// after Initialize.
	/// </summary>
	private Vector3[] vertices;
	private Vector2[] uv;
	private Vector3[] normals;

	/// <summary>
	/// One bit per playable cell at bit y * 46 + x, packed eight bits into each long (long bitIdx /
	/// 8, bit bitIdx % 8).
	/// </summary>
	private long[] platformMask;

	private Mesh mesh;

	/// <summary>
	/// Horizontal reach of a platform's slope; SetPlatform and GetAffectingGridCenterIndex scan
	/// ±(int)(slopeRadius + 0.5) columns and ±2 * slopeRadius rows, which must stay inside the Rim
	/// border to keep indices within their rows.
	/// </summary>
	public float slopeRadius = 3;
	public float height = 3;
	// used to set normals
	public float normalFactor = 10;
	public float animSpeed = 3;
	/// <summary>
	/// Threshold used when the two diagonals of a quad have similar height differences; below it
	/// the split is chosen by comparing sums instead.
	/// </summary>
	public float triangleAdjust = 2;

	// used to adjust heights according to slopes
	public float top = 1;
	/// <summary>
	/// 0.71 just exceeds the center-to-corner distance of about 0.707, so a platform cell's four
	/// corners reach full top height.
	/// </summary>
	public float topRadius = 0.71f;
	public float middle = 0.7f;
	public float middleRadius = 1.42f;
	//================================================================

	List<AnimCommand> commands = new List<AnimCommand>();

	/// <summary>
	/// The first instance to wake keeps this slot; later instances destroy their own GameObject in
	/// Awake.
	/// </summary>
	public static ShouxueTerrain Instance {
		get;
		private set;
	}

	void Awake () {
		if (Instance == null) {
			Instance = this;

			Initialize();
		} else if (Instance != this) {
			Destroy(gameObject);
		}
	}

	void OnDestroy () {
		if (Instance == this) {
			Instance = null;
		}
	}

	void SetPlatformMask (bool isPlatform, int gridCenterIndex) {
		SetPlatformMask(isPlatform, GetGridCordX(gridCenterIndex), GetGridCordY(gridCenterIndex));
	}

	/// <summary>
	/// Values at or beyond 46 * 46 are ignored, so clearing or setting such cells does nothing.
	/// </summary>
	void SetPlatformMask (bool isPlatform, int x, int y) {
		int bitIdx = y * 46 + x;

		if (bitIdx >= 2116) return;

		int idx = bitIdx / 8;
		int off = bitIdx % 8;

		if (isPlatform) {
			platformMask[idx] |= 1L << (off & 0x3F);
		} else {
			platformMask[idx] &= ~(1L << (off & 0x3F));
		}
	}

	bool IsPlatform (int gridCenterIndex) {
		return IsPlatform(GetGridCordX(gridCenterIndex), GetGridCordY(gridCenterIndex));
	}

	bool IsPlatform (int x, int y) {
		return IsPlatform(platformMask, x, y);
	}

	/// <summary>
	/// Out-of-range coordinates read as not a platform, which lets border cells with negative grid
	/// coordinates be skipped safely by lookups.
	/// </summary>
	static bool IsPlatform (long[] platformMask, int x, int y) {
		int bitIdx = y * 46 + x;

		if (x < 0 || x >= 46 ||
			y < 0 || y >= 46) {
			return false;
		}
		if (bitIdx >= 46 * 46) {
			return false;
		}
		if (bitIdx < 0) {
			return false;
		}

		int idx = bitIdx / 8;
		int off = bitIdx % 8;

		return (platformMask[idx] & (1L << off)) != 0;
	}

	/// <summary>
	/// Order matters: arrays must exist before generation, and corner heights must be set before
	/// normals read them; commands are cleared and the mask is reallocated empty.
	/// </summary>
	void Initialize () {
		commands.Clear();

		AdjustPosition();
		AllocateMeshData();

		GenerateVertices();
		GenerateNormals();

		GenerateMesh();
	}

	/// <summary>
	/// Shifts the mesh so grid cell (0,0) spans world x and z from 0 to 1, and flat ground (local y
	/// 0) sits at world y -(height - 1).
	/// </summary>
	void AdjustPosition () {
		transform.position = new Vector3(
			-Rim,
			-(height - 1),
			-Rim);
	}

	void AllocateMeshData () {
		int vertexLen = GetVertexCount();
		vertices = new Vector3[vertexLen];
		uv = new Vector2[vertexLen];
		normals = new Vector3[vertexLen];

		// One anchor per cell center, with 12 indices for its four triangles.
		indices = new int[(Max - 1) * (Max - 1) * 12];
		// 2116 bits at eight per long need 265 longs.
		platformMask = new long[46 * 46 / 8 + 1];
	}

	/// <summary>
	/// Reuses existing MeshFilter and MeshRenderer components or adds them, then creates a new Mesh
	/// from the current arrays.
	/// </summary>
	void GenerateMesh () {
		// get reference to the mesh filter
		var filter = GetComponent<MeshFilter>();
		if (filter == null) {
			filter = gameObject.AddComponent<MeshFilter>();
		}
		// add mesh renderer
		var meshRenderer = GetComponent<MeshRenderer>();
		if (meshRenderer == null) {
			meshRenderer = gameObject.AddComponent<MeshRenderer>();
		}

		if (mesh != null) {
			Destroy(mesh);
		}
		mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = indices;
		mesh.uv = uv;
		mesh.normals = normals;
		mesh.RecalculateBounds();
		filter.mesh = mesh;
		meshRenderer.material = mat;
	}

	/// <summary>
	/// Runs in index order, so a center averages corner normals above it that are already computed
	/// and the zeroed ones below it.
	/// </summary>
	void GenerateNormals () {
		int len = GetVertexCount();

		for (int i = 0; i < len; i++) {
			normals[i] = CalculateNormal(i);
		}
	}

	int GetVertexCount() {
		return Max * Max * 2;
	}

	void GenerateVertices () {
		int vertexLen = GetVertexCount();

		for (int i = 0; i < vertexLen; i++) {
			int x = i % Max;
			int y = i / Max;

			float posX = x;
			float posY = 0;
			float posZ = y * 0.5f;

			float adjustX = IsGridCenter(i) ? 0.5f : 0;

			vertices[i] = new Vector3(posX + adjustX, posY, posZ);
			// Both axes are divided by 55.5, the largest x (55 + 0.5) and z (111 * 0.5), so UVs
			// span 0 to 1.
			uv[i] = new Vector2((posX + adjustX) / (Max - 0.5f), posZ / (Max - 0.5f));

			// The last column and the last center row get no anchor, because their quads would
			// need vertices beyond the array.
			if (IsGridCenter(i) && x != Max - 1 && y != Max * 2 - 1) {
				int triangleAnchorIndex = GetTriangleAnchorIndex(x, y);

				// The four triangles fan around the center: below-left corner and center below,
				// center below and below-right corner, below-right corner and right center, right
				// center and above-right corner. Each quad is first split along its
				// center-to-center diagonal.
				indices[triangleAnchorIndex * 12 + 0] = i;
				indices[triangleAnchorIndex * 12 + 1] = GetVertexIndex(x, y + 1);
				indices[triangleAnchorIndex * 12 + 2] = GetVertexIndex(x, y + 2);

				indices[triangleAnchorIndex * 12 + 3] = i;
				indices[triangleAnchorIndex * 12 + 4] = GetVertexIndex(x, y + 2);
				indices[triangleAnchorIndex * 12 + 5] = GetVertexIndex(x + 1, y + 1);

				indices[triangleAnchorIndex * 12 + 6] = i;
				indices[triangleAnchorIndex * 12 + 7] = GetVertexIndex(x + 1, y + 1);
				indices[triangleAnchorIndex * 12 + 8] = GetVertexIndex(x + 1, y + 0);

				indices[triangleAnchorIndex * 12 + 9] = i;
				indices[triangleAnchorIndex * 12 +10] = GetVertexIndex(x + 1, y + 0);
				indices[triangleAnchorIndex * 12 +11] = GetVertexIndex(x + 1, y - 1);
			}
		}
	}

	/// <summary>
	/// Example: center (x 3, row 13) maps to 6 * 55 + 3 = 333, and its indices start at 333 * 12.
	/// </summary>
	static int GetTriangleAnchorIndex (int x, int y) {
		return (y / 2) * (Max - 1) + x;
	}

	/// <summary>
	/// Border vertices within one column or two rows of the edge return straight up, so neighbor
	/// lookups never leave the array.
	/// </summary>
	Vector3 CalculateNormal(int idx) {
		int baseX = idx % Max;
		int baseY = idx / Max;


		bool isEdge = baseX == 0 || baseX == Max - 1 || baseY < 2 || baseY > Max * 2 - 3;

		if (isEdge) {
			return Vector3.up;
		}

		Vector3 normal = Vector3.zero;
		// top vertex
		if (IsGridCenter(idx)) {
			// A center averages the four corner normals around it, so those corners must be
			// recalculated before it during animation.
			int topIdx = GetVertexIndex(baseX, baseY - 1);
			int topRightIdx = GetVertexIndex(baseX + 1, baseY - 1);

			int bottomIdx = GetVertexIndex(baseX, baseY + 1);
			int bottomRightIdx = GetVertexIndex(baseX + 1, baseY + 1);

			normal = normals[topIdx] + normals[bottomIdx]
				+ normals[topRightIdx] + normals[bottomRightIdx];
			normal /= 4;
		}
		// other vertices
		else {
			int topLeft = GetVertexIndex(baseX - 1, baseY + 1);
			int top = GetVertexIndex(baseX, baseY - 1);
			int left = GetVertexIndex(baseX - 1, baseY - 1);
			int bottom = GetVertexIndex(baseX, baseY + 1);

			// For a corner, the four surrounding centers lie on diagonals; their height
			// differences are taken across both diagonals and then rotated 45 degrees about the up
			// axis. normalFactor is the vertical part, so larger values flatten the normal.
			normal.x = vertices[topLeft].y - vertices[top].y;
			normal.y = normalFactor;
			normal.z = vertices[left].y - vertices[bottom].y;
			normal = Quaternion.Euler(0, 45, 0) * normal;
		}

		return normal.normalized;
	}

	/// <summary>
	/// Keeps the old mask, rebuilds everything flat with an empty mask, then replays every set bit
	/// through SetPlatform, so existing platforms animate back up from ground level.
	/// </summary>
	public void Refresh () {
		long[] _mask = platformMask;

		Initialize();


		if (_mask != null) {
			for (int i = 0; i < 46 * 46; i += 1) {
				int x = i % 46;
				int y = i / 46;

				if (IsPlatform(_mask, x, y)) {
					SetPlatform(true, x, y);
				}
			}
		}
	}

	public void SetPlatform (bool isPlatform, int gridX, int gridY) {
		SetPlatform(isPlatform, GetGridCenterIndex(gridX, gridY));
	}

	/// <summary>
	/// Applies to a size by size square whose lowest grid corner is (gridX, gridY); size 0 or less
	/// does nothing.
	/// </summary>
	public void SetPlatform (bool isPlatform, int gridX, int gridY, int size) {
		for (int i = 0; i < size; i++) {
			for (int j = 0; j < size; j++) {
				SetPlatform(isPlatform, GetGridCenterIndex(gridX + i, gridY + j));
			}
		}
	}

	/// <summary>
	/// Keeps at most one command per vertex. A repeated index restarts the full duration from the
	/// vertex's current height toward the merged target.
	/// </summary>
	void AddAnimCommand (int index, float targetHeight, bool raise) {
		// find if we could merge this command, if so merge it and compute new speed and finish time
		int commandIdx = -1;

		// Example: animSpeed 3 gives a duration of 0.333 s, so rising from 0 to 3 runs at 9 units
		// per second.
		float duration = 1 / animSpeed;
		float finishTime = Time.time + duration;

		for (int i = 0; i < commands.Count; i++) {
			if (commands[i].index == index) {
				commandIdx = i;
				break;
			}
		}

		// commands exists
		if (commandIdx != -1) {
			AnimCommand com = commands[commandIdx];

			// if app are rasing, then take the higher
			if (raise) {
				targetHeight = Mathf.Max(com.targetHeight, targetHeight);
			}
			// if app are going to lower, override
			com.targetHeight = targetHeight;
			com.raise = raise;

			// compute current height and speed
			float curHeight = vertices[index].y;
			// Speed is recomputed from the current height, so an interrupted animation continues
			// smoothly from where it is.
			float speed = (targetHeight - curHeight) / duration;

			com.speed = speed;
			com.finishTime = finishTime;

			commands[commandIdx] = com;
		}
		// add a new command
		else {
			// A raise never pulls a vertex down: targets below the current height become the
			// current height, giving speed 0.
			if (raise) {
				Vector3 vert = vertices[index];
				if (vert.y > targetHeight) {
					targetHeight = vert.y;
				}
			}

			float curHeight = vertices[index].y;
			float speed = (targetHeight - curHeight) / duration;

			AnimCommand cmd = new AnimCommand {
				index = index,
				targetHeight = targetHeight,
				raise = raise,
				speed = speed,
				finishTime = finishTime,
			};
			commands.Add(cmd);
		}
	}

	/// <summary>
	/// Does nothing when the cell is already in the requested state, so repeated calls queue no
	/// commands.
	/// </summary>
	public void SetPlatform (bool isPlatform, int gridCenterIdx) {
		bool curPlatform = IsPlatform(gridCenterIdx);

		if (curPlatform == isPlatform) {
			return;
		}

		int x = gridCenterIdx % Max;
		int y = gridCenterIdx / Max;

		// The mask is updated before the loops so that a lowered cell is already excluded when
		// GetAffectingGridCenterIndex looks for remaining platforms.
		SetPlatformMask(isPlatform, gridCenterIdx);

		// create animation command for area that affect
		if (isPlatform) {
			// Rows are half a unit apart, so twice as many row offsets as column offsets cover the
			// same distance; with slopeRadius 3 this is columns -3..3 and rows -6..6.
			for (int xOffset = -(int)(slopeRadius + 0.5f); xOffset <= slopeRadius + 0.5f; xOffset++) {
				for (int yOffset = -(int)slopeRadius * 2; yOffset <= slopeRadius * 2; yOffset++) {
					int idxToRaise = GetVertexIndex(x + xOffset, y + yOffset);
					float height = GetHeight(gridCenterIdx, idxToRaise);
					AddAnimCommand(idxToRaise, height, true);
				}
			}
		}
		// need lower
		else {
			for (int xOffset = -(int)(slopeRadius + 0.5f); xOffset <= slopeRadius + 0.5f; xOffset++) {
				for (int yOffset = -(int)slopeRadius * 2; yOffset <= slopeRadius * 2; yOffset++) {
					int idxToLower = GetVertexIndex(x + xOffset, y + yOffset);
					// Each vertex sinks to the slope height of the nearest remaining platform
					// center within reach, or to 0 if there is none.
					int centerIdx = GetAffectingGridCenterIndex(idxToLower);

					float lowerTo = 0;

					// lower to the nearest center
					if (centerIdx != -1) {
						lowerTo = Mathf.Max(0, GetHeight(centerIdx, idxToLower));
					}

					AddAnimCommand(idxToLower, lowerTo, false);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (commands.Count > 0) {
			// first, adjust heights
			for (int i = 0; i < commands.Count; i++) {
				AnimCommand cmd = commands[i];

				int idx = cmd.index;

				// Clamping keeps overshoot from the last frame's delta off the target; speed 0
				// falls into the lowering branch and stays at its target.
				vertices[idx].y += cmd.speed * Time.deltaTime;
				// rasing
				if (cmd.speed > 0) {
					vertices[idx].y = Mathf.Clamp(vertices[idx].y, 0, cmd.targetHeight);
				}
				// lowering
				else {
					vertices[idx].y = Mathf.Clamp(vertices[idx].y, cmd.targetHeight, height);
				}
			}

			// check if need to adjust normals
			for (int i = 0; i < commands.Count; i++) {
				AnimCommand cmd = commands[i];

				int idx = cmd.index;

				if (IsGridCenter(idx)) {
					// adjust if animating upward and reaches targetHeight
					if (cmd.speed > 0) {
						// Rising centers get their surrounding diagonals re-evaluated every frame
						// while they move.
						AdjustTriagles(idx);
					}

					// update water
					if (bbWater != null && bbWater.gameObject.activeSelf) {
						// have to retrieve height manually to avoid floating point computation error
						float h = height - 1 - vertices[idx].y;
						// The grid coordinates come from the center's column and row minus Rim; h
						// equals minus the vertex's world height, for example 2 on flat ground and
						// -1 on a full platform with height 3.
						bbWater.SetDynamicDepth(GetGridCordX(idx), GetGridCordY(idx), h);
					}
				}
			}

			// adjust finished commands
			for (int i = commands.Count - 1; i >= 0; i--) {
				AnimCommand cmd = commands[i];

				// readjust triangles again if is lowering
				if (Time.time > commands[i].finishTime &&
					cmd.speed < 0 &&
					IsGridCenter(cmd.index)) {
					AdjustTriagles(cmd.index);
				}

				// Corner normals are refreshed in this pass so that the next pass can average them
				// into center normals.
				if (!IsGridCenter(cmd.index)) {
					normals[cmd.index] = CalculateNormal(cmd.index);
				}
			}

			// check if any commands has finished
			for (int i = commands.Count - 1; i >= 0; i--) {
				AnimCommand cmd = commands[i];

				if (IsGridCenter(cmd.index)) {
					normals[cmd.index] = CalculateNormal(cmd.index);
				}

				if (Time.time > commands[i].finishTime) {
					// Swap-with-last removal; iterating backward means the moved entry was already
					// visited this frame.
					commands[i] = commands[commands.Count - 1];
					commands.RemoveAt(commands.Count - 1);
				}
			}

			// Arrays are reassigned wholesale because their contents changed in place.
			mesh.vertices = vertices;
			mesh.normals = normals;
			mesh.triangles = indices;

			if (bbWater != null && bbWater.gameObject.activeSelf) {
				bbWater.UpdateMesh();
			}
		}
	}

	/// <summary>
	/// Scans the same window as SetPlatform and returns the platform center at the smallest
	/// horizontal distance, or -1 when no platform is in reach.
	/// </summary>
	int GetAffectingGridCenterIndex (int idx) {
		int x = idx % Max;
		int y = idx / Max;

		float minDist = float.MaxValue;
		int minDistanceCenterIdx = -1;

		// find the nearest grid center
		for (int xOffset = -(int)(slopeRadius + 0.5f); xOffset <= slopeRadius + 0.5f; xOffset++) {
			for (int yOffset = -(int)slopeRadius * 2; yOffset <= slopeRadius * 2; yOffset++) {
				int xInner = x + xOffset;
				int yInner = y + yOffset;

				int idxInner = GetVertexIndex(xInner, yInner);

				if (!IsGridCenter(idxInner)) {
					continue;
				}
				if (!IsPlatform(idxInner)) {
					continue;
				}

				float dist = GetDistance(idx, idxInner);

				if (dist < minDist) {
					minDistanceCenterIdx = idxInner;
					minDist = dist;
				}
			}
		}

		return minDistanceCenterIdx;
	}	

	/// <summary>
	/// Distance is horizontal only. Between topRadius and middleRadius the height falls linearly from
	/// top * height to middle * height, then linearly down to 0 at dist = slopeRadius.
	/// </summary>
	float GetHeight (int platformCenterIdx, int idx) {
		float dist = GetDistance(platformCenterIdx, idx);

		// Example with the defaults: a neighboring cell's center at distance 1 gets (0.7 + (1 -
		// 0.29 / 0.71) * 0.3) * 3 ≈ 2.63.
		if (dist <= topRadius) {
			return top * height;
		} else if (dist <= middleRadius) {
			float increment = (1 - ((dist - topRadius) / (middleRadius - topRadius))) * (top - middle);
			return (middle + increment) * height;
		} else {
			return (1 - ((dist - middleRadius) / (slopeRadius - middleRadius))) * middle * height;
		}
	}

	/// <summary>
	/// Inverse of GetGridCenterIndex: index 621 gives 621 % 56 - 5 = 0 for x, and 621 / 56 / 2 - 5
	/// = 0 for y.
	/// </summary>
	int GetGridCordX (int gridCenterIndex) {
		return gridCenterIndex % Max - 5;
	}

	int GetGridCordY (int gridCenterIndex) {
		return gridCenterIndex / Max / 2 - 5;
	}

	/// <summary>
	/// For a platform cell, all four quads it shares with neighbors are split along the cell's own
	/// edges so the raised square stays crisp. For other cells, only quads shared with non-platform
	/// neighbors are re-chosen adaptively, leaving those bordering a platform as that platform set
	/// them.
	/// </summary>
	void AdjustTriagles(int gridCenterIndex) {
		// need to adjust triangles near me
		if (IsValidIndex(gridCenterIndex) && IsPlatform(gridCenterIndex)) {

			// rightIdx is the center one column to the left; triangles 6 to 11 of its anchor form
			// the quad shared with this cell, rewritten here to split along the left cell edge.
			int rightIdx = gridCenterIndex - 1;

			// adjust right anchor triangles
			int rightY = rightIdx / Max;
			int rightX = rightIdx % Max;

			int triangleAnchorIndexRight = GetTriangleAnchorIndex(rightX, rightY);

			// ABC
			indices[triangleAnchorIndexRight * 12 + 6] = rightIdx;
			indices[triangleAnchorIndexRight * 12 + 7] = GetVertexIndex(rightX + 1, rightY + 1);
			indices[triangleAnchorIndexRight * 12 + 8] = GetVertexIndex(rightX + 1, rightY - 1);

			indices[triangleAnchorIndexRight * 12 + 9] = GetVertexIndex(rightX + 1, rightY + 1);
			indices[triangleAnchorIndexRight * 12 + 10] = gridCenterIndex;
			indices[triangleAnchorIndexRight * 12 + 11] = GetVertexIndex(rightX + 1, rightY - 1);
			
			// adjust top anchor
			int topIdx = gridCenterIndex - Max * 2;
			int topY = topIdx / Max;
			int topX = topIdx % Max; 

			// Triangles 0 to 5 of the center one row of cells above form the quad across this
			// cell's top edge.
			int triangleAnchorIndexTop = GetTriangleAnchorIndex(topX, topY);
			
			// ABC

			indices[triangleAnchorIndexTop * 12 + 0] = topIdx;
			indices[triangleAnchorIndexTop * 12 + 1] = GetVertexIndex(topX, topY + 1);
			indices[triangleAnchorIndexTop * 12 + 2] = GetVertexIndex(topX + 1, topY + 1);

			indices[triangleAnchorIndexTop * 12 + 3] = GetVertexIndex(topX + 0, topY + 1);
			indices[triangleAnchorIndexTop * 12 + 4] = gridCenterIndex;
			indices[triangleAnchorIndexTop * 12 + 5] = GetVertexIndex(topX + 1, topY + 1);

			// adjust bottom anchor
			int bottomIdx = gridCenterIndex;
			int bottomY = bottomIdx / Max;
			int bottomX = bottomIdx % Max;

			// This cell's own anchor covers its bottom quad (triangles 0 to 5) and its right quad
			// (6 to 11).
			int triangleAnchorIndexBottom = GetTriangleAnchorIndex(bottomX, bottomY);

			// ABC
			indices[triangleAnchorIndexBottom * 12 + 0] = gridCenterIndex;
			indices[triangleAnchorIndexBottom * 12 + 1] = GetVertexIndex(bottomX, bottomY + 1);
			indices[triangleAnchorIndexBottom * 12 + 2] = GetVertexIndex(bottomX + 1, bottomY + 1);

			indices[triangleAnchorIndexBottom * 12 + 3] = GetVertexIndex(bottomX, bottomY + 1);
			indices[triangleAnchorIndexBottom * 12 + 4] = GetVertexIndex(bottomX + 0, bottomY + 2);
			indices[triangleAnchorIndexBottom * 12 + 5] = GetVertexIndex(bottomX + 1, bottomY + 1);

			// ACB
			indices[triangleAnchorIndexBottom * 12 + 6] = gridCenterIndex;
			indices[triangleAnchorIndexBottom * 12 + 7] = GetVertexIndex(bottomX + 1, bottomY + 1);
			indices[triangleAnchorIndexBottom * 12 + 8] = GetVertexIndex(bottomX + 1, bottomY - 1);

			indices[triangleAnchorIndexBottom * 12 + 9] = GetVertexIndex(bottomX + 1, bottomY + 1);
			indices[triangleAnchorIndexBottom * 12 +10] = GetVertexIndex(bottomX + 1, bottomY + 0);
			indices[triangleAnchorIndexBottom * 12 +11] = GetVertexIndex(bottomX + 1, bottomY - 1);

		} else {
			// Left and top quads belong to the neighbor's anchor, right and bottom quads to this
			// cell's anchor, hence the different arguments.
			int leftIdx = gridCenterIndex - 1;
			// left
			if (IsValidIndex(leftIdx) && !IsPlatform(leftIdx)) {
				AdjustLeftAnchorTriangles(leftIdx);
			}
			// right
			int rightIdx = gridCenterIndex + 1;
			// adjust right anchor triangles
			if (IsValidIndex(rightIdx) && !IsPlatform(rightIdx)) {
				AdjustLeftAnchorTriangles(gridCenterIndex);
			}
			
			int topIdx = gridCenterIndex - Max * 2;
			// adjust top anchor
			if (IsValidIndex(topIdx) && !IsPlatform(topIdx)) {
				AdjustBottomAnchorTriangles(topIdx);
			}
			
			int bottomIdx = gridCenterIndex + Max * 2;
			// adjust bottom anchor
			if (IsValidIndex(bottomIdx) && !IsPlatform(bottomIdx)) {
				AdjustBottomAnchorTriangles(gridCenterIndex);
			}
		}
	}

	bool IsValidIndex (int idx) {
		return idx < GetVertexCount() && idx >= 0;
	}

	/// <summary>
	/// Handles the quad between a center and the center below it, with corners (x, y+1) and (x+1,
	/// y+1).
	/// </summary>
	void AdjustBottomAnchorTriangles (int bottomIdx) {
		int y = bottomIdx / Max;
		int x = bottomIdx % Max;

		int triangleAnchorIndex = GetTriangleAnchorIndex(x, y);

		float y1 = vertices[GetVertexIndex(x, y + 1)].y;
		float y2 = vertices[GetVertexIndex(x + 1, y + 1)].y;
		float y3 = vertices[GetVertexIndex(x, y)].y;
		float y4 = vertices[GetVertexIndex(x, y + 2)].y;

		bool adjust = false;
		// The diagonal joins the pair with the smaller height difference; when the differences are
		// within triangleAdjust, the pair with the lower sum is joined. Example: corners 3 and 3,
		// centers 0 and 3 gives differences 0 and 3, so the corners are joined.
		if (Mathf.Abs(Mathf.Abs(y1 - y2) - Mathf.Abs(y4 - y3)) < triangleAdjust) {
			adjust = y1 + y2 > y4 + y3;
		} else {
			adjust = Mathf.Abs(y1 - y2) > Mathf.Abs(y4 - y3);
		}

		if (adjust) {
			// ABC
			indices[triangleAnchorIndex * 12 + 0] = bottomIdx;
			indices[triangleAnchorIndex * 12 + 1] = GetVertexIndex(x, y + 1);
			indices[triangleAnchorIndex * 12 + 2] = GetVertexIndex(x, y + 2);

			indices[triangleAnchorIndex * 12 + 3] = bottomIdx;
			indices[triangleAnchorIndex * 12 + 4] = GetVertexIndex(x, y + 2);
			indices[triangleAnchorIndex * 12 + 5] = GetVertexIndex(x + 1, y + 1);
		} else {
			// ABC
			indices[triangleAnchorIndex * 12 + 0] = bottomIdx;
			indices[triangleAnchorIndex * 12 + 1] = GetVertexIndex(x, y + 1);
			indices[triangleAnchorIndex * 12 + 2] = GetVertexIndex(x + 1, y + 1);

			indices[triangleAnchorIndex * 12 + 3] = GetVertexIndex(x, y + 1);
			indices[triangleAnchorIndex * 12 + 4] = GetVertexIndex(x, y + 2);
			indices[triangleAnchorIndex * 12 + 5] = GetVertexIndex(x + 1, y + 1);
		}
	}

	/// <summary>
	/// Handles the quad between a center and the center to its right. Here adjust selects the
	/// corner-to-corner diagonal, the reverse of the bottom quad, because y1 and y2 are the
	/// centers.
	/// </summary>
	void AdjustLeftAnchorTriangles (int leftIdx) {
		// adjust right anchor triangles
		int y = leftIdx / Max;
		int x = leftIdx % Max;

		int triangleAnchorIndex = GetTriangleAnchorIndex(x, y);

		float y1 = vertices[GetVertexIndex(x, y)].y;
		float y2 = vertices[GetVertexIndex(x + 1, y)].y;
		float y3 = vertices[GetVertexIndex(x + 1, y - 1)].y;
		float y4 = vertices[GetVertexIndex(x + 1, y + 1)].y;

		bool adjust = false;
		if (Mathf.Abs(Mathf.Abs(y1 - y2) - Mathf.Abs(y4 - y3)) < triangleAdjust) {
			adjust = y1 + y2 > y4 + y3;
		} else {
			adjust = Mathf.Abs(y1 - y2) > Mathf.Abs(y4 - y3);
		}

		if (adjust) {
			// ABC
			indices[triangleAnchorIndex * 12 + 6] = leftIdx;
			indices[triangleAnchorIndex * 12 + 7] = GetVertexIndex(x + 1, y + 1);
			indices[triangleAnchorIndex * 12 + 8] = GetVertexIndex(x + 1, y - 1);

			indices[triangleAnchorIndex * 12 + 9] = GetVertexIndex(x + 1, y + 1);
			indices[triangleAnchorIndex * 12 + 10] = GetVertexIndex(x + 1, y + 0);
			indices[triangleAnchorIndex * 12 + 11] = GetVertexIndex(x + 1, y - 1);
		} else {
			indices[triangleAnchorIndex * 12 + 6] = leftIdx;
			indices[triangleAnchorIndex * 12 + 7] = GetVertexIndex(x + 1, y + 1);
			indices[triangleAnchorIndex * 12 + 8] = GetVertexIndex(x + 1, y + 0);

			indices[triangleAnchorIndex * 12 + 9] = leftIdx;
			indices[triangleAnchorIndex * 12 + 10] = GetVertexIndex(x + 1, y + 0);
			indices[triangleAnchorIndex * 12 + 11] = GetVertexIndex(x + 1, y - 1);
		}
	}

	bool IsEdge (int x, int y) {
		return x == 0 || x == Max - 1 || y <= 1 || y >= Max - 2;
	}

	/// <summary>
	/// Ignores height, so slopes depend only on the fixed x and z layout; center to own corner is
	/// about 0.707.
	/// </summary>
	float GetDistance(int index1, int index2) {
		Vector3 v1 = vertices[index1];
		Vector3 v2 = vertices[index2];

		v1.y = 0;
		v2.y = 0;

		return (v1 - v2).magnitude;
	}

	/// <summary>
	/// Odd rows hold cell centers and even rows hold corners.
	/// </summary>
	static bool IsGridCenter (int index) {
		return (index / Max) % 2 != 0;
	}

	/// <summary>
	/// Offsets outside 0 to Max-1 in x wrap into the neighboring row.
	/// </summary>
	static int GetVertexIndex(int x, int y) {
		return y * Max + x;
	}

	/// <summary>
	/// Maps playable grid coordinates to the center vertex, skipping Rim columns and Rim rows of
	/// cells; (0,0) gives 11 * 56 + 5 = 621.
	/// </summary>
	static int GetGridCenterIndex (int x, int y) {
		return ((y + Rim) * 2 + 1) * Max + Rim + x;
	}

	/// <summary>
	/// Removed by Update once Time.time passes finishTime; raise only guides merging in
	/// AddAnimCommand.
	/// </summary>
	struct AnimCommand {
		public int index;
		public float targetHeight;
		public bool raise;
		public float speed;
		public float finishTime;
	}
}
