/*
 * Draws fire trails behind the wheels by turning the newest visible sections of the inherited
 * skid-mark ring buffer into one-quad meshes, each shown on its own particle emitter. AddSkidMark
 * records which slot the incoming section lands in, and LateUpdate walks backwards from that slot,
 * rebuilding up to twelve quads. Each emitter is then turned and placed by its quad's direction
 * and centre. UpdateXRange supplies the steering angle and the x bounds for the two front
 * emitters. When the game's touch flag drops, every emitter stops and the mark count returns to
 * zero.
 */
using System;
using System.Linq;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityScript;

[Serializable]
public class Firemarks : Skidmarks
{
    /// <summary>
    /// Ring-buffer slot of the section being added, taken as numMarks % maxMarks before the base
    /// class stores it; LateUpdate starts its backward walk here.
    /// </summary>
    int maxPosIndex;
    Vector3 dumyPos = Vector3.zero;
    /// <summary>
    /// Emitter per quad, parallel to meshArray; slots 0 and 1 come from the inspector, and later
    /// slots are cloned from slot 0 on demand.
    /// </summary>
    ParticleEmitter[] mpEmitterArray = new ParticleEmitter[12];
    public ParticleEmitter mpEmitter1;
    public ParticleEmitter mpEmitter2;
    public Mesh[] meshArray = new Mesh[12];
    Mesh selfMesh;
    MeshFilter selfMeshFilter;
    /// <summary>
    /// True once a rebuild has turned emitters on, so LateUpdate only shuts them down once after
    /// touch input ends.
    /// </summary>
    bool emitActived = false;
    // Buffers for culled data.  This is raw mesh data that will
    // be copied to the mesh at the end of LateUpdate

    Vector3[] vertices = new Vector3[4];
    Vector3[] normals = new Vector3[4];
    Vector4[] tangents = new Vector4[4];
    /// <summary>
    /// RGB stays zero; only the alpha is rewritten per quad to fade the trail.
    /// </summary>
    Color[] colors = new Color[]
    {new Color(0.0f, 0.0f, 0.0f ,0.0f),
     new Color(0.0f, 0.0f, 0.0f ,0.0f),
     new Color(0.0f, 0.0f, 0.0f ,0.0f),
     new Color(0.0f, 0.0f, 0.0f ,0.0f)};    

    Vector2[] uvs = new Vector2[]
    {new Vector2(0, 0),
     new Vector2(1, 0),
     new Vector2(0, 1),
     new Vector2(1, 1)};

    int[] triangles = new int[]
    {0, 1, 2,
     2, 1, 3};
    /// <summary>
    /// Per-pair scale for emitter rotation, filled in Awake as 0.8, 0.48, 0.288, 0.1728, 0.10368,
    /// 0.062208; emitter i uses entry i/2.
    /// </summary>
    float[] angleFactor = new float[6];
    float leftX_ = -22.0f, rightX_ = 22.0f;
    float carSteerAngle_ = 0.0f;

