/*
 * Request and response Mirror messages, each pairing a scene number with a ready flag.
 */
using Mirror;
public struct SceneRequestMessage : NetworkMessage
{
    public int requestedScene; 
    public bool isReady;
}
public struct SceneResponseMessage : NetworkMessage
{
    public int currentScene;
    public bool isReady;
}
