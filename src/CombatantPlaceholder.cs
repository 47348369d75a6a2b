/*
 * Spawns a combatant from a prefab at this marker's position and orients it for its side of the
 * field. Depending on the prefab's rotateMethod, it either adds the marker's rotation or mirrors
 * the x scale, and in the editor the marker shows as a small cube.
 */
using UnityEngine;

[AddComponentMenu("Combat Mode/Combatant Placeholder")]
public class CombatantPlaceholder : MonoBehaviour
{
    public GameObject combatantPrefab;
    CombatantActor _combatant;

    public CombatantActor combatant
    {
        get { return _combatant; }
    }

    /**
     * Create and place the Combatant
     **/
    public CombatantActor Initialize(CombatManager.SIDE side)
    {
        // The prefab must carry a CombatantActor; the caller receives it and initializes it.
        GameObject curObj = (GameObject)Instantiate(combatantPrefab);
        _combatant = (CombatantActor)curObj.GetComponent(typeof(CombatantActor));

        //Copy position
        curObj.transform.position = this.transform.position;
        switch (_combatant.rotateMethod)
        {
            case CombatantActor.ROTATE_METHOD.ROTATE:
                // Adds Euler angles, so the prefab's own angles stay as an offset to the marker's.
                curObj.transform.rotation = Quaternion.Euler(curObj.transform.eulerAngles + transform.eulerAngles);
                break;
            case CombatantActor.ROTATE_METHOD.INVERT_SCALE_LEFT:
                // On the left side the model is mirrored instead of turned; on the right it is
                // turned as with ROTATE.
                if (side == CombatManager.SIDE.LEFT)
                {
                    curObj.transform.localScale = new Vector3(curObj.transform.localScale.x * -1, curObj.transform.localScale.y, curObj.transform.localScale.z);
                }
                else
                    curObj.transform.rotation = Quaternion.Euler(curObj.transform.eulerAngles + transform.eulerAngles);
                
                break;
            case CombatantActor.ROTATE_METHOD.INVERT_SCALE_RIGHT:
                if (side == CombatManager.SIDE.RIGHT)
                {
                    // Mirrored only on the right, but turned on both sides.
                    curObj.transform.localScale = new Vector3(curObj.transform.localScale.x * -1, curObj.transform.localScale.y, curObj.transform.localScale.z);
                }
                
                curObj.transform.rotation = Quaternion.Euler(curObj.transform.eulerAngles + transform.eulerAngles);
                break;
        }

        return _combatant;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawCube(transform.position, new Vector3(0.3f, 0.3f, 0.3f));
    }
}
