/*
 * Fills in the attacking phase of CombatantActor for units that walk up to their target. Entering
 * ATTACKING starts an inner machine that turns to face the first target and runs to meleeRange in
 * front of it. It then plays the attack, reports every target once at the impact point, turns and
 * runs home, and turns back to its original facing, after which OnAttackRunComplete ends the run.
 * Each turn and move interpolates with a progress value that grows by combat deltaTime times a
 * speed, so each leg takes a fixed time whatever the distance.
 */
using UnityEngine;

//This class defines a melee attacker
[AddComponentMenu("Combat Mode/Melee Combatant Actor")]
public class MeleeCombatantActor : CombatantActor
{
    enum ATTACK_SUBSTATE
    {
        NOT_ATTACKING,
        ROTATING_TOWARDS_TARGET,
        MOVING_TO_TARGET, //Move to just in front of the target destination
        ATTACKING,
        ROTATING_TOWARDS_HOME, //Prep to return home
        MOVING_TO_HOME, //Move to the home destination
        ROTATING_INTO_FORMATION,
    }

    //Public parameters
    public float rotationSpeed = 2f;
    public float moveSpeed = 2f;
    public float attackImpactPoint = 0.5f; //When is the impact point of the attack?

    //For movement and rotation
    Vector3 _homePos;
    Quaternion _homeRot;

    SimpleStateMachine _attackSubstate;

    /// <summary>
    /// base.Setup has already lifted the actor by verticalOffset, so the recorded home includes
    /// that lift.
    /// </summary>
    protected override void Setup()
    {
        base.Setup();
        
        _homePos = transform.position;
        _homeRot = transform.rotation;

        //Setup the attacking substate
        _attackSubstate = new SimpleStateMachine(0);
        _attackSubstate.AddKnownState((int)ATTACK_SUBSTATE.ROTATING_TOWARDS_TARGET, Enter_AttackSubstate_RotatingTowardsTarget, Update_AttackSubstate_Rotating, Exit_AttackSubstate_Rotating);
        _attackSubstate.AddKnownState((int)ATTACK_SUBSTATE.MOVING_TO_TARGET, Enter_AttackSubstate_MovingToTarget, Update_AttackSubstate_Moving, Exit_AttackSubstate_Moving);
        _attackSubstate.AddKnownState((int)ATTACK_SUBSTATE.ATTACKING, Enter_AttackSubstate_Attacking, Update_AttackSubstate_Attacking, Exit_AttackSubstate_Attacking);
        _attackSubstate.AddKnownState((int)ATTACK_SUBSTATE.ROTATING_TOWARDS_HOME, Enter_AttackSubstate_RotatingTowardsHome, Update_AttackSubstate_Rotating, Exit_AttackSubstate_Rotating);
        _attackSubstate.AddKnownState((int)ATTACK_SUBSTATE.MOVING_TO_HOME, Enter_AttackSubstate_MovingToHome, Update_AttackSubstate_Moving, Exit_AttackSubstate_Moving);
        _attackSubstate.AddKnownState((int)ATTACK_SUBSTATE.ROTATING_INTO_FORMATION, Enter_AttackSubstate_RotatingIntoFormation, Update_AttackSubstate_Rotating, Exit_AttackSubstate_Rotating);
    }

    #region Event Callbacks
    protected override void Enter_StateAttacking()
    {
        _attackSubstate.SetState((int)ATTACK_SUBSTATE.ROTATING_TOWARDS_TARGET);
    }

    protected override void Update_StateAttacking()
    {
        _attackSubstate.CycleStateMachine();
    }

    protected override void Exit_StateAttacking()
    {
        _attackSubstate.SetState((int)ATTACK_SUBSTATE.NOT_ATTACKING);
    }
    #endregion

    #region Doing stuff

    #region Rotating 
    Quaternion _preRotation;
    Quaternion _rotateTarget;
    float _rotatePercent;

    void RotateTowards(Vector3 rot)
    {
        // Faces the point as seen from the current position, including any height difference.
        RotateTowards(Quaternion.LookRotation(rot - transform.position));
    }

    void RotateTowards(Quaternion rot)
    {
        _preRotation = transform.rotation;
        _rotatePercent = 0;
        _rotateTarget = rot;

        //Play Idle animation while rotating
        PlayAnimation("Idle");
    }

    #endregion

    #region Attack substates
    void Enter_AttackSubstate_RotatingTowardsTarget()
    {
        RotateTowards(_attackTargets[0].transform.position);
    }

    void Enter_AttackSubstate_RotatingTowardsHome()
    {
        RotateTowards(_homePos);
    }

    void Enter_AttackSubstate_RotatingIntoFormation()
    {
        RotateTowards(_homeRot);
    }