    public int meshIndex = -1;
    public override void Awake()
    {
        base.Awake();
        for (int i = 0; i < meshArray.Length; i++)
        {
            meshArray[i] = new Mesh();
            meshArray[i].name = "mesh_" + i;
        }
        // Keeps the filter's own mesh so a meshIndex of -1 can restore it later.
        selfMeshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
        selfMesh = selfMeshFilter.mesh;
        // Only the first two meshes are bound here; clones made in AddEmitterMesh get theirs on
        // creation. Meshes are later refilled in place, so these bindings never need renewing.
        if (mpEmitter1)
        {
            MeshFilter mf = (MeshFilter)mpEmitter1.gameObject.GetComponent(typeof(MeshFilter));
            mf.mesh = meshArray[0];
            mf = (MeshFilter)mpEmitter2.gameObject.GetComponent(typeof(MeshFilter));
            mf.mesh = meshArray[1];
        }
        mpEmitterArray[0] = mpEmitter1;
        mpEmitterArray[1] = mpEmitter2;

        angleFactor[0] = 0.8f;
        for (int j = 1; j < angleFactor.Length; j++)
            angleFactor[j] = angleFactor[j-1] * 0.6f;

    }
    /// <summary>
    /// Lazily clones emitter 0 under the same parent for a slot that has none yet, then makes sure
    /// that slot is emitting.
    /// </summary>
    void AddEmitterMesh(int index, Mesh mesh)
    {
        if (mpEmitterArray[index] == null)
        {
            GameObject dumyEmitter = (GameObject)Instantiate(mpEmitterArray[0].gameObject);
            dumyEmitter.transform.parent = mpEmitterArray[0].gameObject.transform.parent;
            dumyEmitter.transform.localPosition = Vector3.zero;
            dumyEmitter.name = "plane_" + index;
            mpEmitterArray[index] = dumyEmitter.GetComponent("ParticleEmitter") as ParticleEmitter;
            MeshFilter mf = (MeshFilter)mpEmitterArray[index].gameObject.GetComponent(typeof(MeshFilter));
            mf.mesh = mesh;
        }

        if (!mpEmitterArray[index].emit)
            mpEmitterArray[index].emit = true;
    }
    void DisableAllEmitter()
    {
        for (int i = 0; i < mpEmitterArray.Length; i++)
        {
            if (mpEmitterArray[i])
                mpEmitterArray[i].emit = false;
        }
        emitActived = false;
        // Also clears the inherited mark count, so the next trail starts from an empty buffer.
        numMarks = 0;
    }
    public override int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, float width, int lastIndex)
    {
        // A negative intensity drops the section and returns -1 as "no index" for the caller to
        // link to.
        if (intensity < 0)
            return -1;
        maxPosIndex = numMarks % maxMarks;
        return base.AddSkidMark(pos, normal, intensity, width, lastIndex);
    }
    public override void LateUpdate()
    {
        // Emission is stopped once the game's touch flag is false, before the update check, so
        // trails vanish even when no new marks came in.
        if (emitActived && !GameManager.InGameTouch)
        {
            DisableAllEmitter();
        }
        if (!updated)
            return;
        updated = false;

        // Change mesh if meshIndex is set.
        if (meshIndex == -1) // unassigned, default to original mesh
        {
            selfMeshFilter.mesh = selfMesh;
        }
        else if (meshIndex < meshArray.Length && meshIndex >= 0)
        {
            selfMeshFilter.mesh = meshArray[meshIndex];
        }

        // Count valid skidmark sections and sections that are cut off
        int currentVisMarks = 0;
        for (int j = 0; j < numMarks && j < maxMarks; j++)
        {
            // A section is visible only if it links to a predecessor still held in the ring, i.e.
            // lastIndex is newer than numMarks - maxMarks.
            if (skidmarks[j].lastIndex != -1 && skidmarks[j].lastIndex > numMarks - maxMarks)
                currentVisMarks++;
        }
        int visMarks = currentVisMarks;

        // Copy visible  marks section to raw mesh data
        currentVisMarks = 0;
        // Reference section for z: quads are shifted so the frontmost section sits at z 0 in local
        // space.
        markSection pIndex = skidmarks[maxPosIndex];
        int index = maxPosIndex;
        // Loop through all visible mark sections, but run backwards in time (clever)
        for (int n = 0; n < numMarks && n < maxMarks && currentVisMarks < meshArray.Length; n++)
        {
            int posIndex = index - n;
            // Wraps the backward walk; e.g. with index 2 and n 5, posIndex -3 becomes -3 +
            // min(numMarks, maxMarks).
            if (posIndex < 0) posIndex += Mathf.Min(numMarks, maxMarks);
            if (skidmarks[posIndex].lastIndex != -1 &&
                skidmarks[posIndex].lastIndex > numMarks - maxMarks)
            {
                markSection current = skidmarks[posIndex];
                markSection last = skidmarks[current.lastIndex % maxMarks];
                // On the first visible section, a farther-forward one replaces the reference so
                // all z values stay relative to the leading edge.
                if (currentVisMarks == 0 && pIndex.posr.z < current.posr.z)
                    pIndex = current;
                dumyPos = last.posl;
                dumyPos.z -= pIndex.posl.z;
                vertices[0] = dumyPos;
                dumyPos = last.posr;
                dumyPos.z -= pIndex.posr.z;
                vertices[1] = dumyPos;
                dumyPos = current.posl;
                dumyPos.z -= pIndex.posl.z;
                vertices[2] = dumyPos;
                dumyPos = current.posr;
                dumyPos.z -= pIndex.posr.z;
                vertices[3] = dumyPos;
                // Only x of this shifted centre is used later, as the emitter's local x.
                dumyPos = current.pos;
                dumyPos.z -= pIndex.posr.z;
                normals[0] = last.normal;
                normals[1] = last.normal;
                normals[2] = current.normal;
                normals[3] = current.normal;
                tangents[0] = last.tangent;
                tangents[1] = last.tangent;
                tangents[2] = current.tangent;
                tangents[3] = current.tangent;
                // Fades by age from 0 at the oldest kept link to 1 halfway through the buffer;
                // e.g. numMarks 150 and maxMarks 100 give a range of 50 to 100, so lastIndex 75
                // gives 0.5.
                float alpha = Mathf.InverseLerp(numMarks - maxMarks, numMarks - maxMarks / 2, current.lastIndex);
                colors[0].a = last.intensity * alpha;
                colors[1].a = colors[0].a;
                colors[2].a = current.intensity * alpha;
                colors[3].a = colors[2].a;

                // Quads are packed into consecutive slots in the order found, newest first.
                int index1 = currentVisMarks;
                meshArray[index1].Clear();
                meshArray[index1].vertices = vertices;
                meshArray[index1].normals = normals;
                meshArray[index1].tangents = tangents;
                meshArray[index1].triangles = triangles;
                meshArray[index1].colors = colors;
                meshArray[index1].uv = uvs;
                AddEmitterMesh(index1, meshArray[index1]);
                float faceAngle = 0;
                // Near-vertical segments keep an angle of 0. Otherwise Vector2.Angle gives an
                // unsigned 0–180 degrees from +z, and the sign is added below from the x
                // direction.
                if (Mathf.Abs(vertices[2].x - vertices[0].x) > 0.001f)
                {
                    faceAngle = Vector2.Angle(new Vector2(0, 1), new Vector2((vertices[2].x - vertices[0].x), (vertices[2].z - vertices[0].z)));
                    if ((index1 == 1 || index1 == 0))
                    {
                        // The two newest emitters get an extra 5.5 degrees, but lie flat when the
                        // car is not steering.
                        faceAngle += 5.5f;
                        if (carSteerAngle_ <= 0.001f)
                            faceAngle = 0;
                    }
                    if (vertices[2].x - vertices[0].x < 0)
                        faceAngle *= -1;
                }
                mpEmitterArray[index1].gameObject.transform.localRotation = Quaternion.Euler(0, faceAngle * angleFactor[index1/2], 0);
                
                // Only the two newest emitters are held within the x range set by UpdateXRange.
                if (index1 == 1 || index1 == 0)
                    dumyPos.x = Mathf.Min(Mathf.Max(dumyPos.x, leftX_), rightX_);
                mpEmitterArray[index1].gameObject.transform.localPosition = new Vector3(dumyPos.x, 0, -5);
                currentVisMarks++;
            }
        }
        emitActived = true;
    }

    /// <summary>
    /// Sets the clamp bounds for the front emitters; only the steering angle's magnitude is kept,
    /// because the quad direction supplies the sign.
    /// </summary>
    public override void UpdateXRange(float left, float right, float angle)
    {
        leftX_ = left;
        rightX_ = right;
        carSteerAngle_ = Mathf.Abs(angle);
    }
}
