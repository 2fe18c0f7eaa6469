/*
 * Keeps a ring of maxMarks trail sections and draws them as one mesh on this object's MeshFilter.
 * AddSkidMark stores a section in slot numMarks % maxMarks, linked to the mark number before it,
 * and LateUpdate rebuilds one quad from each linked section to its predecessor while that
 * predecessor is still held in the ring, faded by intensity. Firemarks reads the same ring.
 */
using UnityEngine;
using System;

[Serializable]
public class Skidmarks : MonoBehaviour {
	public int maxMarks = 1024;
	protected markSection[] skidmarks;
	protected int numMarks = 0;
	protected bool updated = false;
	private MeshFilter meshFilter_;

	public virtual void Awake() {
		skidmarks = new markSection[maxMarks];
		for (int i = 0; i < maxMarks; i++)
			skidmarks[i] = new markSection();
		meshFilter_ = GetComponent(typeof(MeshFilter)) as MeshFilter;
	}

	/// <summary>
	/// Returns the new section's mark number, which the caller passes back as lastIndex to link
	/// the next section; -1 starts a new trail.
	/// </summary>
	public virtual int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, float width, int lastIndex) {
		markSection curr = skidmarks[numMarks % maxMarks];
		curr.pos = pos;
		curr.normal = normal;
		curr.intensity = intensity;
		curr.lastIndex = lastIndex;
		if (lastIndex != -1) {
			markSection last = skidmarks[lastIndex % maxMarks];
			Vector3 side = Vector3.Cross(curr.pos - last.pos, normal).normalized * (width * 0.5f);
			curr.posl = curr.pos + side;
			curr.posr = curr.pos - side;
			curr.tangent = new Vector4(side.x, side.y, side.z, 1);
			// The first section of a trail had no direction yet, so it takes its follower's.
			if (last.lastIndex == -1) {
				last.posl = last.pos + side;
				last.posr = last.pos - side;
				last.tangent = curr.tangent;
			}
		}
		numMarks++;
		updated = true;
		return numMarks - 1;
	}

	public virtual void LateUpdate() {
		if (!updated)
			return;
		updated = false;

		int visMarks = 0;
		for (int j = 0; j < numMarks && j < maxMarks; j++) {
			if (skidmarks[j].lastIndex != -1 && skidmarks[j].lastIndex > numMarks - maxMarks)
				visMarks++;
		}
		Vector3[] vertices = new Vector3[visMarks * 4];
		Vector3[] normals = new Vector3[visMarks * 4];
		Vector4[] tangents = new Vector4[visMarks * 4];
		Color[] colors = new Color[visMarks * 4];
		Vector2[] uvs = new Vector2[visMarks * 4];
		int[] triangles = new int[visMarks * 6];
		int quad = 0;
		for (int j = 0; j < numMarks && j < maxMarks; j++) {
			markSection current = skidmarks[j];
			if (current.lastIndex == -1 || current.lastIndex <= numMarks - maxMarks)
				continue;
			markSection last = skidmarks[current.lastIndex % maxMarks];
			int v = quad * 4;
			vertices[v] = last.posl;
			vertices[v + 1] = last.posr;
			vertices[v + 2] = current.posl;
			vertices[v + 3] = current.posr;
			normals[v] = normals[v + 1] = last.normal;
			normals[v + 2] = normals[v + 3] = current.normal;
			tangents[v] = tangents[v + 1] = last.tangent;
			tangents[v + 2] = tangents[v + 3] = current.tangent;
			colors[v] = colors[v + 1] = new Color(0, 0, 0, last.intensity);
			colors[v + 2] = colors[v + 3] = new Color(0, 0, 0, current.intensity);
			uvs[v] = new Vector2(0, 0);
			uvs[v + 1] = new Vector2(1, 0);
			uvs[v + 2] = new Vector2(0, 1);
			uvs[v + 3] = new Vector2(1, 1);
			int t = quad * 6;
			triangles[t] = v;
			triangles[t + 1] = v + 1;
			triangles[t + 2] = v + 2;
			triangles[t + 3] = v + 2;
			triangles[t + 4] = v + 1;
			triangles[t + 5] = v + 3;
			quad++;
		}
		Mesh mesh = meshFilter_.mesh;
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.tangents = tangents;
		mesh.colors = colors;
		mesh.uv = uvs;
		mesh.triangles = triangles;
	}

	/// <summary>
	/// Plain skid marks keep no x range; Firemarks clamps its front emitters with it.
	/// </summary>
	public virtual void UpdateXRange(float left, float right, float angle) {
	}
}
