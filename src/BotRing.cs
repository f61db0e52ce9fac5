/*
 * Lights or dims a bot ring's screen, edge and sonar renderers to match the globally selected bot
 * ring state. A polling coroutine checks BotLogicMgr every 0.1 seconds for the ring's botType.
 * When the state is that type's Attached value, it swaps in the light-up materials and shows the
 * sonar; otherwise it restores the original materials and hides the sonar. Awake captures the
 * originals, Start launches the loop, and OnEnable can launch it again on a later enable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// This script should be placed on a root node parent for a bot ring, and the script
/// will automatically activate it if any of its child bots is currently selected.
/// </summary>

public class BotRing : ReloadableMonoBehaviour
{
	private const float updateInterval = 0.1f;
	
	Transform root;
	
	/// <summary>
	/// None leaves the renderers untouched, and each other value pairs with one Attached state.
	/// </summary>
	public enum BotType { None = 0, Volt, Smash, Magnet, Copter }
	public BotType botType;
	public Material lightUpScreenMat;
	public Renderer screenRenderer;
	/// <summary>
	/// The unlit materials are read through renderer.material, which gives each renderer its own
	/// instance, so swapping back restores those instances.
	/// </summary>
	Material unlitScreenMat;
	public Material lightUpEdgeMat;
	public Renderer edgeRenderer;
	Material unlitEdgeMat;
	public Material lightUpSonarMat;
	public Renderer sonarRenderer;
	Material unlitSonarMat;
	
	CoroutineHandle updateCoro;
	bool isAttachedToCordy;
	/// <summary>
	/// Cleared by the first OnEnable, which comes before Start; each later enable starts the loop
	/// again, as deactivating the object stops it.
	/// </summary>
	bool firstUpdateAfterEnable;
	
	void Awake () 
	{
		root = transform.root;
		unlitScreenMat = screenRenderer.material;
		unlitEdgeMat = edgeRenderer.material;
		unlitSonarMat = sonarRenderer.material;
	}
	
	void Start()
	{
		// Start runs after the first OnEnable, which sees a null handle and only clears this flag.
		updateCoro = this.DoCoroutine(IE_Update);
	}
	
	void OnEnable()
	{
		// A non-null handle means Start has already run.
		if(updateCoro != null && !firstUpdateAfterEnable)
		{
			updateCoro = this.DoCoroutine(IE_Update);
		} else {
			firstUpdateAfterEnable = false;
		}
	}
	
	IEnumerator IE_Update()
	{
		while(true)
		{
			isAttachedToCordy = false;
			// Read once per pass and shared by every case below.
			BotLogicMgr.BotRingState state = BotLogicMgr.GetSelectedBotRingState();
			switch(botType)
			{
				case BotRing.BotType.None:
					break;
				case BotRing.BotType.Volt:
					if(state == BotLogicMgr.BotRingState.VoltAttached)
					{
						{
							// Assigning sharedMaterial swaps materials without creating new
							// instances.
							screenRenderer.sharedMaterial = lightUpScreenMat;
							edgeRenderer.sharedMaterial = lightUpEdgeMat;
							sonarRenderer.sharedMaterial = lightUpSonarMat;
							sonarRenderer.enabled = true;
						}
					}
					else
					{
						{
							// Any other state, including another bot's, returns this ring to its
							// captured unlit materials.
							screenRenderer.sharedMaterial = unlitScreenMat;
							edgeRenderer.sharedMaterial = unlitEdgeMat;
							sonarRenderer.sharedMaterial = unlitSonarMat;
							sonarRenderer.enabled = false;
						}
					}
					break;
				case BotRing.BotType.Smash:
					if(state == BotLogicMgr.BotRingState.SmashAttached)
					{
						{
							screenRenderer.sharedMaterial = lightUpScreenMat;
							edgeRenderer.sharedMaterial = lightUpEdgeMat;
							sonarRenderer.sharedMaterial = lightUpSonarMat;
							sonarRenderer.enabled = true;
						}
					}
					else
					{
						{
							screenRenderer.sharedMaterial = unlitScreenMat;
							edgeRenderer.sharedMaterial = unlitEdgeMat;
							sonarRenderer.sharedMaterial = unlitSonarMat;
							sonarRenderer.enabled = false;
						}
					}
					break;
				case BotRing.BotType.Magnet:
					if(state == BotLogicMgr.BotRingState.MagnetAttached)
					{
						{
							screenRenderer.sharedMaterial = lightUpScreenMat;
							edgeRenderer.sharedMaterial = lightUpEdgeMat;
							sonarRenderer.sharedMaterial = lightUpSonarMat;
							sonarRenderer.enabled = true;
						}
					}
					else
					{
						{
							screenRenderer.sharedMaterial = unlitScreenMat;
							edgeRenderer.sharedMaterial = unlitEdgeMat;
							sonarRenderer.sharedMaterial = unlitSonarMat;
							sonarRenderer.enabled = false;
						}
					}
					break;
				case BotRing.BotType.Copter:
					if(state == BotLogicMgr.BotRingState.CopterAttached)
					{
						{
							screenRenderer.sharedMaterial = lightUpScreenMat;
							edgeRenderer.sharedMaterial = lightUpEdgeMat;
							sonarRenderer.sharedMaterial = lightUpSonarMat;
							sonarRenderer.enabled = true;
						}
					}
					else
					{
						{
							screenRenderer.sharedMaterial = unlitScreenMat;
							edgeRenderer.sharedMaterial = unlitEdgeMat;
							sonarRenderer.sharedMaterial = unlitSonarMat;
							sonarRenderer.enabled = false;
						}
					}
					break;
				default:
					break;
			}
			// Between polls the ring keeps its last look, so a change can show up to 0.1 s late.
			yield return new WaitForSeconds(updateInterval);
		}
	}
}
