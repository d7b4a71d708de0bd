/*
 * Declares the option enums shared by the deformation scripts, plus one struct grouping context
 * values. No enum here sets explicit values, so each member's integer is its declaration position
 * counting from zero, and inserting or reordering members shifts any value already stored as an
 * integer.
 */
using UnityEngine;

public enum MegaHoseType
{
	Round,
	Rectangle,
	DSection,
}

public enum MegaHoseSmooth
{
	SMOOTHALL,
	SMOOTHNONE,
	SMOOTHSIDES,
	SMOOTHSEGS,
}

public enum MegaWindType
{
	Planar,
	Spherical,
}
public enum MegaRepeatMode
{
	Loop,
	Clamp,
	PingPong,
}
public enum MegaFallOff
{
	Gauss,
	Linear,
	Point,
}

public enum MegaAxis
{
	X,
	Y,
	Z,
}

/// <summary>
/// None is the last member, value 7, so a default or zeroed MegaAffect reads as X rather than None.
/// </summary>
public enum MegaAffect
{
	X,
	Y,
	Z,
	XY,
	XZ,
	YZ,
	XYZ,
	None
}
public enum MegaDeformType
{
	Old,
	RayCast,
	NearPoint
}

public enum MegaIntegrator
{
	Euler,
	Verlet,
	VerletTimeCorrected,
	MidPoint
}
public enum MegaVolumeType
{
	Box,
	Sphere,
}
public enum MegaRubberType
{
	Custom,
	SoftRubber,
	HardRubber,
	Jelly,
	SoftLatex,
}
public enum MegaMeltMat
{
	Ice,
	Glass,
	Jelly,
	Plastic,
	Custom,
}
public enum MegaWireUnits
{ 
	Meters, 
	Centimeters, 
	Feet, 
	Inches, 
	Yards,
}
public enum MegaWireGizmoType
{
	 Waypoint, 
	 Pole, 
	 Both
}
public enum MegaAlter
{
	Offset,
	Scale,
	Both,
}
public enum MegaBlendAnimMode
{
	Replace,
	Additive,
}
public enum MegaChannel
{
	Red,
	Green,
	Blue,
	Alpha,
}
public enum MegaEffectAxis
{
	X,
	Y,
	XY,
}
public enum MegaHandleType
{
	Position,
	Free,
}
public enum MegaInterpMethod
{
	None,
	Linear,
	Bez,
}
public enum MegaJobType
{
	Modifier,
	FaceNormalCalc,
	VertexNormalCalc,
	FaceTangentCalc,
	VertexTangentCalc,
}
public enum MegaLinkSrc
{
	Position,
	LocalPosition,
	Rotation,
	LocalRotation,
	Scale,
	DotRotation,
	Angle,
	RotationXY,
	RotationXZ,
	RotationYZ,
}
public enum MegaMorphAnimType
{
	Bezier,
	Hermite,
}
public enum MegaNormType
{
	Normals,
	Vertices,
	Average,
}
public enum MegaNormalMethod
{
	Unity,
	Mega,
}
public enum MegaPaintMode
{
	Add,
	Subtract,
	Set,
	Multiply,
}
/// <summary>
/// The first four members line up with MegaChannel, so casting Blue (2) between the two keeps Blue,
/// while None (4) has no MegaChannel match.
/// </summary>
public enum MegaWeightChannel
{
	Red,
	Green,
	Blue,
	Alpha,
	None,
}

/// <summary>
/// Being a struct, a copy duplicates these fields but still refers to the same mod and go objects.
/// </summary>
public struct MegaModContext
{
	public MegaBox3			bbox;
	public Vector3			Offset;
	public MegaModifiers	mod;
	public GameObject		go;
}
