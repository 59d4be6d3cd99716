using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : Play
{
	static PathFollower Hero(string name) { return GameObject.Find(name).GetComponent<PathFollower>(); }
	static MoveAnimationChar Walk(PathFollower hero) { return hero.transform.Cast<Transform>().First().GetComponent<MoveAnimationChar>(); }
	static Vector2 At(string name) { return GameObject.Find(name).transform.position; }
	static T Used<T>(Location loc, string name, Vector3 at) where T : Component, new()
	{
		T t = Scenes.Fill(Scenes.Make<T>(name, loc.root.transform, at), loc);
		t.tag = "Used";
		t.gameObject.AddComponent<Collider2D>();
		return t;
	}

	[Fact]
	public void J9_TapsTalkWalkHideAndSkip()
	{
		Location loc = Scenes.Location("Hutor");
		SimpleTalk well = Used<SimpleTalk>(loc, "Well", new Vector3(6, 1));
		well.gameObject.AddComponent<PoinOnUsedObject>().WalkPoint = Scenes.Make<Transform>("WellPoint", well.transform, new Vector3(5, -3));
		Enter("Gadukino", "Hutor");
		Vector2 petka = At("Petka"), vich = At("Vich");
		Star.Eyes();
		Tap(new Vector2(3, -1));
		Engine.Run(0.5f);
		Assert.Equal(petka, At("Petka"));
		Star.Vich();
		Tap(new Vector2(3, -1));
		Engine.Run(0.2f);
		Assert.Equal(petka, At("Petka"));
		Assert.NotEqual(vich, At("Vich"));
		Star.Walk();
		Tap(new Vector2(3, 3));
		Engine.Run(0.2f);
		Assert.NotEqual(petka, petka = At("Petka"));
		Star.Talk();
		Tap(new Vector2(6, 1));
		Engine.Run(0.2f);
		Assert.Equal("SimpleTalk.talk", Clip);
		Assert.Equal(petka, At("Petka"));
		Star.ShowZveda(true);
		Tap(new Vector2(30, 30));
		Assert.False(Star.Zvezda.activeSelf);
		Assert.False(Voice.isPlaying);
		Star.Walk();
		Tap(new Vector2(6, 1));
		Assert.Equal("SimpleTalk.walk", Clip);
		Talk();
		Engine.Run(3);
		Assert.Equal(new Vector2(5, -3), At("Petka"));
		Assert.Equal(new Vector2(5, -3), At("Vich"));
		GameObject back = Scenes.Make<Collider2D>("CaseBack", Star.CaseOpen.transform, new Vector3(0, 20)).gameObject;
		back.tag = "UI";
		Star.Case();
		Star.ShowZveda(true);
		Tap(new Vector2(0, 30));
		Assert.True(Star.Zvezda.activeSelf);
		Tap(new Vector2(0, 20));
		Assert.False(Star.Zvezda.activeSelf || Star.CaseOpen.activeSelf);
		Singleton<ScrollWiew>.GetSingleton().SkipFrame.AddComponent<Collider2D>();
		Star.Case();
		Singleton<ScrollWiew>.GetSingleton().FakeUseItem();
		Engine.Step();
		Tap(new Vector2(0, 0));
		Assert.False(Singleton<ScrollWiew>.GetSingleton().SkipFrame.activeSelf);
		Assert.False(Singleton<ScrollWiew>.GetSingleton().audio.isPlaying);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void J10_WalkersFollowAtSpeedWithDepthScaleAndAnimation()
	{
		Scenes.Location("Hutor");
		Enter("Gadukino", "Hutor");
		PathFollower petka = Hero("Petka"), vich = Hero("Vich");
		MoveAnimationChar walk = Walk(petka);
		vich.isSacaleObject = true;
		Engine.Step();
		Assert.Equal(0.7f, vich.transform.localScale.x, 3);
		Assert.Equal(-7, petka.transform.position.z, 3);
		int n = 0;
		petka.Finish = () => n++;
		petka.GoToPoint(new Vector3(4, 3));
		vich.GoToPoint(new Vector3(4, -2));
		Engine.Run(0.5f);
		Assert.Equal(2.5f, Vector2.Distance(petka.transform.position, new Vector2(-2, -2)), 2);
		Assert.Equal(-3 + 0.7f * 2.5f, vich.transform.position.x, 2);
		Assert.Equal("3", walk.animWalkSprite.GetComponent<PackedSprite>().GetCurAnim().name);
		Assert.False(walk.hideMainSprite.activeSelf);
		Engine.Run(1.5f);
		Assert.Equal(new Vector3(4, 3, -2), petka.transform.position);
		petka.GoToPoint(new Vector3(0, 3));
		vich.GoToPoint(new Vector3(4, 3));
		Engine.Run(0.2f);
		Assert.Equal("8", walk.animWalkSprite.GetComponent<PackedSprite>().GetCurAnim().name);
		Engine.Run(1);
		Assert.Equal(1, n);
		petka.Finish = () => n++;
		petka.GoToPoint(new Vector3(-4, 3));
		Engine.Run(0.2f);
		petka.StopFollow();
		Vector3 stop = petka.transform.position;
		Engine.Run(1);
		Assert.Equal(stop, petka.transform.position);
		petka.waitEndMove = true;
		petka.GoToPoint(new Vector3(4, 3));
		Engine.Run(1);
		Assert.Equal(stop, petka.transform.position);
		Assert.Equal(1, n);
		Assert.Equal(0.2f, vich.transform.localScale.x, 3);
		Mover mover = Scenes.Make<Mover>("Mover");
		Input.keys.Add(KeyCode.W);
		Input.keys.Add(KeyCode.A);
		Engine.Run(1);
		Assert.Equal(-5, mover.transform.position.x, 3);
		Assert.Equal(5, mover.transform.position.y, 3);
		Input.keys.Clear();
		Input.keys.Add(KeyCode.S);
		Input.keys.Add(KeyCode.D);
		Engine.Run(1);
		Assert.Equal(0, mover.transform.position.magnitude, 3);
	}

	[Fact]
	public void J11_PetkaOnAnExitSwitchesOrOpensTheMap()
	{
		Location hutor = Scenes.Location("Hutor");
		hutor.Exit("Lenin", new Vector3(8, -3));
		hutor.Exit("Map", new Vector3(-8, -3));
		Scenes.Location("Lenin");
		Enter("Gadukino", "Hutor");
		Star.Walk();
		Tap(new Vector2(-8, -3));
		Assert.True(Engine.RunUntil(() => Star.map.activeSelf, 5));
		Assert.NotNull(GameObject.Find("Hutor(Clone)"));
		Tap(new Vector2(8, -3));
		Assert.True(Engine.RunUntil(() => GameObject.Find("Lenin(Clone)") != null, 8));
		Assert.Null(GameObject.Find("Hutor(Clone)"));
	}

	[Fact]
	public void J12_LocationsSwitchPlaceHeroesAndScroll()
	{
		Scenes.Location("Hutor");
		Location lenin = Scenes.Location("Lenin");
		lenin.Add<DefaultC>();
		lenin.spawns.ArrayPosition = new[] { new SendCharacterPosition.SendPosInfo { locationName = "Hutor", petka = lenin.petka, vich = lenin.vich,
			petkaPoint = Scenes.Make<Transform>("P", lenin.root.transform, new Vector3(7, 1)), vichPoint = Scenes.Make<Transform>("V", lenin.root.transform, new Vector3(6, 1)) } };
		NavigationControler nav = lenin.Add<NavigationControler>();
		nav.navigationMesh = new[] { Scenes.Obj("MeshA", nav.transform), Scenes.Obj("MeshB", nav.transform, false) };
		MoveLocation scroll = Scenes.Make<MoveLocation>("Scroll", lenin.root.transform, new Vector3(3, 1));
		scroll.gameObject.AddComponent<Collider2D>().isTrigger = true;
		scroll.Location = lenin.root;
		scroll.NextMoveLocation = Scenes.Obj("NextScroll", lenin.root.transform, false);
		scroll.petkaAnimWalk = Walk(lenin.petka);
		scroll.vichAnimWalk = Walk(lenin.vich);
		scroll.Xpos = -5;
		scroll.speed = 10;
		Scenes.Fill(scroll, lenin);
		Enter("Gadukino", "Hutor");
		GameObject old = GameObject.Find("Hutor(Clone)");
		MapGadukinoController map = Scenes.Make<MapGadukinoController>("Buttons", Star.map.transform);
		map.buttonArray = new[] { Scenes.Obj("ToHutor", map.transform), Scenes.Obj("ToLenin", map.transform) };
		map.speed = 0.5f;
		map.buttonArray[1].AddComponent<MapWalk>().location = "Lenin";
		Star.ShowMap(true);
		Engine.Run(0.5f);
		Assert.Equal(new[] { true, false }, map.buttonArray.Select(b => b.activeSelf));
		Engine.Run(0.5f);
		Assert.True(map.buttonArray[1].activeSelf);
		Star.Case();
		map.buttonArray[1].GetComponent<MapWalk>().GoToLocation();
		Engine.Step();
		Assert.True(Star.loadingScreen.activeSelf);
		Assert.False(Star.CaseOpen.activeSelf);
		Assert.True(Engine.RunUntil(() => GameObject.Find("Lenin(Clone)") != null, 2));
		Engine.Step();
		Assert.True(old == null);
		Assert.Equal("Hutor", Save.lastLoaction);
		Assert.Equal(new Vector2(7, 1), At("Petka"));
		Assert.Equal(new Vector2(6, 1), At("Vich"));
		Singleton<NavigationControler>.GetSingleton().ChangeNavigationMesh("MeshB");
		Assert.True(GameObject.Find("MeshA") == null && GameObject.Find("MeshB") != null);
		Hero("Petka").GoToPoint(new Vector3(0, 1));
		Assert.True(Engine.RunUntil(() => GameObject.Find("NextScroll") != null, 5));
		Assert.Equal(-5, GameObject.Find("Lenin(Clone)").transform.position.x);
		Assert.Null(GameObject.Find("Scroll"));
		Assert.Equal(ZvezdaState.Walk, Star.stateUI);
		Scenes.Location("Broadway", "BB");
		Enter("BrightonBeach", "Broadway");
		Assert.Empty(Engine.exceptions);
	}
}
