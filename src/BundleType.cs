/// <summary>
/// Bundle kinds, named as they stand; default values 0, 1 and 2.
/// </summary>
public enum BundleType { iBundle, eBundle, bBundle }
