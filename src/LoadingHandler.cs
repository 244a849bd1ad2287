using UnityEngine;

/// <summary>
/// The loading screen's state: isLoading is set while a loading screen covers the room, and the
/// room's lights wait until it is cleared.
/// </summary>
public class LoadingHandler : SingletonMono<LoadingHandler>
{
    public bool isLoading;
}
