/*
 * Triggering this hotspot action does nothing, because Trigger has an empty body.
 */
using UnityEngine;

public class BedsideTableExamine : HotspotAction
{
	public override void Trigger()
	{
	}
}
