/// <summary>
/// Four shape styles, and Fill is zero and therefore the default.
/// </summary>
public enum MeshShapeType
{
	Fill,
	Tube,
	Box,
	Ribbon,
}
