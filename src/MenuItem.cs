/// <summary>
/// Internal menu entry contract exposing only a boolean IsValid check.
/// </summary>
interface MenuItem
{
	bool IsValid();
}
