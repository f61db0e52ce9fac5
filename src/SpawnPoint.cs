/*
 * Drives the visuals of a spawn point built from a ball_group child that holds a board, a ball and
 * two leg shafts; every method below needs those child paths to exist. OnEnable shows the ball and
 * board and hides the legs. LightUp shows the legs with lit materials when this becomes the active
 * point. MoveOn sets visibility after a respawn. invisible and noLegs decide which parts show.
 */
using UnityEngine;

public class SpawnPoint : ReloadableMonoBehaviour
{
    public Transform[] resetPositionRoots;

    Transform root;

    public bool invisible;
    public bool noLegs;

    public Material litUpMat;

    public Material litUpLegMat;

    bool hideBall;

    void Awake()
    {
        root = transform.Find("ball_group");

        // Replaces the assigned leg material with this spawn point's own copy, which both legs
        // then share.
        litUpLegMat = new Material(litUpLegMat);

	    // hideBall is set when the object's name contains that text.
	    hideBall = gameObject.name.Contains("level157_69");
    }

    public void OnRespawn()
    {
        StopAllCoroutines();
        MoveOn();
    }

    /// <summary>
    /// Stops the old point's coroutines before lighting the new one; either argument may be null.
    /// </summary>
    public static void OnSwitchedActiveSpawnPoint(SpawnPoint oldSpawnPoint, SpawnPoint newSpawnPoint)
    {
        if (oldSpawnPoint != null)
        {
            // Ensure that no other spawn point was set to "active" while the delayed LightUp coroutine is running.
            oldSpawnPoint.StopAllCoroutines();
        }
        if (newSpawnPoint != null)
        {
            newSpawnPoint.LightUp();
        }
    }

    void LightUp()
    {
        StopAllCoroutines();
        
        var board = transform.Find("ball_group/board");
        var ball = transform.Find("ball_group/ball");
        
        var leg1 = transform.Find("ball_group/board/stand1/bar/shaft");
        var leg2 = transform.Find("ball_group/board/stand2/shaft");
        
        leg1.renderer.enabled = true;

        if (!noLegs)
            leg2.renderer.enabled = true;
        
        ball.renderer.enabled = !hideBall;
        
        // Each call gives the board a fresh copy of the lit material.
        board.renderer.material = new Material(litUpMat);
        
        if (!noLegs)
            leg1.renderer.material = litUpLegMat;
        
        leg2.renderer.material = litUpLegMat;
    }

    void MoveOn()
    {
        var board = transform.Find("ball_group/board");
        var ball = transform.Find("ball_group/ball");
        
        var leg1 = transform.Find("ball_group/board/stand1/bar/shaft");
        var leg2 = transform.Find("ball_group/board/stand2/shaft");

        leg1.renderer.enabled = !invisible;
        if (!noLegs)
            leg2.renderer.enabled = !invisible;
        
        // The ball stays shown unless hideBall and invisible are both set.
        ball.renderer.enabled = !hideBall || !invisible;
    }

    /// <summary>
    /// Sets the lit materials without copying the board material.
    /// </summary>
    void FinalizeLightUp(Transform board, Transform leg1, Transform leg2)
    {
        board.renderer.material = litUpMat;
            
        if (!noLegs)
            leg1.renderer.material = litUpLegMat;
        
        leg2.renderer.material = litUpLegMat;
    }

    void OnEnable()
    {
        var board = transform.Find("ball_group/board");
        var ball = transform.Find("ball_group/ball");

        var leg1 = transform.Find("ball_group/board/stand1/bar/shaft");
        var leg2 = transform.Find("ball_group/board/stand2/shaft");

        ball.renderer.enabled = !hideBall;
        board.renderer.enabled = !invisible;
        leg1.renderer.enabled = false;
        leg2.renderer.enabled = false;
    }
}
