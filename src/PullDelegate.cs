/// <summary>
/// Callback given a flag and an IPuller, matching the signature of IPullable.EnablePull.
/// </summary>
public delegate void PullDelegate(bool flag, IPuller puller);
