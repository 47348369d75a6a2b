/* Texture switcher for the lightning bolt used in the PaladinAbility_DivineBolt prefab ...
 */
using UnityEngine;

[AddComponentMenu("Combat Mode/VFX/Lightning Bolt")]
public class LightningBolt : MonoBehaviour {

  public Texture[] textures;
  public GameObject impactVFX;
  public float yOffset = 7.0f;
  
  private void Awake()
  {
    // Integer Random.Range excludes the upper bound, so every texture can be picked; an empty
    // array throws.
    renderer.material.mainTexture = textures[Random.Range(0, textures.Length)];
  }
}
