/*
 * Replaces the object's mesh and material on Enter. It destroys the current Renderer and
 * MeshFilter, then adds new components once they are gone. Start caches both components, warns
 * about missing pieces, and picks the new renderer type. A replacement mesh with bone weights gets
 * a SkinnedMeshRenderer; any other mesh gets a MeshRenderer plus a MeshFilter.
 */
using UnityEngine;
using System.Collections;

public class SwitchableMeshReplace : Switchable {
  
  public Mesh     replacementMesh;
  public Material replacementMaterial;
  private Renderer       goRenderer; 
  private MeshFilter     meshFilter;         
  private bool isSkinnedMeshRenderer;

  void Start() {
          
    goRenderer = GetComponent<Renderer>();
    if((meshFilter = GetComponent<MeshFilter>()) == null && !(goRenderer is SkinnedMeshRenderer))
      Debug.Log("WARNING:SwitchableMeshReplace::Start: " + gameObject.name + ": Found no MeshFilter on object");
    
    if(replacementMesh == null) 
      Debug.Log("WARNING:SwitchableMeshReplace::Start: " + gameObject.name + ": No Replacement Mesh defined on object");
    if(replacementMaterial == null) 
      Debug.Log("WARNING:SwitchableMeshReplace::Start: " + gameObject.name + ": No Replacement Material defined on object");
    
    if (replacementMesh != null && replacementMesh.boneWeights.Length > 0)
        isSkinnedMeshRenderer = true;
  }
  
  public override void Enter() {
      if (goRenderer) { 
          if (meshFilter)
              Destroy(meshFilter, 0);
        Destroy(goRenderer, 0);
    }
    StartCoroutine("CorutineMeshReplace");
  }
  
  private IEnumerator CorutineMeshReplace() {
    //wait until the old render components are destroyed
    while(goRenderer || meshFilter) {
      yield return null; 
    }    
    if (isSkinnedMeshRenderer) {
        goRenderer = gameObject.AddComponent<SkinnedMeshRenderer>();
        (goRenderer as SkinnedMeshRenderer).sharedMesh = replacementMesh;
    } else {
        goRenderer = gameObject.AddComponent<MeshRenderer>();
        meshFilter = gameObject.AddComponent<MeshFilter>();
        meshFilter.mesh = replacementMesh;
    }
    // The material is assigned after the add, so it applies to whichever renderer was created.
    gameObject.renderer.material = replacementMaterial;
    yield return null;
  }
}
