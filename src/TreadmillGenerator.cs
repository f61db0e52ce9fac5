using UnityEngine;

[RequireComponent(typeof(PlayerTrigger))]
public partial class TreadmillGenerator : Dispatcher
{
    public float speedFactor = 1.0f;
    public float minimumSpeed = 0.0f; // slightly redundant with user data in mapdata
    public float stopDriftFactor = 0.0f;
    public float resistanceFactor = 0.0f;
    public float slideSpeedFactor = 1.0f;

    public bool wrapAround = false;
    public bool requireGrounded = true;
    public bool requireMagnet = false;

    public bool paused = false;

    public Parametric parametricSpeedHint = null;

    private float speedFactorMultiplier = 1;

	[System.NonSerialized] public Transform Root;

    private CoroutineHandle updateCoro = null;
    private bool playerInside = false;

    private float origRatio = 0;
    private bool slideToStart = false;
    private bool slideToEnd = false;
    public bool permaSlide = false;

    public float ratio = 0;

    public event Callback onReachEnd = delegate {};
    public event Callback onReachStart = delegate {};

    public void SetToStart(Dispatcher sender)
    {
        CoroutineHandle.DestroyIn(gameObject, ref updateCoro);
    }

    public void SetToEnd(Dispatcher sender)
    {
        CoroutineHandle.DestroyIn(gameObject, ref updateCoro);
    }
   
    public void SlideToStart(Dispatcher sender)
    {
        slideToStart = true;
        slideToEnd = false;
    }

    public void SlideToEnd(Dispatcher sender)
    {
        slideToStart = false;
        slideToEnd = true;
    }

    public void StopSliding(Dispatcher sender)
    {
        slideToStart = false;
        slideToEnd = false;
    }

    public void Pause(Dispatcher sender)
    {
        paused = true;
    }

    public void Unpause(Dispatcher sender)
    {
        paused = false;
    }

	void OnEnable()
	{
		OnAfterWake(false);
	}

    protected override void Awake()
    {
		Root = Actor.Root (gameObject);
        base.Awake();
    }

	void Start()
	{
		OnAfterWake();
	}

    void OnAfterWake(bool firstTime= true)
	{
		GetComponent <PlayerTrigger >().dispatchParent = Root;

		ratio = 0;

		if (player.involuntaryParametric == parametricSpeedHint)
		{
			ratio = player.involuntaryParametricUV;
		}
		else if ( ! wrapAround)
		{
			//NOTE: The extra care for initial ratio is only applicable to non-wrapping treadmills, as they alone can carry vehicles.
			var gen = TreadmillGenerator.InstanceAtPoint(player.transform.position, parametricSpeedHint);
			
			if (gen == this)
			{
				Vector3 p, v;

				if (player.groundedSurface.Locate(player.transform.position, out p, out v)
					&& Vector3.Dot(player.up, v) < 0.9999f)
				{
					ratio = 1 - ratio;
				}
			}
		}

		onReachStart = delegate {};
		onReachEnd = delegate {};
		
		var trigger = gameObject.GetComponent <PlayerTrigger >();
		trigger.enabled = true;
		trigger.onPlayerEnter = OnPlayerEnter;
		trigger.onPlayerExit = OnPlayerExit;
		
		playerInside = false;
	}

	void OnPlayerEnter(Dispatcher sender)
	{
		this.playerInside = true;
		TimeControl.StartPhysicsCoroutine(ref updateCoro, gameObject);
	}

	void OnPlayerExit(Dispatcher sender)
	{
		this.playerInside = false;
	}
}