    void Update_AttackSubstate_Rotating()
    {
        // With rotationSpeed 2 every turn takes 0.5 seconds of combat time, whatever the angle;
        // Quaternion.Lerp clamps progress past 1, so the last step lands exactly on the target.
        _rotatePercent += _combatManager.deltaTime * rotationSpeed;

        //InInterpolate the rotation
        Quaternion newRotation = Quaternion.Lerp(_preRotation, _rotateTarget, _rotatePercent);
        transform.rotation = newRotation;

        //Once rotation is complete proceed
        if (_rotatePercent >= 1)
        {
            switch ((ATTACK_SUBSTATE)_attackSubstate.CurrentState)
            {
                case ATTACK_SUBSTATE.ROTATING_TOWARDS_TARGET:
                #region ROTATE TOWARDS TARGET COMPLETE
                    _attackSubstate.SetState((int)ATTACK_SUBSTATE.MOVING_TO_TARGET);
                #endregion
                break;
                case ATTACK_SUBSTATE.ROTATING_TOWARDS_HOME:
                #region ROTATE TOWARDS HOME COMPLETE
                    _attackSubstate.SetState((int)ATTACK_SUBSTATE.MOVING_TO_HOME);
                #endregion
                break;
                case ATTACK_SUBSTATE.ROTATING_INTO_FORMATION:
                #region ROTATE INTO FORMATION COMPLETE
                    // The final turn back into formation ends the whole run.
                    OnAttackRunComplete();
                #endregion
                break;
            }
        }
    }

    void Exit_AttackSubstate_Rotating() { }
    #endregion

    #region Moving
    Vector3 _preMove;
    Vector3 _moveTarget;
    float _movePercent;

    void MoveTo(Vector3 pos)
    {
        _preMove = transform.position;
        _movePercent = 0;
        // Height is forced to verticalOffset, so the actor keeps its resting height whatever the
        // target's height is.
        pos.y = verticalOffset;
        _moveTarget = pos;

        //Play the run animation while moving
        anim.wrapMode = WrapMode.Loop;
        PlayAnimation("Run");
    }

    void Enter_AttackSubstate_MovingToTarget()
    {
        // The actor has just turned to face the target, so stepping back along its forward by
        // meleeRange stops it short: a target 10 units ahead with meleeRange 2.5 leaves it 7.5
        // units along.
        MoveTo(_attackTargets[0].transform.position - transform.forward * meleeRange);
    }

    void Enter_AttackSubstate_MovingToHome()
    {
        MoveTo(_homePos);
    }

    void Update_AttackSubstate_Moving()
    {
        // Also a fixed duration: moveSpeed 2 covers any distance in 0.5 seconds.
        _movePercent += _combatManager.deltaTime * moveSpeed;

        //Interpolate the position
        Vector3 newPos = Vector3.Lerp(_preMove, _moveTarget, _movePercent);
        transform.position = newPos;

        //Once movement is complete proceed
        if (_movePercent >= 1)
        {
            switch ((ATTACK_SUBSTATE)_attackSubstate.CurrentState)
            {
                case ATTACK_SUBSTATE.MOVING_TO_TARGET:
                    #region MOVE TO TARGET COMPLETE
                    _attackSubstate.SetState((int)ATTACK_SUBSTATE.ATTACKING);
                    #endregion
                break;
                case ATTACK_SUBSTATE.MOVING_TO_HOME:
                    #region MOVE TO HOME COMPLETE
                        _attackSubstate.SetState((int)ATTACK_SUBSTATE.ROTATING_INTO_FORMATION);
                    #endregion
                break;
            }
        }
    }

    void Exit_AttackSubstate_Moving() { }
    #endregion

    #region Attacking
    float _timeAttacking;
    void Enter_AttackSubstate_Attacking()
    {
        PlayAnimation("Attack");
        AudioMgr.GetInstance().PlayClip(squad.properties.squadType.ToString().ToUpper() + "_WEAPON");

        _timeAttacking = 0;
        _pastImpactPoint = false;
    }

    bool _pastImpactPoint;

    void Update_AttackSubstate_Attacking()
    {
        _timeAttacking += _combatManager.deltaTime;

        bool isAnimOver = _timeAttacking >= anim["Attack"].length;

        if (!_pastImpactPoint)
        {
            // The hit lands at attackImpactPoint seconds or at the clip's end, whichever comes
            // first, and only once: with a 1.2-second clip and impact point 0.5, targets are hit
            // at 0.5 and the return starts at 1.2.
            if (_timeAttacking >= attackImpactPoint || isAnimOver)
            {
                AudioMgr.GetInstance().PlayClip(squad.properties.squadType.ToString().ToUpper() + "_WEAPON_HIT");
                AttackTargets();
                _pastImpactPoint = true;
            }
        }

        if (isAnimOver)
        {
            // Heads home only after the full clip has played.
            _attackSubstate.SetState((int)ATTACK_SUBSTATE.ROTATING_TOWARDS_HOME);
        }
    }

    void Exit_AttackSubstate_Attacking() { }
    #endregion

    #endregion
}
