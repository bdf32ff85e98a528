/*
 * Builds the game's whole object hierarchy in code and gives it path lookup by name. Load first
 * creates pooled templates under an inactive "Prefabs" holder. It then makes templates that are
 * copied but not pooled, followed by the camera, player, control and managers, and finally every
 * menu section under the "UI" object. Make is the one place objects are created: an object without
 * a parent starts inactive and is added to roots. The end of Load activates all roots except the
 * holder and a few cameras and scene objects. Set assigns public fields by reflection, which lets
 * one setup step serve several component types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	/// <summary>
	/// Holds every parentless object Make creates, in creation order. Find searches it, and Program
	/// walks it for "screen".
	/// </summary>
	public static readonly List<GameObject> roots = new List<GameObject>();
	/// <summary>
	/// Holds every template made by Prefab. At the end of Load they are handed to PoolMaster as a
	/// single pool.
	/// </summary>
	static readonly List<GameObject> pooled = new List<GameObject>();
	/// <summary>
	/// holder is the parent for all templates. ui is the StoreGeneral transform that Sec places
	/// sections under, so it must be assigned before the first section is made.
	/// </summary>
	static Transform holder, ui;

	public static GameObject Find(string path)
	{
		// Splits at the first slash only: "UI/home/mes/title" gives "UI" and "home/mes/title". The
		// second part goes to Transform.Find, which accepts a multi-level path.
		string[] p = path.Split(new[] { '/' }, 2);
		// If several roots share a name, the first one created wins. Null entries are skipped.
		GameObject r = roots.Find(g => g != null && g.name == p[0]);
		// A path with no slash returns the root itself, even when that root is inactive.
		if (r == null || p.Length == 1) return r;
		Transform t = r.transform.Find(p[1]);
		return t == null ? null : t.gameObject;
	}

	static GameObject Make(string name, Transform parent, params Type[] comps)
	{
		var go = new GameObject(name);
		// A child keeps its local values when parented. A parentless object stays inactive until
		// the last step of Load decides whether it is shown.
		if (parent) go.transform.SetParent(parent, false); else { go.SetActive(false); roots.Add(go); }
		foreach (Type t in comps) go.AddComponent(t);
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component { return Make(name, parent, typeof(T)).GetComponent<T>(); }

	/// <summary>
	/// Sections start hidden. Only the objects made with Add under ui, such as the hud, stay
	/// active.
	/// </summary>
	static T Sec<T>(string name) where T : Section { T s = Add<T>(name, ui); s.gameObject.SetActive(false); return s; }

	static GameObject Path(Transform t, string path)
	{
		// Walks each segment of the path, reusing a direct child with that name or creating one.
		// Because of this, "mes/title" and "mes/text" share a single "mes" child.
		foreach (string n in path.Split('/')) t = Enumerable.Range(0, t.childCount).Select(t.GetChild).FirstOrDefault(c => c.name == n) ?? Make(n, t).transform;
		return t.gameObject;
	}

	static void Texts(Component c, string paths, Type type = null)
	{
		// Adds a Text to each space-separated path by default. Passing a type lets the same call
		// add an Image, RectTransform, Button or MissionLabel instead.
		foreach (string p in paths.Split(' ')) Path(c.transform, p).AddComponent(type ?? typeof(Text));
	}

	static void Localized(Component c, string paths, int id)
	{
		// Gives consecutive ids starting from id. The seven options paths starting at 56 get 56 to
		// 62, and the five tutorial messages starting at 72 get 72 to 76.
		foreach (string p in paths.Split(' ')) { Texts(c, p); Path(c.transform, p).AddComponent<LocalizedText>().id = id++; }
	}

	static void Set(GameObject go, string field, object v)
	{
		// Only the first component that has a public field with this name is written. If no
		// component has one, nothing happens, and a value of the wrong type makes SetValue throw.
		foreach (Component c in go.GetComponents<Component>())
			if (c.GetType().GetField(field) != null) { c.GetType().GetField(field).SetValue(c, v); return; }
	}

	static void Languages(Component c)
	{
		// Makes eight language rows, l0 to l7, each with a Text title and an Image check.
		for (int i = 0; i < 8; i++) { Texts(c, "l" + i + "/title"); Texts(c, "l" + i + "/check", typeof(Image)); }
	}

	static Sprite[] Sprites(int n)
	{
		return Enumerable.Range(0, n).Select(i => new Sprite()).ToArray();
	}

	/// <summary>
	/// Red falls from 1 as blue rises, with green fixed at 0.5. For n = 4 this gives (1,.5,0),
	/// (.75,.5,.25), (.5,.5,.5) and (.25,.5,.75).
	/// </summary>
	static Color[] Colors(int n) { return Enumerable.Range(0, n).Select(i => new Color(1f - i / (float)n, .5f, i / (float)n)).ToArray(); }

	static GameObject Prefab(string name, string tag, params Type[] comps)
	{
		// Every template is made inactive under holder and added to pooled. A null tag returns the
		// object with only the listed components. With a tag, the object also gets a trigger
		// CircleCollider2D, a kinematic Rigidbody2D and a SpriteRenderer.
		GameObject go = Make(name, holder, comps);
		go.SetActive(false);
		pooled.Add(go);
		if (tag == null) return go;
		go.tag = tag;
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	static GameObject Fx(string name)
	{
		GameObject go = Prefab(name, null, typeof(ParticleSystem), typeof(DestroyAfter));
		ParticleSystem ps = go.GetComponent<ParticleSystem>();
		ps.loop = false;
		// Each effect plays once for one second and carries DestroyAfter.
		ps.duration = ps.startLifetime = 1f;
		return go;
	}

	public static void Load()
	{
		roots.Clear();
		pooled.Clear();
		holder = Make("Prefabs", null).transform;

		// pool templates
		GameObject hit = Fx("hit"), poof = Fx("poof"), pick = Fx("pick"), debris = Fx("debris"), barFx = Fx("barFX"), pfx = Fx("pinataFX"), pfx2 = Fx("touchFX");
		// These effects are only referenced through the pool, by their names.
		Fx("pufFX"); Fx("runes_party"); Fx("stars_party");
		string[] names = { "soul", "soul2", "soul3", "demonsoul", "goldensoul" };
		// These values run parallel to names: soul is worth 1, soul2 is worth 2 and goldensoul is
		// worth 15.
		int[] values = { 1, 2, 3, 5, 15 };
		for (int i = 0; i < 5; i++) Prefab(names[i], "Soul", typeof(Soul)).GetComponent<Soul>().souls = values[i];
		// This is the soul template that each enemy below receives.
		GameObject demon = pooled.Find(g => g.name == "demonsoul");
		Prefab("pastelin", "Soul", typeof(Pastelin)).GetComponent<Pastelin>().sprites = Sprites(3);
		Prefab("feather", "Powerup", typeof(Feather));
		Prefab("pinataingame", "Powerup", typeof(PinataIngame));
		Prefab("magnet", "Powerup", typeof(PowerUp_Magnetic));
		Prefab("thunder", "Powerup", typeof(PowerUp_Thunder));
		Prefab("wing", "Powerup", typeof(PowerUp_Wings));
		// "pet" does not come from Prefab, so it is not in pooled. It is registered with Resources
		// further down.
		Prefab("box", "Powerup", typeof(Box)).GetComponent<Box>().contents = new[] { "soul2", "soul3", "demonsoul", "goldensoul", "feather", "magnet", "thunder", "wing", "pet" };
		Prefab("puf", "Powerup", typeof(Puf)).GetComponent<Puf>().possibles = Sprites(3);
		// Each kind of brick gets the debris effect as its "destroy" field.
		foreach (var b in new[] { ("brick", typeof(Brick)), ("megabrick", typeof(MegaBrick)), ("springbrick", typeof(BrickSpring)), ("megaspringbrick", typeof(MegaBrickSpring)), ("firebrick", typeof(BrickRotate)) })
			Set(Prefab(b.Item1, "Brick", b.Item2), "destroy", debris);
		GameObject ball = Prefab("fireball", "Projectile", typeof(FireBall));
		// The four enemy types share this setup because Set skips any field a type does not
		// declare.
		foreach (var e in new[] { ("mummy", typeof(Enemy)), ("gargoyle", typeof(Enemy_Gargoyle)), ("elemental", typeof(Enemy_HShot)), ("succubus", typeof(Enemy_Follower)) })
		{
			GameObject g = Prefab(e.Item1, "Enemy", e.Item2);
			Set(g, "frames", Sprites(5));
			Set(g, "soul", demon);
			Set(g, "ball", ball);
			// This is a second trigger collider, separate from the one Prefab adds, with radius 1.
			CircleCollider2D happy = g.AddComponent<CircleCollider2D>();
			happy.isTrigger = true;
			happy.radius = 1f;
			Set(g, "happyTrigger", happy);
		}
		// Only the gargoyle's type is set. The other enemies keep their default.
		Set(pooled.Find(g => g.name == "gargoyle"), "type", Enemy.EnemyType.Gargoyle);
		GameObject portal = Prefab("portal", "Portal", typeof(Portal));
		// GetComponent returns the collider that Prefab added, so this widens the portal's
		// trigger.
		portal.GetComponent<CircleCollider2D>().radius = 3.5f;
		foreach (string n in new[] { "player", "satan", "fire", "fire2" }) Make(n, portal.transform, typeof(SpriteRenderer));
		Set(Prefab("recordbar", "Bar", typeof(RecordBar)), "destroy", barFx);
		MiniCombo mc = Prefab("minicombo", null, typeof(MiniCombo)).GetComponent<MiniCombo>();
		mc.sprites1 = Sprites(12); mc.sprites2 = Sprites(12); mc.sprites3 = Sprites(12);
		foreach (string n in new[] { "0", "1", "p" }) Make(n, mc.transform, typeof(SpriteRenderer));
		GameObject[] items = new[] { 1, 5, 25 }.Select(v => Prefab("star" + v, null, typeof(PinataItem), typeof(Rigidbody2D), typeof(SpriteRenderer))).ToArray();
		// The star1, star5 and star25 items are worth 1, 5 and 25.
		for (int i = 0; i < 3; i++) items[i].GetComponent<PinataItem>().value = new[] { 1, 5, 25 }[i];
		GameObject rune = Prefab("rune", null, typeof(PinataItem), typeof(Rigidbody2D), typeof(SpriteRenderer));
		rune.GetComponent<PinataItem>().feather = true;

		// instantiated templates
		GameObject pet = Make("pet", holder, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Pet));
		// These objects sit under the inactive holder but outside the pool.
		pet.tag = "Pet";
		pet.GetComponent<Pet>().possiblePets = Sprites(8);
		// Registers the pet template under the name "pet".
		Resources.Register("pet", pet);
		GameObject bolt = Make("bolt", holder, typeof(ParticleSystem));
		GameObject[] eggs = Enumerable.Range(0, 8).Select(i => Make("egg" + i, holder, typeof(PinataItem), typeof(Rigidbody2D), typeof(SpriteRenderer))).ToArray();
		foreach (GameObject g in eggs) g.GetComponent<PinataItem>().egg = true;
		SkillButton skill = Add<SkillButton>("skill", holder);
		skill.textColors = Colors(3);
		Texts(skill, "name description description_locked buy/text");
		Texts(skill, "buy/rune buy/star", typeof(Image));
		Texts(skill, "confirm", typeof(RectTransform));
		PowerupLabel plabel = Add<PowerupLabel>("powerup", holder);
		plabel.textColors = Colors(4);
		Texts(plabel, "name description");
		Texts(plabel, "use check", typeof(RectTransform));
		MissionLabel mlabel = Add<MissionLabel>("mission", holder);
		Texts(mlabel, "name description");

		// scene
		GameObject rig = Make("Camera", null);
		// The camera rig sits at z = -10. Its child is tagged MainCamera, and that tag is how
		// Camera.main finds it for Program's "touch" command.
		rig.transform.position = new Vector3(0, 0, -10);
		Make("Main Camera", rig.transform, typeof(Camera), typeof(Shake)).tag = "MainCamera";
		Audio audio = Add<Audio>("Audio", null);
		PoolMaster pm = Add<PoolMaster>("PoolMaster", null);
		Add<Background>("Background", null).backgrounds = Sprites(2);
		Make("Ads", null, typeof(BannerUnity), typeof(BannerChartboost));
		Make("SocialSins", null, typeof(SocialSins));
		Make("GeneralStart", null, typeof(GeneralStart));
		Make("Flow", null, typeof(Flow));
		Make("EventSystem", null);
		Make("DebugMenu", null, typeof(DebugMenu));
		LevelSystem ls = Add<LevelSystem>("LevelSystem", null);
		// The level system uses the pooled record bar template.
		ls.bar = pooled.Find(g => g.name == "recordbar");
		ls.barColors = Colors(4);
		ls.barTextColors = Colors(4);

		GameObject player = Make("Player", null, typeof(Rigidbody2D), typeof(CircleCollider2D));
		player.tag = "Player";
		// The player starts at (0,-4) as a kinematic body with a collider radius of 0.4.
		player.transform.position = new Vector3(0, -4, 0);
		player.GetComponent<Rigidbody2D>().isKinematic = true;
		player.GetComponent<CircleCollider2D>().radius = .4f;
		Make("graph", player.transform, typeof(SpriteRenderer), typeof(DashEffect));
		Thunder thunder = Add<Thunder>("thunder", player.transform);
		thunder.thunder = bolt;
		thunder.thunderSummon = Enumerable.Repeat(bolt, 9).ToArray();
		thunder.mat = new Material();
		// Adds child trigger colliders named in lower case and tagged "PlayerBrick" and "Jumper".
		foreach (string n in new[] { "PlayerBrick", "Jumper" })
		{
			GameObject c = Make(n.ToLower(), player.transform, typeof(CircleCollider2D));
			c.tag = n;
			c.GetComponent<CircleCollider2D>().isTrigger = true;
		}
		GameObject dop = Make("Doppleganger", null, typeof(Doppleganger), typeof(CircleCollider2D));
		dop.tag = "Picker";
		Make("graph", dop.transform, typeof(SpriteRenderer));

		Control control = Add<Control>("Control", null);
		control.player = player;
		control.hit = hit; control.poof = poof; control.pick = pick;
		control.fire = Make("fire", null, typeof(SpriteRenderer));
		control.fire.transform.position = new Vector3(0, -9.14f, 0);
		control.gfire = Make("gfire", null, typeof(SpriteRenderer));
		control.gfire.transform.position = new Vector3(0, -9.59f, 0);
		control.shieldObject = Make("shield", null, typeof(SpriteRenderer));
		control.wingPositions = new float[9];
		// Nine wing offsets are made: the vertical ones are all 0 and the horizontal ones are all
		// 0.5.
		control.wingPositionsH = Enumerable.Repeat(.5f, 9).ToArray();
		control.wingColors = Colors(9);
		control.colors = Colors(9);
		control.states = Sprites(9);
		control.frame0 = Sprites(9); control.frame1 = Sprites(9); control.frame2 = Sprites(9);
		// The curve rises from 0 at time 0 to 1 at time 0.25.
		control.ac = new AnimationCurve(new Keyframe(0, 0), new Keyframe(.25f, 1));
		control.pet = pet;
		control.miniCombo = mc.gameObject;
		// The shockwave is a hazard trigger that starts at zero scale.
		GameObject shock = Make("shockwave", control.transform, typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(SpriteRenderer));
		shock.tag = "Hazard";
		shock.GetComponent<CircleCollider2D>().isTrigger = true;
		shock.transform.localScale = Vector3.zero;

		// menus
		StoreGeneral sg = Add<StoreGeneral>("UI", null);
		// ui must be set here, before any Sec call or UI child is made.
		ui = sg.transform;
		sg.control = control;
		sg.audioSc = audio;
		sg.previousSection = new List<Section>();
		Make("fade", ui, typeof(Image), typeof(CanvasGroup));
		foreach (string f in new[] { "home", "meemo", "stats", "results" })
		{
			// Both children are placed in world coordinates, and then the frame is hidden.
			Path(ui, "fotoframe_" + f + "/b1").transform.position = new Vector3(-3.5f, 4, 0);
			Path(ui, "fotoframe_" + f + "/b2").transform.position = new Vector3(3.5f, -4, 0);
			ui.Find("fotoframe_" + f).gameObject.SetActive(false);
		}
		sg.hud = Add<HUD>("hud", ui);
		Texts(sg.hud, "metros souls points combo bonus message boosts/0 boosts/1 boosts/2");
		Texts(sg.hud, "pause_button speedup fever bar/fill", typeof(Image));
		sg.general = Sec<GeneralSection>("general");
		Texts(sg.general, "total_soul/body/text total_feather/body/text");

		Home home = sg.home = Sec<Home>("home");
		Texts(home, "mes/title mes/text buy_button/text");
		Texts(home, "play_button confirm_button pic_button", typeof(RectTransform));
		home.textColors = Colors(9);
		home.petObject = pet;
		// runa is a root that stays inactive at the end of Load. The pet camera, the pinata camera
		// and the Jackpot are the same.
		home.runa = Make("runa", null);
		home.runa.transform.position = new Vector3(0, -1, 5);
		home.wheel = Make("wheel", home.runa.transform).transform;
		Make("pet", home.runa.transform, typeof(SpriteRenderer));
		Add<RuneTouchCollider>("touch", home.runa.transform).home = home;

		Menu menu = Sec<Menu>("menu");
		sg.menu = menu;
		menu.avatars = Sprites(9);
		Texts(menu, "characterName");
		// Makes one MenuButton for each SectionType value, named with its lower-case name plus
		// "_button".
		foreach (Section.SectionType t in Enum.GetValues(typeof(Section.SectionType)))
		{
			MenuButton mb = Add<MenuButton>(t.ToString().ToLower() + "_button", menu.transform);
			mb.section = t;
			Texts(mb, "notification", typeof(Image));
			Texts(mb, "notification/text");
		}

		Results res = sg.results = Sec<Results>("results");
		res.tips = Sprites(8);
		Texts(res, "c/c/stats/souls c/c/stats/distance c/c/stats/score c/c/stats/combo c/c/stats/score_title c/c/missions/text_level tip");
		// MissionLabel components are added first, and the next loop adds their name and
		// description texts.
		for (int i = 1; i <= 3; i++) Texts(res, "c/c/missions/mission" + i, typeof(MissionLabel));
		for (int i = 1; i <= 3; i++) Texts(res, "c/c/missions/mission" + i + "/name c/c/missions/mission" + i + "/description");
		Texts(res, "c/c/stats/new_record c/c/stats/shine", typeof(Image));
		Texts(res, "c/c/stats/play_button share_button back_button upgrades_button new_button", typeof(RectTransform));

		PowerupsSection pws = sg.powerups = Sec<PowerupsSection>("powerups");
		pws.icons = Sprites(4);
		pws.avatars = Sprites(4);
		Texts(pws, "buy1_button confirm1_button buy2_button confirm2_button", typeof(RectTransform));
		Path(pws.transform, "powerups/container").AddComponent<PowerupList>().label = plabel.gameObject;

		sg.upgrades = Sec<UpgradeSection>("upgrades");
		SkillList sl = Add<SkillList>("list", Make("scroll", sg.upgrades.transform).transform);
		sl.skill = skill.gameObject;
		sl.icons = Sprites(12);

		sg.challenges = Sec<MissionsSection>("challenges");
		Texts(sg.challenges, "text_level");
		MissionList ml = Add<MissionList>("list", Make("scroll", sg.challenges.transform).transform);
		ml.label = mlabel.gameObject;
		Texts(ml, "current complete", typeof(RectTransform));

		PetSection ps = sg.meemos = Sec<PetSection>("meemos");
		Texts(ps, "info/title info/message info/name info/description info/temp/text info/total_soul/text info/total_feather/text");
		Texts(ps, "info/collect open_button", typeof(RectTransform));
		// Hides these info children after they are created.
		foreach (string n in new[] { "info/name", "info/description", "info/total_soul", "info/total_feather" }) ps.transform.Find(n).gameObject.SetActive(false);
		GameObject pcam = ps.camera = Make("PetCamera", null, typeof(Camera));
		pcam.transform.position = new Vector3(0, 0, -10);
		Meemocean ocean = pcam.AddComponent<Meemocean>();
		ocean.meemos = new List<MeemoSwim>();
		ocean.meemoProps = Sprites(3);
		for (int i = 0; i < 8; i++)
		{
			MeemoSwim m = Add<MeemoSwim>(i.ToString(), pcam.transform);
			// Eight meemos are laid out in a 4-by-2 grid. For example, i = 5 gives x = 1*1.5-2.25
			// = -0.75 and y = 1*2-1 = 1.
			m.transform.position = new Vector3(i % 4 * 1.5f - 2.25f, i / 4 * 2f - 1, 0);
			m.id = (PetStats.PetEnum)i;
			m.sprites = Sprites(8);
			m.bubbles = m.gameObject.AddComponent<ParticleSystem>();
		}

		OptionsSection opt = Sec<OptionsSection>("options");
		sg.options = opt;
		opt.onColor = Color.white;
		opt.offColor = Color.grey;
		Localized(opt, "title music/title sound/title privacy/title softmode/title languages_title back_button/text", 56);
		Texts(opt, "mode_button/text");
		Texts(opt, "music/check sound/check softmode/check", typeof(Image));
		Languages(opt);

		PinataSection pns = sg.pinata = Sec<PinataSection>("pinata");
		Texts(pns, "total_soul/text total_feather/text open_button/notification/text");
		// Adds real Button components, so Program's "press" command checks whether they are
		// interactable.
		Texts(pns, "open_button collect_button", typeof(Button));
		Texts(pns, "buy_button confirm_button doubler", typeof(RectTransform));
		GameObject pincam = pns.pinata = Make("PinataCamera", null, typeof(Camera));
		pincam.transform.position = new Vector3(0, 0, -10);
		Transform ph = Make("scene", pincam.transform).transform;
		// The pinata scene sits 10 units in front of its camera.
		ph.localPosition = new Vector3(0, 0, 10);
		for (int i = 0; i < 7; i++) Make("fleco" + i, ph, typeof(Rigidbody2D), typeof(SpriteRenderer));
		Make("bc1", ph);
		Make("bc2", ph);
		Pinata pin = Add<Pinata>("Pinata", ph);
		foreach (Type t in new[] { typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(PolygonCollider2D), typeof(CircleCollider2D), typeof(LineRenderer) }) pin.gameObject.AddComponent(t);
		Make("face", pin.transform, typeof(SpriteRenderer));
		pin.cam = pincam.GetComponent<Camera>();
		pin.ifc = pns.gameObject;
		pin.items = items;
		pin.feather = rune;
		pin.eggs = eggs;
		pin.fx = pfx;
		pin.fx2 = pfx2;
		pin.faces = Sprites(2);
		pin.meemoProps = Sprites(3);

		sg.ranking = Sec<Section>("ranking");
		Make("leaderboard_button", sg.ranking.transform);
		sg.social = Sec<SocialSection>("social");
		sg.stats = Sec<Statistics>("stats");
		Texts(sg.stats, "single/vl1 single/vl2 single/vl3 single/vl4 single/vl5 lifetime/vl1 lifetime/vl2 lifetime/vl3 lifetime/vl4 lifetime/vl5");

		sg.store = Sec<StoreSection>("store");
		StoreList list = Add<StoreList>("list", Make("scroll", sg.store.transform).transform);
		list.elements = new List<RectTransform>();
		foreach (string n in new[] { "runes", "supporter", "facebook", "twitter", "noads", "doublesouls", "video" })
		{
			GameObject row = Make(n, list.transform);
			list.elements.Add((RectTransform)row.transform);
			Texts(row.transform, "description");
		}
		foreach (Purchases.Products p in Enum.GetValues(typeof(Purchases.Products)))
		{
			// This lookup relies on each Products value, in lower case, naming one of the rows
			// made above.
			Transform row = list.transform.Find(p.ToString().ToLower());
			row.gameObject.AddComponent<ProductLabel>().product = p;
			Texts(row, "name left temp/text");
		}
		list.transform.Find("facebook").gameObject.AddComponent<SocialLabel>().net = SocialLabel.SocialNet.Facebook;
		list.transform.Find("twitter").gameObject.AddComponent<SocialLabel>().net = SocialLabel.SocialNet.Twitter;
		list.transform.Find("video").gameObject.AddComponent<VideoLabel>();
		// Makes sure each social and video row has a "temp" child, reusing one that already
		// exists.
		foreach (string n in new[] { "facebook", "twitter", "video" }) Path(list.transform.Find(n), "temp");

		SavemeMenu saveme = sg.saveme = Sec<SavemeMenu>("saveme");
		Texts(saveme, "total_feather/text saveme1/price saveme2/price saveme_free/text2");

		WheelMenu wm = sg.jackpot = Sec<WheelMenu>("jackpot");
		Texts(wm, "label price1");
		wm.button = Make("play_button", wm.transform);
		wm.price1 = wm.transform.Find("price1").gameObject;
		wm.price2 = Make("price2", wm.transform, typeof(Image));
		wm.label = wm.transform.Find("label").gameObject;
		wm.icons = Sprites(7);
		Jackpot jp = Add<Jackpot>("Jackpot", null);
		// The menu and the Jackpot object reference each other.
		wm.sceneObject = jp.gameObject;
		wm.wheel = jp;
		jp.menu = wm;
		jp.wheel = Make("wheel", jp.transform).transform;
		jp.wheel.localPosition = new Vector3(0, 0, 2);
		jp.jawsUp = Make("jawsUp", jp.transform).transform;
		jp.jawsDown = Make("jawsDown", jp.transform).transform;

		Pause pause = sg.pause = Sec<Pause>("pause");
		Texts(pause, "pause");
		for (int i = 0; i < 3; i++) Texts(pause, "missionsC/missions/mission" + i, typeof(MissionLabel));
		for (int i = 0; i < 3; i++) Texts(pause, "missionsC/missions/mission" + i + "/name missionsC/missions/mission" + i + "/description");
		sg.getpet = Sec<GetPetPopup>("getpet");
		sg.getpet.pet = pet;
		Texts(sg.getpet, "description");
		sg.nopet = Sec<NoPetsPopup>("nopet");
		sg.getReward = Sec<LevelRewardPopup>("getReward");
		Texts(sg.getReward, "description prize");
		sg.getGenericReward = Sec<GenericRewardPopup>("getGenericReward");
		Texts(sg.getGenericReward, "prize");
		sg.buyRunes = Sec<RunesPopup>("buyRunes");
		LanguagePopup lp = sg.languagepopup = Sec<LanguagePopup>("languagepopup");
		lp.onColor = Color.white;
		lp.offColor = Color.grey;
		Localized(lp, "title description continue_button/text", 63);
		Languages(lp);
		sg.fpswarning = Sec<FpsWarning>("fpswarning");
		sg.devMessage = Sec<DevMessage>("devMessage");
		sg.sureClose = Sec<SureClose>("sureClose");
		sg.rateMe = Sec<RateMePopup>("rateMe");
		sg.daily = Sec<DailyReward>("daily");
		Texts(sg.daily, "prize");
		sg.tutorial = Sec<Tutorial>("tutorial");
		sg.tutorial.gameObject.AddComponent<CanvasGroup>();
		Localized(sg.tutorial, "mes/0 mes/1 mes/2 mes/3 mes/4", 72);
		// All five tutorial messages start hidden.
		for (int i = 0; i < 5; i++) sg.tutorial.transform.Find("mes/" + i).gameObject.SetActive(false);

		// Every template goes into one pool named "Entities".
		pm.pools = new[] { new PoolMaster.Pool { name = "Entities", prefabs = pooled.ToArray() } };
		// Iterates over a copy of roots. Sections stay hidden because each one was deactivated on
		// its own object.
		foreach (GameObject g in roots.ToArray())
			g.SetActive(!new[] { holder.gameObject, home.runa, pcam, pincam, jp.gameObject }.Contains(g));
	}
}
