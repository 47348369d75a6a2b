/// <summary>
/// Callback signatures for Jetpad session events and for Jetpad request results.
/// </summary>
public delegate void JetpadEventHandler(object sender, object data);

public delegate void JetpadRequestHandler(JetpadRequest sender, object data);
