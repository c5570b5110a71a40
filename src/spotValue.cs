// A spot that gives a prize: cast to a prize id (1..10).
public enum spotValue
{
	prize = 1
}
