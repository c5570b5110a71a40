/// <summary>
/// Table ids set explicitly: 0 for the ocean table, 1 for the jungle.
/// </summary>
public enum TableID
{
	oceans = 0,
	jungle = 1
}
