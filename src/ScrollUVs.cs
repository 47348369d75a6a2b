using UnityEngine;

[AddComponentMenu("Combat Mode/VFX/Scroll UVs")]
public class ScrollUVs : MonoBehaviour {

  public float horizontalScrollSpeed = 0.25f;
  public float verticalScrollSpeed = 0.25f;

  //uv-scrolling on update
  public void Update () {
  //calculate the offset amounts in time (this will update every frame)
  float verticalOffset = Time.time * verticalScrollSpeed;
  float horizontalOffset = Time.time * horizontalScrollSpeed;

  // The offset comes from absolute Time.time, so changing a speed jumps the texture. At 0.25 one
  // full scroll takes 4 seconds.
  renderer.material.mainTextureOffset = new Vector2(horizontalOffset,verticalOffset);
  }
}
