/// <summary>
/// Holds a float stamp and an int count, both starting at zero.
/// </summary>
public class mMultiSpawnBlitz  {
    public float lastStamp = 0;
    public int count = 0;
}
