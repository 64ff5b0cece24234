/*
 * Checks NavMeshSourceTag.Collect, which fills the given list from tagged objects. A MeshFilter's
 * mesh becomes a mesh source and a Terrain's data becomes a terrain source, each with a transform.
 * Tagged objects with neither, or with an empty MeshFilter, add nothing. Inactive objects and
 * disabled tags are left out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class NavMeshSourceTagTests
{
    [Fact]
    public void SammeltMeshesUndTerrainsSolangeAn()
    {
        Umgebung.Zuruecksetzen();
        GameObject boden = new GameObject("Boden");
        boden.transform.position = new Vector3(1, 2, 3);
        boden.transform.rotation = Quaternion.Euler(0, 0, 90);
        boden.transform.localScale = new Vector3(2, 2, 2);
        Mesh mesh = new Mesh();
        boden.AddComponent<MeshFilter>().sharedMesh = mesh;
        boden.AddComponent<NavMeshSourceTag>();
        GameObject gelaende = new GameObject("Gelaende");
        gelaende.transform.position = new Vector3(5, 0, 0);
        gelaende.transform.rotation = Quaternion.Euler(0, 0, 90);
        TerrainData daten = new TerrainData();
        gelaende.AddComponent<Terrain>().terrainData = daten;
        gelaende.AddComponent<NavMeshSourceTag>();
        new GameObject("Leer").AddComponent<NavMeshSourceTag>();
        GameObject ohneMesh = new GameObject("OhneMesh");
        ohneMesh.AddComponent<MeshFilter>();
        ohneMesh.AddComponent<NavMeshSourceTag>();

        List<NavMeshBuildSource> quellen = new List<NavMeshBuildSource>();
        NavMeshSourceTag.Collect(ref quellen);
        Assert.Equal(2, quellen.Count);
        Assert.Equal((NavMeshBuildSourceShape.Mesh, (Object)mesh), (quellen[0].shape, quellen[0].sourceObject));
        // The mesh keeps its object's full transform. (1,0,0) is scaled by 2 to (2,0,0), turned
        // 90° about z to (0,2,0), and moved by (1,2,3) to give (1,4,3).
        Assert.True(quellen[0].transform.MultiplyPoint3x4(new Vector3(1, 0, 0)) == new Vector3(1, 4, 3));
        Assert.Equal((NavMeshBuildSourceShape.Terrain, (Object)daten), (quellen[1].shape, quellen[1].sourceObject));
        // The terrain's transform keeps only its position and not its 90° turn, so (1,0,0) becomes
        // (6,0,0).
        Assert.True(quellen[1].transform.MultiplyPoint3x4(new Vector3(1, 0, 0)) == new Vector3(6, 0, 0));

        boden.SetActive(false);
        gelaende.GetComponent<NavMeshSourceTag>().enabled = false;
        // The same list, which held two sources, comes back empty, so Collect does not add to what
        // it is given.
        NavMeshSourceTag.Collect(ref quellen);
        Assert.Empty(quellen);
    }
}
