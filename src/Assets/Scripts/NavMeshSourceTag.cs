/*
 * Keeps static lists of the meshes and terrains on enabled objects that carry this component.
 * Collect turns them into NavMesh build sources. OnEnable and OnDisable register and unregister
 * each object. The early execution order makes these handlers run ahead of scripts with a higher
 * order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[DefaultExecutionOrder(-200)]
public class NavMeshSourceTag : MonoBehaviour
{
    /// <summary>
    /// The lists are static, so every instance and every loaded scene shares them.
    /// </summary>
    public static List<MeshFilter> m_Meshes = new List<MeshFilter>();
    public static List<Terrain> m_Terrains = new List<Terrain>();

    // Provide build source list for the associated scene
    public static void Collect(ref List<NavMeshBuildSource> sources)
    {
        // The list passed in is emptied first, so it holds only the current registrations.
        // Destroyed filters and filters without a mesh are skipped, and every source gets area 0.
        sources.Clear();

        for (int i = 0; i < m_Meshes.Count; ++i)
        {
            var mf = m_Meshes[i];
            if (mf == null)
                continue;

            var m = mf.sharedMesh;
            if (m == null)
                continue;

            var s = new NavMeshBuildSource();
            s.shape = NavMeshBuildSourceShape.Mesh;
            s.sourceObject = m;
            s.transform = mf.transform.localToWorldMatrix;
            s.area = 0;
            sources.Add(s);
        }

        for (int i = 0; i < m_Terrains.Count; ++i)
        {
            var t = m_Terrains[i];
            if (t == null)
                continue;

            var s = new NavMeshBuildSource();
            s.shape = NavMeshBuildSourceShape.Terrain;
            s.sourceObject = t.terrainData;
            // Terrain system only supports translation, so pass translation only to back-end
            s.transform = Matrix4x4.TRS(t.transform.position, Quaternion.identity, Vector3.one);
            s.area = 0;
            sources.Add(s);
        }
    }

    void OnEnable()
    {
        var m = GetComponent<MeshFilter>();
        if (m != null)
            m_Meshes.Add(m);

        var t = GetComponent<Terrain>();
        if (t != null)
            m_Terrains.Add(t);
    }

    void OnDisable()
    {
        var m = GetComponent<MeshFilter>();
        if (m != null)
            m_Meshes.Remove(m);

        var t = GetComponent<Terrain>();
        if (t != null)
            m_Terrains.Remove(t);
    }
}
