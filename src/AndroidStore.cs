/// <summary>
/// Names the Android store a build targets: Google or Amazon.
/// </summary>
public enum AndroidStore
{
    Google,
    Amazon
}
