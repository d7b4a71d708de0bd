/// <summary>
/// Two image format options, and Tga is the zero default.
/// </summary>
public enum IMGFormat
{
	Tga,
	Jpg,
}
