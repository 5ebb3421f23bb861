using UnityEngine;

[System.Serializable]
public class RenderBackFirst : MonoBehaviour {
  public void Awake () {
    Renderer backRenderer = transform.FindChild ("Back").GetComponent (typeof (Renderer)) as Renderer;
    backRenderer.material.renderQueue = 2500; //Make the back of the card render before the abilities, so they appear on top of it
  }
}
