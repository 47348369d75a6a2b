/*
 * Squad that may swap its first combatant for a lycan actor before combat. Once all squads are set
 * up, it uses the enemy's defenses to decide whether to transform. If so, the pre-combat state
 * plays an effect and a sound and waits transformPoint seconds of combat time. It then replaces
 * combatant 0 and finishes pre-combat.
 */
using UnityEngine;
using System.Collections;

public class LycanCombatSquad : CombatSquad
{
    public CombatantActor lycanActorPrefab;
    public SquadProperties lycanProperties;
    public VFX vfxPrefab;
    public string transformSoundFile;
    public float transformPoint = 1f;

    bool _shouldTransform;

    public override void OnAllSquadsInitialized()
    {
        // Transforms only when the enemy's magical defense strictly exceeds its physical defense;
        // the lycan stats keep this squad's attack ranges.
        if(enemySquad.properties.magicalDefense > enemySquad.properties.physicalDefense)
        {
            _shouldTransform = true;

            SquadProperties newProps = lycanProperties.CreateInstance();
            newProps.minAttackRange = properties.minAttackRange;
            newProps.maxAttackRange = properties.maxAttackRange;
            properties = newProps;

            CombatManager.GetInstance().combatHUD.SetCombatant(this, false, null);
        }
    }

    float _runTime;
    protected override void Enter_StatePreCombat()
    {
        if(!_shouldTransform)
        {
            OnPreCombatFinished();
            return;
        }

        VFX effect = VFX.PlayVFX(vfxPrefab.gameObject, combatantPlaceholders[0].gameObject, null);
        // Detached from whatever PlayVFX parented it to, then moved one unit along world -z.
        effect.transform.parent = null;
        effect.transform.position -= Vector3.forward * 1;
        _runTime = 0;
        AudioMgr.GetInstance().PlayFile(transformSoundFile, 1, false, AudioMgr.CLIP_TYPES.SFX, MapAudioMode.CLIP_TYPES.MISC);
    }

    protected override void Update_StatePreCombat()
    {
        _runTime += _combatManager.deltaTime;
        
        // Strictly greater: with transformPoint 1 the swap happens on the first step past one
        // second.
        if(_runTime > transformPoint)
        {
            //Cleanup the old combatant
            combatants[0].Cleanup();
            Destroy(combatants[0].gameObject);

            //Replace the placeholder so that this class can use the lycan actor prefab instead
            combatantPlaceholders[0].combatantPrefab = lycanActorPrefab.gameObject;
            _combatants[0] = combatantPlaceholders[0].Initialize(_side);
            _combatants[0].Initialize(this);
            // Rebuilt so the living list holds the new actor rather than the destroyed one.
            _livingCombatants = new ArrayList(_combatants);

            OnPreCombatFinished();
            // Applied after Initialize, which would give a LYCAN squad the HUNTER skin.
            _combatants[0].SetSkin(Constants.UNIT_TYPES.LYCAN, faction);
        }
    }

    protected override void Exit_StatePreCombat()
    {
        base.Exit_StatePreCombat();
    }
}
