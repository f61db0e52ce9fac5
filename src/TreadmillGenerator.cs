using System.Collections;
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

    Cordy player
    {
        get { return Cordy.Inst; }
    }

    // The treadmill on the path whose trigger holds the point, if any.
    public static TreadmillGenerator InstanceAtPoint(Vector3 point, Parametric path)
    {
        foreach (var gen in FindObjectsOfType<TreadmillGenerator>())
        {
            var trigger = gen.GetComponent<Collider>();
            if (gen.parametricSpeedHint == path && trigger != null && trigger.bounds.Contains(point))
                return gen;
        }
        return null;
    }

    // Each physics step while the player is inside (and, with requireGrounded, on the ground) and not
    // paused, ratio runs along the path at speedFactor units a second (at least minimumSpeed), or
    // toward the start or the end at slideSpeedFactor while sliding, and the player moves with it.
    // Without wrapAround it stops at an end and reports reaching it. The player is let go on leaving.
    IEnumerator UpdateTreadmill()
    {
        Parametric path = parametricSpeedHint;
        while (playerInside || permaSlide)
        {
            if (!paused && (!requireGrounded || player.groundedSurface != null))
            {
                float speed = slideToStart ? -slideSpeedFactor : slideToEnd ? slideSpeedFactor : Mathf.Max(speedFactor * speedFactorMultiplier, minimumSpeed);
                float du = speed * Time.fixedDeltaTime / path.arcLength;
                float prev = ratio;
                ratio = wrapAround ? ratio + du - Mathf.Floor(ratio + du) : Mathf.Clamp01(ratio + du);
                Vector3 pos, deriv;
                path.GetPositionAndDerivAt(prev, out pos, out deriv);
                player.transform.position += deriv * (wrapAround ? du : ratio - prev);
                player.involuntaryParametric = path;
                player.involuntaryParametricUV = ratio;
                if (ratio == 1 && prev < 1)
                    onReachEnd(this);
                else if (ratio == 0 && prev > 0)
                    onReachStart(this);
            }
            yield return null;
        }
        if (player.involuntaryParametric == path)
            player.involuntaryParametric = null;
    }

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
				Vector3 pos, deriv;

				if (player.groundedSurface.Locate(player.transform.position, out pos, out deriv)
					&& Vector3.Dot(player.up, deriv) < 0.9999f)
				{
					ratio = 1 - ratio;
				}
			}
		}

		var trigger = gameObject.GetComponent <PlayerTrigger >();
		trigger.enabled = true;
		trigger.onPlayerEnter = OnPlayerEnter;
		trigger.onPlayerExit = OnPlayerExit;
		
		playerInside = false;
	}

	void OnPlayerEnter(Dispatcher sender)
	{
		this.playerInside = true;
		TimeControl.StartPhysicsCoroutine(ref updateCoro, gameObject, UpdateTreadmill());
	}

	void OnPlayerExit(Dispatcher sender)
	{
		this.playerInside = false;
	}
}
