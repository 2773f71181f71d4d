/*
 * Clicks the product box, poster and cat in a room saved with product 1004, checking the native
 * call, the opened URL and the cat's sprite.
 */
using UnityEngine;
using Xunit;

public class ClickTests : Scene
{
	[Fact]
	public void TheProductBoxAndPosterAnswerClicksAndTheCatTakesAPose ()
	{
		PlayerPrefs.SetInt ("ProductBox1", 1004);
		Room ();
		output.GetStringBuilder ().Clear ();
		Host.Click ("ProductBox");
		Host.Click ("poster");
		Assert.Contains ("native: OpenProductView [{\"ItemId\":1004}]", output.ToString ());
		Assert.Contains ("url: http://tomie-app.example/poster/sample.html", output.ToString ());
		Assert.StartsWith ("Cat", GameObject.Find ("cat").GetComponent<SpriteRenderer> ().sprite.name);
	}
}
