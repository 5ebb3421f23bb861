using UnityEngine;

[System.Serializable]
public class QuadTerrainPhotosensitive : MonoBehaviour {
  public Material photosensitiveMaterial;
  public Material fancyMaterial;

  private Renderer _renderer;

  //This script switches between two materials at runtime depending on the setting that the player has selected.

  public void Awake () {
    _renderer = GetComponent (typeof (Renderer)) as Renderer;
  }

  public void Start () {
    SetMaterial ();
  }

  public void SetMaterial () {
    if (PlayerPrefsX.GetBool ("Photosensitive Mode", false)) _renderer.material = photosensitiveMaterial; //Use substitute material
    else _renderer.material = fancyMaterial;
  }

  public void OnDestroy () {
    if (_renderer) Destroy (_renderer.material);
  }

}
