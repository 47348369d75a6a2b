/*
 * VFX base class
 * 
 * This is the base class for VFX implementation and it is the one VFX class that a VFX prefab will be attached to.
 * 
 * 
 */
using UnityEngine;

[AddComponentMenu("Combat Mode/VFX Base")]
public class VFX : PausableBehaviour 
{
  public delegate void VFXCompletedCallback();

  public GameObject[] vfxChildren;
  public float preDelay;
  public float lifetime = float.PositiveInfinity;
  public bool billboard;

  
  private static Profiler.ProfiledFunction _pfPausableUpdate = new Profiler.ProfiledFunction("VFX::PausableUpdate()");
  private enum STATE
  {
    PRE_DELAY,
    RUNNING
  }
  
  private VFXCompletedCallback _onVFXComplete;
  
  protected CombatManager _combatManager;
  
  private SimpleStateMachine _stateMachine;
  
  private float _preDelayRemaining;
  
  protected float _runTime;

  /// <summary>
  /// Play VFX at the specified position
  /// </summary>
  /// <param name="prefab">prefab to instantiate and play</param>
  /// <param name="parent">parent to parent this VFX to</param>
  /// <param name="onVFXComplete">onVFXComplete callback</param>
  /// <returns>returns the VFX instaniated in this call</returns>
  static public VFX PlayVFX(GameObject prefab, GameObject parent, VFXCompletedCallback onVFXComplete)
  {
    //instantiate it at the specified position
    GameObject instance = (GameObject)Object.Instantiate(prefab);
    
    //move it to the parent's position
    instance.transform.position = parent.transform.position;
    
    // The prefab root must carry a VFX component, or the calls below throw.
    VFX vfx = instance.GetComponent(typeof(VFX)) as VFX;
    
    if(vfx.billboard)
    {
      //billboard it
      Vector3 pos = CombatManager.GetInstance().theater.theaterCamera.transform.position;
      // Turns the effect to face the theater camera, then tilts it 90 degrees about its local X
      // axis.
      instance.transform.rotation = Quaternion.LookRotation(pos - instance.transform.position);
      instance.transform.Rotate(90,0,0);
    }
    else
    {
      instance.transform.rotation = parent.transform.rotation; 
    }

    // Parenting after placement keeps the world position and rotation set above; the effect then
    // follows the parent.
    instance.transform.parent = parent.transform;
    //run it
    vfx.RunVFX(onVFXComplete);
    return vfx;
  }
  /// <summary>
  /// Start this instance.
  /// </summary>
  void Start()
  {
    _combatManager = CombatManager.GetInstance();
    
    //disable each of the children so we can turn them on manually
    foreach(GameObject child in vfxChildren)
    {
      // Children stay inactive until the running state switches them on.
      child.SetActiveRecursively(false);
    }
  }
  /// <summary>
  /// When the object is disabled, the OnDestroy callback is not called ... This is a hook to clean up when the object is finished
  /// </summary>
  void OnDisable()
  {
  }

  
  /// <summary>
  /// Awake this instance.  Awake is a unity Callback that is guaranteed to occur before Start()
  /// </summary>
  void Awake ()
  {
    _stateMachine = new SimpleStateMachine((int)STATE.RUNNING);
    _stateMachine.AddKnownState((int)STATE.PRE_DELAY, Enter_StatePreDelay, Update_StatePreDelay, Exit_StatePreDelay);
    _stateMachine.AddKnownState((int)STATE.RUNNING, Enter_StateRunning, Update_StateRunning, Exit_StateRunning);
    // Starts in pre-delay so the delay is loaded before the first update; RunVFX sets this state
    // again when the effect is played.
    _stateMachine.SetState((int)STATE.PRE_DELAY);
  }
  
  /// <summary>
  /// PausableUpdate is called at the same rate as FixedUpdate, but can be paused.
  /// </summary>
  override protected void PausableUpdate() 
  {
    _pfPausableUpdate.Start();
    {
      //update the state machine
      _stateMachine.CycleStateMachine();
    }
    _pfPausableUpdate.End();
  }

  /// <summary>
  /// Begins the process of running the VFX
  /// </summary>
  /// <param name="onVFXComplete">OnVFXComplete for when the VFX finishes playing</param>
  private void RunVFX(VFXCompletedCallback onVFXComplete)
  {
    _stateMachine.SetState((int)STATE.PRE_DELAY);
    _onVFXComplete = onVFXComplete;
  }

  //
  //PRIVATE METHODS
  //
  
  //ENTER_STATE_PRE_DELAY
  //This state delays the start of the playing for a certain amount of time
  private void Enter_StatePreDelay()
  {
    _preDelayRemaining = preDelay;
  }
  
  private void Update_StatePreDelay()
  {
    // Counts the combat manager's deltaTime. A preDelay of zero or less moves to running on the
    // first update.
    _preDelayRemaining -= _combatManager.deltaTime;
    if(_preDelayRemaining <= 0f)
    {
      _stateMachine.SetState((int)STATE.RUNNING);
    }
  }
  
  private void Exit_StatePreDelay()
  {
  }
  
  //ENTER_STATE_RUNNING
  //This state enables all the appropriate children and lets them run to their own internal logic
  protected virtual void Enter_StateRunning()
  {
    // _runTime is reset on entry, so subclasses can time their own events from it.
    _runTime = 0f;
    foreach(GameObject child in vfxChildren)
    {
      child.SetActiveRecursively(true);
    }
  }
  
  protected virtual void Update_StateRunning()
  {
    _runTime += _combatManager.deltaTime;
    // With the default infinite lifetime this never fires, and the effect neither reports
    // completion nor removes itself. The callback runs before Destroy, which Unity applies at the
    // end of the frame.
    if(_runTime >= lifetime)
    {
      //c'est la fin
      if(_onVFXComplete != null)
      {
        _onVFXComplete();
      }
      Destroy(gameObject);
    }
  }
  
  protected virtual void Exit_StateRunning()
  {
    
  }

}
