/// <summary>
/// Scene names by default order: SceneMain is 0, SceneJungle is 1.
/// </summary>
public enum Scenes
{
	SceneMain,
	SceneJungle
}
