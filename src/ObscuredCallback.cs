public delegate void ActivatorCallback();
