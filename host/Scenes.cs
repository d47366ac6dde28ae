/*
 * The scene builders: what the Unity editor's scene files hold, made in code with small made-up
 * inspector data. Title, Prologe, Home, GameN and GameN-2 (N = 1..8, one builder each).
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UnityPlayer runs each builder after destroying every root that is not kept. Activate, which
/// sends Awake, does nothing while holdAwake is raised, and the roots are activated only once the
/// builder returns, so fields assigned here after AddComponent are set before any Awake.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Register makes two scenes for each map from 1 to MAPS, so there are nineteen scenes with
    /// Title, Prologe and Home. BuildGameB2 gives LastBoss to the boss of map MAPS only.
    /// </summary>
    public const int MAPS = 8;

    public static void Register()
    {
        UnityPlayer.AddScene("Title", () => Build.Add<TitleMaster>("TitleMaster"));
        UnityPlayer.AddScene("Prologe", BuildProloge);
        UnityPlayer.AddScene("Home", BuildHome);
        for (int i = 1; i <= MAPS; i++)
        {
            // This copies the loop variable. The lambdas run later, at scene load, and a for
            // loop's i is one variable shared by all of them, so capturing i would build every map
            // as 9, its value after the loop.
            int n = i;
            UnityPlayer.AddScene("Game" + n, () => BuildGame(n));
            UnityPlayer.AddScene("Game" + n + "-2", () => BuildGameB2(n));
        }
    }

    static void BuildProloge()
    {
        CommonSet.Build();
        StartMaster start = Build.Add<StartMaster>("StartMaster");
        start.stringList = new[] { "ここは山あいの小さな村。", "今日もおだやかな一日……のはずだった。", "そのとき、空が赤く光った。", "ドォォォン！！" };
        Build.Add<PrologeMaster>("PrologeMaster");
        GameObject canvas = Build.Obj("PrologeCanvas");
        // Through s_commonCanvas, so the kept canvas's box is used when this scene's copy destroys itself.
        Build.Btn("PrologeBox", canvas.transform, () => CommonCanvas.s_commonCanvas.textBox.PressBoxButtonProloge());
    }

    static void BuildHome()
    {
        CommonSet.Build();
        HomeMaster home = Build.Add<HomeMaster>("HomeMaster");
        home.stageName = "Village";
        home.startPoint = Build.Obj("StartPoint").transform;
        home.firstText = new[] { "……ここは、村の広場？", "村は魔物に荒らされてしまった。まずは村長に会いに行こう。" };

        SonchoNPC soncho = Villager<SonchoNPC>("Soncho", 0f, 2.5f, "村の外は魔物だらけじゃ。", "おぬしのおかげで村に活気が戻ってきたわい。", "いよいよ魔王の城じゃな。");
        soncho.rank0 = new[] { "おお、無事じゃったか。", "東の森に魔物が住みついた。Map 1 へ向かってくれ。" };
        soncho.rank1 = new[] { "森の主を倒したか！次は Map 2 の洞窟じゃ。" };
        soncho.rank2 = new[] { "見事じゃ。Map 3 の砂漠にも魔物がおる。" };
        soncho.rank3 = new[] { "雪山の Map 4 が開いたぞ。", "寒さに気をつけるのじゃ。" };
        soncho.rank4 = new[] { "火山の Map 5 へ向かうがよい。" };
        soncho.rank5 = new[] { "海底神殿の Map 6 じゃ。" };
        soncho.rank6 = new[] { "天空の塔 Map 7 が現れた。" };
        soncho.rank7 = new[] { "ついに魔王城 Map 8 じゃ。", "村のみなが待っておるぞ。" };
        soncho.rank8 = new[] { "魔王を倒したのか……！ありがとう、勇者よ。" };
        soncho.rank9 = new[] { "平和な日々が戻ってきたのう。" };
        Villager<NPC>("Villager", -2.5f, 0f, "ようこそ、はじまりの村へ。", "階段から外のマップへ行けるよ。");
        Villager<RandomNPC>("RandomVillager", 2.5f, 0f, "今日はいい天気だね。", "魔物は夜に強くなるらしい。", "セーブポイントで体力が戻るよ。");
        Villager<LevelNPC>("LevelVillager", -2.5f, 2.5f, "村長の話はもう聞いた？", "森の主が倒されたって本当？", "あなたは村の英雄ね！");
        Villager<DougaNPC>("DougaVillager", 2.5f, 2.5f, "たくさん冒険したら、いいものをあげるよ。");
        FriendNPC friend = Villager<FriendNPC>("FriendVillager", -5f, 2.5f);
        friend.friendTextSet = new FriendTextSet { friendNumber = 0, talkList = new[] { "やあ、旅の人。", "ぼくも魔物と戦いたいんだ。", "赤の秘石をくれたら一緒に行くよ！" }, value = 3, noString = "そっか……気が向いたらまた来てね。" };
        FriendNPC friend1 = Villager<FriendNPC>("FriendVillager1", -2.5f, -5f);
        friend1.friendTextSet = new FriendTextSet { friendNumber = 1, talkList = new[] { "おれは旅の剣士だ。", "腕がなまって仕方ない。", "赤の秘石があれば手を貸そう。" }, value = 8, noString = "ふん、また声をかけてくれ。" };
        FriendNPC friend2 = Villager<FriendNPC>("FriendVillager2", 2.5f, -5f);
        friend2.friendTextSet = new FriendTextSet { friendNumber = 2, talkList = new[] { "わたしは森の魔法使い。", "魔王のことが気になるの。", "赤の秘石をたくさんくれるなら、ついていくわ。" }, value = 15, noString = "残念。わたしはここで待ってるわ。" };
        Villager<ItemShopNPC>("ItemShop", -2.5f, -2.5f);
        // This is the same component as ItemShop at another spot; only the RareShop tag set here
        // tells the two apart.
        Villager<ItemShopNPC>("RareShop", 2.5f, -2.5f).gameObject.tag = "RareShop";
        Villager<SoubiShopNPC>("SoubiShop", 0f, -2.5f);

        TenseiObject tensei = Build.Add<TenseiObject>("Tensei", null, 5f, 2.5f);
        tensei.talkList = new[] { "古いほこらがある。", "レベル100になったら、また来よう。" };
        Build.Circle(tensei.gameObject, 0.3f, false);
        Build.Add<SpriteRenderer>("TenseiImage", tensei.transform);
        Build.Circle(Build.Obj("Kaidan", null, 5f, -2.5f), 0.3f, true).gameObject.AddComponent<KaidanPoint>();
        SaveSpot(-5f, -2.5f);

        GameObject canvas = Build.Obj("HomeCanvas");
        Text sign = Build.Txt("Sign", canvas.transform, "はじまりの村");
        LocalizeTextBox local = sign.gameObject.AddComponent<LocalizeTextBox>();
        local.englishText = "The First Village";
        local.chaiText = "起始之村";
    }

    /// <summary>
    /// Every villager gets image name 000, the same Build.Anim set-up, a solid 0.3 circle and a
    /// child NPCImage sprite. The params lines become talkList, which is an empty array when a call
    /// passes none, as for the friends and the shops.
    /// </summary>
    static T Villager<T>(string name, float x, float y, params string[] talk) where T : NPC
    {
        GameObject g = Build.Obj(name, null, x, y);
        T npc = g.AddComponent<T>();
        npc.npcImageName = "000";
        npc.talkList = talk;
        Build.Anim(g, 0.2f, "Changer", true);
        // false makes the circle solid, as for the rock. A hero that moves into a villager gets
        // OnCollisionEnter2D and is put back at touching distance by Physics2D.Step.
        Build.Circle(g, 0.3f, false);
        Build.Add<SpriteRenderer>("NPCImage", g.transform);
        return npc;
    }

    // A trigger point with a picture.
    static T Point<T>(string name, float x, float y, float radius = 0.3f) where T : Component
    {
        GameObject g = Build.Obj(name, null, x, y);
        g.AddComponent<SpriteRenderer>();
        // A trigger circle: touching it sends OnTriggerEnter2D to both objects, leaving it sends
        // OnTriggerExit2D, and nothing is pushed apart.
        Build.Circle(g, radius, true);
        return g.AddComponent<T>();
    }

    // SavePoint wants the hero (as of the last frame) within 0.7 when the trigger is entered: a radius
    // of 0.1 lets the touch start at 0.4, so a walking hero is still close enough one frame back.
    static void SaveSpot(float x, float y)
    {
        Point<SavePoint>("SavePoint", x, y, 0.1f).saveMessage = new[] { "体力が全回復した！" };
    }

    // Enemy statistics of map n: hp, atk (and def) and exp/coin scaled from the map's normal enemy.
    static EnemyStatus Stat(int n, float hpMul, float atkMul, float reward, int zokusei)
    {
        // f is 2.5^(n-1), and the int casts truncate. On map 1 (f = 1) a normal enemy has hp 12,
        // atk 4, def 0, exp and coin 5, while a strong one (2.5, 2, 2.5) has hp 30, atk 8, def 1
        // (1.5 cut down), exp and coin 12. On map 3 (f = 6.25) a normal enemy has hp 75, atk 25,
        // def 7, exp and coin 31.
        float f = Mathf.Pow(2.5f, n - 1);
        int hp = (int)(12f * f * hpMul);
        // def is never negative, because every caller passes atkMul of at least 1 and f is at
        // least 1 when n is 1 or more.
        return new EnemyStatus { zokuseiNum = zokusei, defaultHp = hp, hp = hp, atk = (int)(4f * f * atkMul), def = (int)((f * atkMul - 1f) * 1.5f),
            speed = 1.5f, luck = n, exp = (int)(5f * f * reward), coin = (int)(5f * f * reward) };
    }

    static T MakeEnemy<T>(string name, float x, float y, EnemyStatus status, float reCreateTime) where T : Enemy
    {
        GameObject g = Build.Obj(name, null, x, y);
        g.tag = "Enemy";
        // On layer 8, these enemies are hit by Physics2D.Raycast only when bit 1 << 8 is set in
        // its mask.
        g.layer = 8;
        T e = g.AddComponent<T>();
        e.status = status;
        e.reCreateTime = reCreateTime;
        e.dropNum = 0;
        e.dropRate = 30f;
        Build.Anim(g, 0.5f, null, true);
        Build.Circle(g, 0.3f, true);
        e.childImage = Build.Add<SpriteRenderer>("EnemyImage", g.transform).gameObject;
        e.childImage.GetComponent<SpriteRenderer>().sprite = Build.Blank("Enemy/" + name);
        e.hpBar = Build.Obj("HpBar", Build.Obj("HpBarBG", g.transform, 0f, 0.5f).transform).transform;
        Build.Obj("AtkBar", Build.Obj("AtkBarBG", g.transform, 0f, 0.4f).transform);
        e.zokuseiImage = Build.Add<SpriteRenderer>("Zokusei", g.transform, 0.3f, 0.3f);
        // As a child of the enemy, Physics2D.Step never pairs it with the enemy's own circle (they
        // share a root). Its 1.2 trigger reach overlaps the hero well before the 0.3 body does.
        GameObject hani = Build.Obj("EnemyHani", g.transform);
        hani.AddComponent<EnemyHani>();
        Build.Circle(hani, 1.2f, true);
        return e;
    }

    /// <summary>
    /// The template is built like a scene enemy, then UnityPlayer.Prefab takes its root out of the
    /// world and out of roots. It is therefore not activated at the end of the load, gets no frame
    /// calls or physics, and serves only to be copied.
    /// </summary>
    static GameObject Prefab(string name, EnemyStatus status)
    {
        Enemy e = MakeEnemy<Enemy>(name, 0f, 0f, status, 3f);
        return UnityPlayer.Prefab(e.gameObject);
    }

    // The game master of map n with its start points and enemy lists.
    static void Master(int n, int rate, string stageName, params Vector2[] starts)
    {
        GameMaster gm = Build.Add<GameMaster>("GameMaster");
        gm.bgmNumber = n;
        gm.stageName = stageName;
        gm.eventStrongRate = rate;
        // Game n gets two start points, the second at (8, 2) next to its stairs at (8, 0), and its
        // stairs pass startPointNum 0 to B2. B2 gets one start point, and its stairs pass 1 back
        // to Game n.
        gm.startPointList = new Transform[starts.Length];
        for (int i = 0; i < starts.Length; i++)
        {
            gm.startPointList[i] = Build.Obj("StartPoint" + i, null, starts[i].x, starts[i].y).transform;
        }
        // Random list 1 holds normal enemies of zokusei 1 and 2. List 2 holds one enemy with
        // StrongEnemy's numbers. The rare GoldSlime has normal hp and atk but five times the exp
        // and coin.
        gm.randamEnemyList1 = new[] { Prefab("Slime", Stat(n, 1f, 1f, 1f, 1)), Prefab("Bat", Stat(n, 1f, 1f, 1f, 2)) };
        gm.randamEnemyList2 = new[] { Prefab("Golem", Stat(n, 2.5f, 2f, 2.5f, 3)) };
        gm.rareEnemy = Prefab("GoldSlime", Stat(n, 1f, 1f, 5f, 0));
    }

    static void BuildGame(int n)
    {
        CommonSet.Build();
        Master(n, 1, "Map " + n, new Vector2(0f, 0f), new Vector2(8f, 2f));
        Enemy[] respawning = { MakeEnemy<Enemy>("Enemy", -3f, 7f, Stat(n, 1f, 1f, 1f, 1), 3f), MakeEnemy<Enemy>("StrongEnemy", 3f, 7f, Stat(n, 2.5f, 2f, 2.5f, 3), 3f) };
        respawning[1].isStrongEnemyBool = true;
        foreach (Enemy e in respawning)
        {
            e.addCreateRandomPosX = 0.5f;
            e.addCreateRandomPosY = 0.5f;
        }
        MakeEnemy<Enemy>("FixedEnemy", 0f, 11f, Stat(n, 1.5f, 1.2f, 2f, 2), -1f);

        DropItem blue = Point<DropItem>("BlueMetal", -2.5f, 2.5f);
        blue.amount = 2;
        blue.GetComponent<SpriteRenderer>().color = Color.blue;
        OneDropItem red = Point<OneDropItem>("RedStone", 2.5f, 2.5f);
        red.oneDropItemNumber = n;
        red.isRed = true;
        red.amount = 1;
        red.GetComponent<SpriteRenderer>().color = Color.red;
        SaveSpot(0f, -2.5f);
        GameObject fog = Build.Obj("Fog");
        fog.AddComponent<SpriteRenderer>();
        fog.SetActive(false);
        Point<BGMChanger>("BGMChanger", -2.5f, -2.5f).fog = fog;
        Point<TranditionPoint>("ReturnPoint", -5f, 0f);
        MoveFloor stairs = Point<MoveFloor>("Stairs", 8f, 0f);
        stairs.nextFloorName = "Game" + n + "-2";
        stairs.startPointNum = 0;
        // A rock: solid, the hero stops on bumping into it.
        Build.Circle(Build.Add<Block>("Rock", null, -6f, 6f).gameObject, 0.3f, false);
    }

    static void BuildGameB2(int n)
    {
        CommonSet.Build();
        Master(n, 2, "Map " + n + " B2", new Vector2(0f, 0f));

        // The bosses are big (radius 0.6): the hero fighting one stands off the red crystal it drops.
        Enemy boss = MakeEnemy<Enemy>("Boss", -4f, 9f, Stat(n, 8f, 1.5f, 10f, n % 4), -1f);
        // This enlarges the 0.3 circle that MakeEnemy made; the event boss below is enlarged the
        // same way.
        boss.GetComponent<CircleCollider2D>().radius = 0.6f;
        Boss b = boss.gameObject.AddComponent<Boss>();
        b.bossNumber = n;
        b.bossString = new[] { "よくぞここまで来た……。", "だが、ここがおまえの墓場だ！" };
        b.bossEndString = new[] { "ぐ……ぐはぁっ……！", "Map " + n + " に平和が戻った。" };
        if (n == MAPS)
        {
            boss.gameObject.AddComponent<LastBoss>();
        }
        // EventEnemy respawns like Game n's enemies, with reCreateTime 3 and the same 0.5 random
        // offsets.
        EventEnemy ev = MakeEnemy<EventEnemy>("EventEnemy", 0f, 6f, Stat(n, 1f, 1f, 1f, 1), 3f);
        ev.addCreateRandomPosX = 0.5f;
        ev.addCreateRandomPosY = 0.5f;
        // Zokusei stays in 0..3: the boss takes n % 4 (map 1 gives 1, map 4 gives 0) and the event
        // boss (n + 2) % 4 (map 1 gives 3, map 2 gives 0). On map 1 the boss has hp 96, atk 6, exp
        // 50, and the event boss hp 144, atk 8, exp 75.
        Enemy eventBoss = MakeEnemy<Enemy>("EventBoss", 4f, 9f, Stat(n, 12f, 2f, 15f, (n + 2) % 4), -1f);
        eventBoss.GetComponent<CircleCollider2D>().radius = 0.6f;
        EventBoss eb = eventBoss.gameObject.AddComponent<EventBoss>();
        eb.eventBossNumber = n;
        eb.bossString = new[] { "ここは特別な場所……。", "力を示してみよ！" };
        eb.bossEndString = new[] { "見事だ……。これを持っていけ。" };

        MoveFloor stairs = Point<MoveFloor>("Stairs", 0f, -3f);
        stairs.nextFloorName = "Game" + n;
        stairs.startPointNum = 1;
    }
}
