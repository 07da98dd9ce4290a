/// <summary>
/// Two recipe list kinds: Normal and Cook.
/// </summary>
public enum RecipeList
{
	Normal,
	Cook
}
