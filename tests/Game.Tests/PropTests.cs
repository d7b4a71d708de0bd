/*
 * Builds a scene with a bedside drawer, a bent blind and the blind's two sound effects, then plays
 * Props.txt. It checks that the open sound plays at once and that, after 1.5 seconds, the drawer
 * sits at x 0.55 and the blind's bend gizmo at y -1.5.
 */
using UnityEngine;
using Xunit;

// Props that act on the messages a conversation broadcasts.
public class PropTests
{
	[Fact]
	public void BroadcastMessageNodesOpenTheDrawerAndBendTheBlindOpenToItsSound()
	{
		Transform Drawer = null;
		MegaBend Blind = null;
		AudioSource Swish = null;
		Stage.NewGame(() =>
		{
			Drawer = new GameObject("BedsideDrawer", typeof(BedsideDrawer)).transform;
			Blind = new GameObject("Blind", typeof(MegaBend), typeof(ApartmentBlind)).GetComponent<MegaBend>();
			Swish = AudioTests.Effect("sfx_BlindsOpen", 1f);
			AudioTests.Effect("sfx_BlindsClose", 1f);
		});
		CharacterTests.Play("Props.txt");
		Assert.True(Swish.isPlaying);
		Program.Frames(1.5f);
		Assert.Equal(new Vector3(0.55f, 0, 0), Drawer.position);
		Assert.Equal(new Vector3(0, -1.5f, 0), Blind.gizmoPos);
	}
}
