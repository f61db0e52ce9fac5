/*
 * Binds a float source to sink methods named in the inspector. Awake turns each target and method
 * name into a delegate through Dispatcher.MakeSetter and combines the sinks into one multicast
 * setter. While isActive, each Update sends source × scale + offset to every sink, but only when
 * the result differs from the last one, unless forceUpdateEveryFrame is set.
 */
using System;
using UnityEngine;

[AddComponentMenu("Signals/Signal Binding")]

public class Signal : ReloadableMonoBehaviour
{
    public bool isActive = false;

    public bool forceUpdateEveryFrame = false;

    public float scale = 1.0f;
    
    public float offset = 0.0f;
    
    private float mPrevValue = 0.0f;
	
	public static bool showSignals = false;

	#region Utility classes
	public delegate void Setter(float u);
	public delegate float Getter();

	[System.Serializable]
	public class SerializedCallback
	{
		public GameObject target;
		public string methodName;

        public SerializedCallback()
        {
        }
	}

	#endregion
	
	

	public SerializedCallback source;
	public SerializedCallback[] sinks;

    public Getter getSource;
    Setter sinkSetters;

	/// <summary>
	/// Starts as an empty delegate, so with no usable sinks Update calls a no-op.
	/// </summary>
	public event Setter setSink = delegate {};
	
	public void Activate(Dispatcher d)
	{
		isActive = true;
	}
	
	public void Deactivate(Dispatcher d)
	{
		isActive = false;
	}

	void Awake()
	{
		getSource = (Getter)(Dispatcher.MakeSetter(source.target, source.methodName));
		
		foreach (var sink in sinks)
		{
            var target = sink.target;

            // A sink with no target is logged and left out of the combined setter.
            if (target == null)
            {
                Debug.Log("Warning: Signal 1 has sink with null target.");
                continue;
            }

			var methodName = sink.methodName;
			var generated = Dispatcher.MakeSetter(target, methodName);
			sinkSetters = (Setter)Delegate.Combine(sinkSetters, (Setter)generated);
		}
		
		if (sinkSetters != null)
		{
			setSink = sinkSetters;
		}
		
		// Runs one Update pass now, then records the raw, unscaled source reading as the previous
		// value.
		Update();
		mPrevValue = getSource();
	}

	void Update ()
	{
		if (isActive)
		{
			// For example, source 0.25 with scale 2 and offset 0.5 gives 1.0.
			var value = getSource() * scale + offset;

			if (forceUpdateEveryFrame || value != mPrevValue)
			{
				setSink(value);
			}

			mPrevValue = value;
		}
	}
}

public class NotSignal : System.Attribute {};
