/*
 * Owns the splash mesh of the rain boxes under it. GetPreGennedMesh builds it on the first call,
 * small splash quads scattered over an areaSize square and up to areaHeight, and then hands every
 * box that same mesh.
 */
using UnityEngine;
using System;

[Serializable]
public class RainsplashManager : MonoBehaviour {
	public float areaSize = 40f;
	public float areaHeight = 5f;
	private Mesh preGennedMesh_;

	public virtual Mesh GetPreGennedMesh() {
		if (preGennedMesh_ == null) {
			int splashCount = 64;
			float splashSize = 0.5f;
			Vector3[] vertices = new Vector3[splashCount * 4];
			Vector2[] uvs = new Vector2[splashCount * 4];
			int[] triangles = new int[splashCount * 6];
			for (int i = 0; i < splashCount; i++) {
				Vector3 center = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f) * areaSize, UnityEngine.Random.Range(0f, areaHeight), UnityEngine.Random.Range(-0.5f, 0.5f) * areaSize);
				int v = i * 4;
				vertices[v] = center + new Vector3(-splashSize, 0, 0);
				vertices[v + 1] = center + new Vector3(splashSize, 0, 0);
				vertices[v + 2] = center + new Vector3(-splashSize, splashSize * 2, 0);
				vertices[v + 3] = center + new Vector3(splashSize, splashSize * 2, 0);
				uvs[v] = new Vector2(0, 0);
				uvs[v + 1] = new Vector2(1, 0);
				uvs[v + 2] = new Vector2(0, 1);
				uvs[v + 3] = new Vector2(1, 1);
				int t = i * 6;
				triangles[t] = v;
				triangles[t + 1] = v + 2;
				triangles[t + 2] = v + 1;
				triangles[t + 3] = v + 2;
				triangles[t + 4] = v + 3;
				triangles[t + 5] = v + 1;
			}
			preGennedMesh_ = new Mesh();
			preGennedMesh_.name = "rainsplashes";
			preGennedMesh_.vertices = vertices;
			preGennedMesh_.uv = uvs;
			preGennedMesh_.triangles = triangles;
		}
		return preGennedMesh_;
	}
}
