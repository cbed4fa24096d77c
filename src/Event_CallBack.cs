/// <summary>
/// Listener of an EventManager event; sender is what DispatchEvent was given.
/// </summary>
public delegate void Event_CallBack(object sender);
