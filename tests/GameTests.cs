/*
 * Each test builds a scene with Play.Load and drives it with Play.Command or single Engine.Step
 * calls. It then reads state through FindObjectsOfType and the singletons, and searches Output for
 * lines the stubs log, such as "Played Jump". Templates are copied with Object.Instantiate and
 * placed by hand, so the ball at the origin touches them on the next frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests : Scene {
	/// <summary>
	/// These look up the current scene on every access, so after a reload they give the new scene's
	/// objects.
	/// </summary>
	PlayerController ball { get { return Object.FindObjectOfType<PlayerController> (); } }
	PlatformGenerator generator { get { return Object.FindObjectOfType<PlatformGenerator> (); } }
	ObjectPooler pool { get { return Object.FindObjectOfType<ObjectPooler> (); } }

	[Fact]
	public void TapMakesTheBallJump () {
		Play.Load (1);
		Rigidbody2D body = ball.GetComponent<Rigidbody2D> ();
		Assert.Equal (0, body.gravityScale);
		Play.Command ("tap");
		Assert.Equal (1, body.gravityScale);
		Assert.Equal (5, body.velocity.y);
		Assert.Contains ("Played Jump", Output);
	}

	[Fact]
	public void PlatformsAreGeneratedAheadAndRecycledBelowTheCamera () {
		Play.Load (1);
		// 0.1 s is 5 frames of 0.02 s.
		Play.Command ("wait 0.1");
		PlatformDestroyer[] made = Object.FindObjectsOfType<PlatformDestroyer> ();
		Assert.True (made.Length >= 2);
		Assert.All (made, platform => Assert.True (platform.transform.position.y > 0));
		Assert.Equal (made.Length, Object.FindObjectsOfType<StarController> ().Length);

		// With the body stopped, the ball stays at y 40. The camera and generator follow it, so
		// the camera sits 6 above the ball.
		ball.GetComponent<Rigidbody2D> ().simulated = false;
		ball.transform.position = new Vector3 (0, 40, 0);
		Play.Command ("wait 0.5");
		// 40 - 6 = 34: no platform remains below that line.
		Assert.All (Object.FindObjectsOfType<PlatformDestroyer> (), platform => Assert.True (platform.transform.position.y >= 34));
		// The generation point has moved past the generator's height of 40 + 6.
		Assert.True (generator.pointGenerator.position.y > 46);
		Assert.NotEmpty (Object.FindObjectsOfType<ChangeColor> ());
	}

	[Fact]
	public void HarderPlatformsAreDrawnAsTheScoreGrows () {
		Play.Load (1);
		foreach (PlatformDestroyer platform in Object.FindObjectsOfType<PlatformDestroyer> ())
			platform.gameObject.SetActive (false);
		// Copies are named "NAME(Clone)", so these are the clone names of templates 0 to 9, Circle
		// through Triangle_Circle.
		string[] easy = pool.poolObjects.Take (10).Select (prefab => prefab.name + "(Clone)").ToArray ();
		Assert.All (Enumerable.Range (0, 50), i => Assert.Contains (pool.getPoolObject ().name, easy));
		GameController.Instance.AddScore (11);
		// After the score reaches 11, at least one of 50 draws comes from templates 10 to 14.
		Assert.Contains (Enumerable.Range (0, 50), i => !easy.Contains (pool.getPoolObject ().name));
	}

	[Fact]
	public void LineSegmentsSlideAndWrap () {
		Play.Load (1);
		GameObject line = Object.Instantiate (pool.poolObjects.First (prefab => prefab.name == "Line"));
		line.transform.position = new Vector3 (0, 100, 0);
		// Segments are added in order, so the last one under the copy is the fourth, at local x 2.
		Transform last = Object.FindObjectsOfType<LinePlatform> ().Last (segment => segment.transform.parent == line.transform).transform;
		Play.Command ("wait 0.5");
		// In 0.5 s (25 frames) the segment moves from 2 to 2.75. In 0.2 s more it passes the
		// span's end at 3 and reappears left of -4.
		Assert.Equal (2.75f, last.localPosition.x, 3);
		Play.Command ("wait 0.2");
		Assert.True (last.localPosition.x < -4);
	}

	[Fact]
	public void ColourItemRecoloursTheBallWhichPassesOnlyItsOwnColour () {
		Play.Load (1);
		// The copy is a root at the template's position (0, 0), so it overlaps the ball and
		// triggers on the next Step.
		GameObject item = Object.Instantiate (generator.changeColorItems [0]);
		Engine.Step ();
		int colour = ball.colorState;
		Assert.Contains (colour, new[] { 1, 2 });
		GameObject[] variants = { ball.player1, ball.player2, ball.player3, ball.player4 };
		// Exactly one variant is active, the one for the new colour: colour 2 shows player2.
		Assert.Equal (new[] { colour - 1 }, Enumerable.Range (0, 4).Where (i => variants [i].activeSelf));
		Assert.False (item.activeSelf);
		Assert.Contains ("Played Color", Output);

		// The "Circle" prefab's segments at x -4, -2, 0, 2 are colours 1 to 4.
		GameObject circle = Object.Instantiate (pool.poolObjects [0]);
		// A segment of colour c sits at local x -4 + 2(c - 1). This offset puts it at world x 0
		// under the ball. With colour 2 the platform goes to x 2, and colour 2's segment lands at
		// 0. Neighbours 2 away do not overlap the 0.5-wide ball.
		circle.transform.position = new Vector3 (4 - 2 * (colour - 1), 0, 0);
		Engine.Step ();
		Assert.True (ball.GetComponent<Rigidbody2D> ().simulated);
		// Shifting by -2 brings the next colour under the ball, so the ball stops.
		circle.transform.position -= new Vector3 (2, 0, 0);
		Engine.Step ();
		Assert.False (ball.GetComponent<Rigidbody2D> ().simulated);
	}

	[Fact]
	public void TouchedStarScoresAndBecomesTheRespawnPoint () {
		Play.Load (1);
		GameObject star = Object.Instantiate (generator.star);
		// 0.2 is within the two 0.5 boxes' half-sizes, so the star touches the ball.
		star.transform.position = new Vector3 (0, 0.2f, 0);
		Engine.Step ();
		GameController game = GameController.Instance;
		Assert.Equal (1, game.GetScore ());
		Assert.Equal ("1", game.scoreText.text);
		Text effect = Object.FindObjectsOfType<Text> ().Single (text => text.gameObject.name == "ScoreEffect(Clone)");
		Assert.Equal ("+1", effect.text);
		Assert.Equal (0.2f, effect.transform.position.y);
		Assert.True (game.starParticle.isPlaying);
		Assert.Equal (0.2f, game.starParticle.transform.position.y);
		Assert.Equal (0.2f, game.posRespawn.y);
		Assert.False (star.activeSelf);
		Assert.Contains ("Played Star", Output);
	}

	[Fact]
	public void RunsEndStoresStarsAndTheModesBestThenGoesHome () {
		// CurrentMode 2 selects "Bestscore2", so "Bestscore1" must stay at 10.
		PlayerPrefs.SetInt ("Stars", 5);
		PlayerPrefs.SetInt ("CurrentMode", 2);
		PlayerPrefs.SetInt ("Bestscore1", 10);
		PlayerPrefs.SetInt ("Bestscore2", 1);
		Play.Load (2);
		GameController.Instance.AddScore (3);
		// The ball is put on the floor at y -4. If that step already ended the run, the explicit
		// PlayerDie finds the body stopped and adds nothing. Either way, Stars is 5 + 3 = 8.
		ball.transform.position = new Vector3 (0, -4, 0);
		Engine.Step ();
		GameController.Instance.PlayerDie ();
		Assert.Equal (8, PlayerPrefs.GetInt ("Stars"));
		Assert.Equal (3, PlayerPrefs.GetInt ("Bestscore2"));
		Assert.Equal (10, PlayerPrefs.GetInt ("Bestscore1"));
		// The fade delays Home past 0.6 s, and Home loads by 0.7 s.
		Play.Command ("wait 0.6");
		Assert.DoesNotContain ("Scene 0 loaded", Output);
		Play.Command ("wait 0.1");
		Assert.Contains ("Scene 0 loaded", Output);

		// A fresh run scores 0, which is not above 3, so the best stays.
		Play.Load (2);
		GameController.Instance.PlayerDie ();
		Assert.Equal (3, PlayerPrefs.GetInt ("Bestscore2"));
	}

	[Fact]
	public void ShadowTrailsTheBallInDarkness () {
		Play.Load (2);
		Play.Command ("tap");
		Play.Command ("wait 0.2");
		Transform shadow = Object.FindObjectOfType<ShadowController> ().transform;
		// After a tap and 10 frames, the shadow stays 0.4 above the ball.
		Assert.Equal (ball.transform.position.y + 0.4f, shadow.position.y);
		Assert.True (shadow.position.y > 0.5f);
	}
}
