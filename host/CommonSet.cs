/*
 * The common set that Prologe, Home and every Game scene hold (what the Unity scenes carry in each of them):
 * Main Camera, SoundManager, EffectCanvas, CommonCanvas with the header and every panel, Hero, Friend,
 * AdmobManager, Soubi and Item. Copies brought by a later scene destroy themselves, as the scripts do.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Build; // the shared helpers (CommonSet.Build hides the class name inside this class)

public static class CommonSet
{
    /// <summary>
    /// The order of these names fixes the stat indices used throughout: 0 Hp, 1 Atk, 2 Def, 3 Sp, 4
    /// Luck, which is how the st[0] to st[4] assignments below map them.
    /// </summary>
    static readonly string[] Stats = { "Hp", "Atk", "Def", "Sp", "Luck" };

    /// <summary>
    /// The header is made inside BuildCanvas before BuildHero runs, because BuildHero finds the
    /// hero's gauge objects under it by name; calling BuildHero earlier would leave nothing to
    /// find.
    /// </summary>
    public static CommonCanvas Build()
    {
        GameObject cam = B.Obj("Main Camera", null, 0f, 0f);
        cam.tag = "MainCamera";
        // Build.Obj places everything else at z 0, so the camera sits 10 units in front of that
        // plane.
        cam.transform.position = new Vector3(0f, 0f, -10f);
        cam.AddComponent<Camera>();

        BuildSound();
        BuildEffects();
        CommonCanvas cc = BuildCanvas(out Header header);
        BuildHero(header);
        BuildFriend();
        B.Obj("AdmobManager").AddComponent<AdmobManager>();
        BuildSoubi();
        BuildItems();
        return cc;
    }

    // ---- small helpers ----

    static Image Img(string name, Transform parent)
    {
        return B.Add<Image>(name, parent);
    }

    // A panel object: inactive from the start, as in the scenes.
    static GameObject Panel(string name, Transform parent)
    {
        // Because the panel is inactive, everything built under it is inactive in the hierarchy
        // too, so Commands.Press answers "is inactive" and Show lists nothing from it until the
        // panel is switched on.
        GameObject g = B.Obj(name, parent);
        g.SetActive(false);
        return g;
    }

    // A button on the object itself (a text box that is pressed as a whole).
    static Button SelfBtn(GameObject g, UnityAction call)
    {
        // Unlike Build.Btn, which makes a new child object, this puts the Image and Button on the
        // given object, so pressing that object's own path triggers the call.
        g.AddComponent<Image>();
        Button b = g.AddComponent<Button>();
        b.onClick.AddListener(call);
        return b;
    }

    // One text per stat: HpBase, AtkBase, ... under parent.
    static Text[] StatTexts(Transform parent, string suffix)
    {
        // Each text is named stat plus suffix and starts as "0": suffix "Base" gives HpBase,
        // AtkBase, DefBase, SpBase and LuckBase, and an empty suffix gives plain Hp to Luck.
        Text[] list = new Text[Stats.Length];
        for (int i = 0; i < Stats.Length; i++)
        {
            list[i] = B.Txt(Stats[i] + suffix, parent, "0");
        }
        return list;
    }

    // An equipment row's image, name, element image and stat texts (Hp, Atk, Def, Sp, Luck).
    static Text[] SoubiRow(Transform p, out Image image, out Text name, out Image zokusei)
    {
        // Children are created in a fixed order: image, name, element image, then the five stat
        // texts, so they sit at sibling indices 0 to 7 for numeric path segments.
        image = Img("SoubiImage", p);
        name = B.Txt("SoubiName", p);
        zokusei = Img("ZokuseiImage", p);
        return StatTexts(p, "");
    }

    // A pooled popup text: GoldTextObject with a child Text, closing itself after 0.6 s.
    static GameObject DamageTextPrefab(string name)
    {
        // The template is built at the root and handed to UnityPlayer.Prefab; whatever that
        // returns becomes the pool's prefab.
        GameObject g = B.Obj(name);
        g.AddComponent<GoldTextObject>().goldText = B.Txt("Text", g.transform);
        // The clip calls SetClose at 0.6 s.
        B.Anim(g, 0.6f, "SetClose");
        return UnityPlayer.Prefab(g);
    }

    static Pool MakePool(string name, Transform parent, GameObject prefab)
    {
        Pool p = B.Add<Pool>(name, parent);
        p.prefab = prefab;
        return p;
    }

    static GameObject Drop(string name, bool red, int amount)
    {
        GameObject g = B.Obj(name);
        DropItem d = g.AddComponent<DropItem>();
        d.isRed = red;
        d.amount = amount;
        // Drops get a trigger circle of radius 0.3, and the sprite path depends only on the red
        // flag.
        B.Circle(g, 0.3f, true);
        g.AddComponent<SpriteRenderer>().sprite = B.Blank(red ? "Item/red" : "Item/blue");
        return UnityPlayer.Prefab(g);
    }

    // ---- SoundManager and EffectCanvas ----

    static void BuildSound()
    {
        GameObject g = B.Obj("SoundManager");
        g.tag = "SoundManager";
        SoundManager sm = g.AddComponent<SoundManager>();
        // Twelve music clips of 60 s each, named bgm0 to bgm11; Show prints these names on its bgm
        // line.
        sm.BGM = new AudioClip[12];
        for (int i = 0; i < sm.BGM.Length; i++)
        {
            sm.BGM[i] = B.Clip("bgm" + i, 60f);
        }
        // Twenty sound effects of 0.3 s each, named se0 to se19.
        sm.SE = new AudioClip[20];
        for (int i = 0; i < sm.SE.Length; i++)
        {
            sm.SE[i] = B.Clip("se" + i, 0.3f);
        }
        // Show reads bgmMute and seMute from this volume object.
        sm.volume = new SoundVolume();
    }

    static void BuildEffects()
    {
        GameObject g = B.Obj("EffectCanvas");
        g.tag = "EffectCanvas";
        EffectCanvas ec = g.AddComponent<EffectCanvas>();
        // Normal and critical damage texts come from separate pools, each with its own template
        // built the same way.
        ec.textPool = MakePool("TextPool", g.transform, DamageTextPrefab("DamageText"));
        ec.criTextPool = MakePool("CriTextPool", g.transform, DamageTextPrefab("CriDamageText"));

        // The wrapper holds no component of its own. Its child carries the effect and a 0.5 s clip
        // calling SelfClose, and the wrapper becomes the pool's template.
        GameObject create = B.Obj("EnemyCreate");
        GameObject effect = B.Obj("Effect", create.transform);
        effect.AddComponent<EnemyCreateEffect>();
        B.Anim(effect, 0.5f, "SelfClose");
        ec.enemyCreatePool = MakePool("EnemyCreatePool", g.transform, UnityPlayer.Prefab(create));

        ec.hitEffect = Panel("HitEffect", g.transform);
        ec.levelUpEffect = Panel("LevelUpEffect", g.transform);
        // Both effects get the same HitEffect component and the same 0.5 s SelfClose clip, and
        // both start inactive as panels.
        foreach (GameObject e in new[] { ec.hitEffect, ec.levelUpEffect })
        {
            e.AddComponent<HitEffect>();
            B.Anim(e, 0.5f, "SelfClose");
        }
    }

    // ---- CommonCanvas ----

    static CommonCanvas BuildCanvas(out Header header)
    {
        GameObject g = B.Obj("CommonCanvas");
        g.tag = "CommonCanvas";
        Transform c = g.transform;
        CommonCanvas cc = g.AddComponent<CommonCanvas>();

        // The header is CommonCanvas's first child, so a numeric segment 0 under CommonCanvas
        // picks it; the panels follow in the order built below, which fixes their indices as well.
        header = BuildHeader(cc, c);

        GameObject logo = Panel("StageLogo", c);
        logo.AddComponent<StageLogo>();
        // The stage logo closes itself 2 s into its clip; the scene-start panel below uses a 1 s
        // clip calling SetClose.
        B.Anim(logo, 2f, "SelfClose");
        cc.stageLogo = logo;
        cc.stageLogoText = B.Txt("StageLogoText", logo.transform);

        GameObject start = Panel("SceneStart", c);
        start.AddComponent<StageStart>();
        B.Anim(start, 1f, "SetClose");
        cc.sceneStartObject = start;

        // Element sprites are indexed 0 to 3 as none, fire, water and wood, the same numbers Gear
        // passes as zokuseiNum.
        cc.zokuseiImageList = new Sprite[4];
        string[] zokusei = { "none", "fire", "water", "wood" };
        for (int i = 0; i < 4; i++)
        {
            cc.zokuseiImageList[i] = B.Blank("Zokusei/" + zokusei[i]);
        }
        cc.redCrystal = Drop("RedCrystal", true, 1);
        // The two blue-metal drops are worth 1 and 3; the red crystal is worth 1.
        cc.blueMetalList = new[] { Drop("BlueMetal1", false, 1), Drop("BlueMetal3", false, 3) };

        cc.textBox = BuildTextBox(c);
        cc.statusPanel = BuildStatusPanel(c);
        cc.itemPanel = BuildItemPanel(c);
        cc.settingPanel = BuildSetting(c);
        cc.itemShopPanel = BuildItemShopPanel(c);
        cc.shopPanel = BuildShopPanel(c);
        cc.soubiShopPanel = BuildSoubiShopPanel(c);
        cc.rareShopPanel = BuildRareShopPanel(c);
        cc.dougaPanel = BuildDougaPanel(c);
        cc.kaidanPanel = BuildKaidanPanel(c);
        cc.reviewPanel = BuildReviewPanel(c);
        cc.friendPanel = BuildFriendPanel(c);
        cc.friendTextBox = BuildFriendTextBox(c);
        cc.tenseiPanel = BuildTenseiPanel(c);
        cc.heroDeathPanel = BuildHeroDeathPanel(c);
        // MagicRay and its MagicEffect panel are built last, after the death panel.
        BuildMagicRay(c);
        return cc;
    }

    static Header BuildHeader(CommonCanvas cc, Transform c)
    {
        Header h = B.Add<Header>("Header", c);
        Transform t = h.transform;
        h.stageNameText = B.Txt("StageName", t);
        h.goldText = B.Txt("Gold", t, "0");
        h.blueText = B.Txt("BlueMetal", t, "0");
        h.redText = B.Txt("RedCrystal", t, "0");
        // Header buttons are stored in a fixed array order: status, item, friend, setting, shop.
        h.headerButton = new[]
        {
            B.Btn("StatusButton", t, cc.OpenStatusPanel).gameObject,
            B.Btn("ItemButton", t, cc.OpenItemPanel).gameObject,
            B.Btn("FriendButton", t, cc.OpenFriendPanel).gameObject,
            B.Btn("SettingButton", t, cc.OpenSettingPanel).gameObject,
            B.Btn("ShopButton", t, cc.OpenShopPanel).gameObject,
        };
        // The hero's gauges (Hero's fields, filled in BuildHero).
        B.Txt("HeroLevel", t, "Lv.1");
        // BuildHero finds HeroLevel, ExpBar, HpBar, HeroHp and AtkBar by these exact names; if one
        // is renamed, Find returns null, and the GetComponent call on that null result throws.
        B.Obj("ExpBar", t);
        B.Obj("HpBar", t);
        B.Txt("HeroHp", t, "0/0");
        B.Obj("AtkBar", t);
        return h;
    }

    static TextBox BuildTextBox(Transform c)
    {
        GameObject g = Panel("TextBox", c);
        TextBox tb = g.AddComponent<TextBox>();
        // The whole text box is its own button, so pressing TextBox calls PressBoxButton.
        SelfBtn(g, tb.PressBoxButton);
        tb.talkText = B.Txt("TalkText", g.transform);
        tb.msgText = B.Txt("MsgText", g.transform);
        // Only the bracket text's GameObject is kept, not the Text component.
        tb.kakkoText = B.Txt("KakkoText", g.transform, "「」").gameObject;
        return tb;
    }

    static StatusPanel BuildStatusPanel(Transform c)
    {
        GameObject g = Panel("StatusPanel", c);
        Transform t = g.transform;
        StatusPanel sp = g.AddComponent<StatusPanel>();
        sp.totalExp = B.Txt("TotalExp", t);
        sp.nextExp = B.Txt("NextExp", t);
        sp.levelText = B.Txt("Level", t);
        // Three rows of five texts, Base, Soubi and Total; each row's indices follow Stats.
        Text[] kiso = StatTexts(t, "Base");
        Text[] soubi = StatTexts(t, "Soubi");
        Text[] total = StatTexts(t, "Total");
        sp.hp_kiso_text = kiso[0]; sp.atk_kiso_text = kiso[1]; sp.def_kiso_text = kiso[2]; sp.sp_kiso_text = kiso[3]; sp.luck_kiso_text = kiso[4];
        sp.hp_soubi_text = soubi[0]; sp.atk_soubi_text = soubi[1]; sp.def_soubi_text = soubi[2]; sp.sp_soubi_text = soubi[3]; sp.luck_soubi_text = soubi[4];
        sp.hp_total = total[0]; sp.atk_total = total[1]; sp.def_total = total[2]; sp.sp_total = total[3]; sp.luck_total = total[4];
        sp.bukiImage = Img("BukiImage", t);
        sp.bukiName = B.Txt("BukiName", t);
        sp.bukiPlusText = B.Txt("BukiPlus", t);
        sp.bukiZokuseiImage = Img("BukiZokusei", t);
        sp.bouguImage = Img("BouguImage", t);
        sp.bouguName = B.Txt("BouguName", t);
        sp.bouguPlusText = B.Txt("BouguPlus", t);
        sp.bouguZokuseiImage = Img("BouguZokusei", t);
        sp.tenseiCountText = B.Txt("TenseiCount", t);

        B.Btn("FuriwakeButton", t, sp.OpenFuriwakePanel);
        // Both buttons share one method and are told apart by the argument: 0 from BukiButton, 1
        // from BouguButton.
        B.Btn("BukiButton", t, () => sp.OpenSoubiPanel(0));
        B.Btn("BouguButton", t, () => sp.OpenSoubiPanel(1));
        B.Btn("TweetButton", t, sp.PressTwieetButton);
        B.Btn("CloseButton", t, sp.SelfClose);

        // The two sub-panels sit inside StatusPanel, so each needs both its own flag and
        // StatusPanel's flag on to be active.
        sp.furiwakePanel = BuildFuriwakePanel(t);
        sp.soubiPanel = BuildSoubiPanel(t);
        return sp;
    }

    static FuriwakePanel BuildFuriwakePanel(Transform parent)
    {
        GameObject g = Panel("FuriwakePanel", parent);
        Transform t = g.transform;
        FuriwakePanel fp = g.AddComponent<FuriwakePanel>();
        fp.FuriwakeResetButton = B.Btn("FuriwakeResetButton", t, fp.PressResetButton).gameObject;
        fp.decideButton = B.Btn("DecideButton", t, fp.PressDecideButton);
        fp.pointAmoutText = B.Txt("PointAmount", t, "0");
        fp.statusTextList = StatTexts(t, "Point");
        fp.addStatusTextList = StatTexts(t, "Add");
        fp.plusButtonList = new Button[5];
        fp.mainasuButtonList = new Button[5];
        for (int i = 0; i < 5; i++)
        {
            // n copies the loop variable so that each lambda keeps its own index; capturing i
            // directly would give every button the value 5 after the loop.
            int n = i;
            Button plus = B.Btn("Plus" + n, t, () => fp.PressPlusButton(n));
            // For "hold FuriwakePanel/Plus2 1", Commands.Press calls PushDown(2), waits 1 s, calls
            // PushUp(2), then clicks PressPlusButton(2) if the button is still active and
            // interactable.
            B.holds[plus] = new UnityAction[] { () => fp.PushDown(n), () => fp.PushUp(n) };
            Button minus = B.Btn("Minus" + n, t, () => fp.PressMainasuButton(n));
            // Minus buttons get the matching PushDownMainasu and PushUpMainasu pair for the same
            // index.
            B.holds[minus] = new UnityAction[] { () => fp.PushDownMainasu(n), () => fp.PushUpMainasu(n) };
            fp.plusButtonList[n] = plus;
            fp.mainasuButtonList[n] = minus;
        }
        B.Btn("CloseButton", t, fp.SelfClose);
        return fp;
    }

    static SoubiPanel BuildSoubiPanel(Transform parent)
    {
        GameObject g = Panel("SoubiPanel", parent);
        SoubiPanel sp = g.AddComponent<SoubiPanel>();
        sp.contentBG = B.Obj("ContentBG", g.transform).transform;
        sp.title = B.Txt("Title", g.transform);
        B.Btn("CloseButton", g.transform, sp.SelfClose);

        // The row template is made at the root, not under the panel. Its Image, Button and
        // SoubiContentButton share one object, so pressing the row calls PressSelf.
        GameObject p = B.Obj("SoubiContent");
        p.AddComponent<Image>();
        Button b = p.AddComponent<Button>();
        SoubiContentButton s = p.AddComponent<SoubiContentButton>();
        b.onClick.AddListener(s.PressSelf);
        // The out arguments write straight into the SoubiContentButton's fields.
        Text[] st = SoubiRow(p.transform, out s.soubiImage, out s.soubiName, out s.zokuseiImage);
        s.plusAmountText = B.Txt("PlusAmount", p.transform);
        s.hpText = st[0]; s.atkText = st[1]; s.defText = st[2]; s.spText = st[3]; s.luckText = st[4];
        sp.soubiContentButtonPrefab = UnityPlayer.Prefab(p);
        return sp;
    }

    static ItemPanel BuildItemPanel(Transform c)
    {
        GameObject g = Panel("ItemPanel", c);
        ItemPanel ip = g.AddComponent<ItemPanel>();
        ip.contentBG = B.Obj("ContentBG", g.transform).transform;
        B.Btn("CloseButton", g.transform, ip.SelfClose);

        // Each item row is a template with its own use button as a child.
        GameObject p = B.Obj("ItemContent");
        ItemContent ic = p.AddComponent<ItemContent>();
        ic.itemImage = Img("ItemImage", p.transform);
        ic.itemName = B.Txt("ItemName", p.transform);
        ic.itemdisc = B.Txt("ItemDisc", p.transform);
        ic.itemAmountText = B.Txt("ItemAmount", p.transform);
        ic.itemButton = B.Btn("UseButton", p.transform, ic.PressUse);
        ip.itemContentPrefab = UnityPlayer.Prefab(p);
        return ip;
    }

    static Setting BuildSetting(Transform c)
    {
        GameObject g = Panel("Setting", c);
        Setting s = g.AddComponent<Setting>();
        // Both toggles start on through Build.Tgl without calling anything; their listeners ignore
        // the new value and only call ChangeBGM or ChangeSE.
        s.bgmToggle = B.Tgl("BgmToggle", g.transform, on => s.ChangeBGM());
        s.seToggle = B.Tgl("SeToggle", g.transform, on => s.ChangeSE());
        // The effect toggle's listener does nothing.
        s.effectToggle = B.Tgl("EffectToggle", g.transform, on => { });
        // Hero.s_hero is read when the button is pressed, not when it is built, because the lambda
        // defers the lookup.
        B.Btn("ResetButton", g.transform, () => Hero.s_hero.Reset());
        B.Btn("CloseButton", g.transform, s.SelfClose);
        return s;
    }

    static ItemShopPanel BuildItemShopPanel(Transform c)
    {
        GameObject g = Panel("ItemShopPanel", c);
        ItemShopPanel ip = g.AddComponent<ItemShopPanel>();
        ip.contentBG = B.Obj("ContentBG", g.transform).transform;
        B.Btn("CloseButton", g.transform, ip.SelfClose);

        GameObject p = B.Obj("ItemShopContent");
        ItemShopContent ic = p.AddComponent<ItemShopContent>();
        ic.itemImage = Img("ItemImage", p.transform);
        ic.itemName = B.Txt("ItemName", p.transform);
        ic.itemdisc = B.Txt("ItemDisc", p.transform);
        ic.valueText = B.Txt("ValueText", p.transform);
        ic.haveAmountText = B.Txt("HaveAmount", p.transform);
        ic.itemBuyButton = B.Btn("BuyButton", p.transform, ic.PressBuy);
        ip.itemShopContentPrefab = UnityPlayer.Prefab(p);
        return ip;
    }

    static ShopPanel BuildShopPanel(Transform c)
    {
        GameObject g = Panel("ShopPanel", c);
        ShopPanel sp = g.AddComponent<ShopPanel>();
        KakinManager km = B.Add<KakinManager>("KakinManager", g.transform);
        // Each amount yields a product named red_crystal_ plus the amount, so 5, 30 and 100 give
        // red_crystal_5, red_crystal_30 and red_crystal_100, with buttons Kakin0 to Kakin2 calling
        // PressKakin with their index.
        int[] amounts = { 5, 30, 100 };
        km.kakinItemList = new KakinItem[amounts.Length];
        for (int i = 0; i < amounts.Length; i++)
        {
            int n = i;
            km.kakinItemList[n] = new KakinItem { productName = "red_crystal_" + amounts[n], amount = amounts[n] };
            Button b = B.Btn("Kakin" + n, g.transform, () => km.PressKakin(n));
            B.Txt("Text", b.transform, amounts[n] + " red crystals");
        }
        B.Btn("CloseButton", g.transform, sp.SelfClose);
        return sp;
    }

    static SoubiShopPanel BuildSoubiShopPanel(Transform c)
    {
        GameObject g = Panel("SoubiShopPanel", c);
        Transform t = g.transform;
        SoubiShopPanel sp = g.AddComponent<SoubiShopPanel>();
        sp.parentObject = g;
        sp.titleText = B.Txt("Title", t, "Equipment shop");
        sp.panelMainButtonList = new[] { B.Btn("BuyTab", t, sp.PressBuyButton), B.Btn("KyokaTab", t, sp.PressKyokaButton) };
        sp.contentBG = B.Obj("ContentBG", B.Obj("BuyView", t).transform).transform;
        sp.contentBG2 = B.Obj("ContentBG2", B.Obj("KyokaView", t).transform).transform;
        B.Btn("CloseButton", t, sp.SelfClose);

        GameObject p = B.Obj("SoubiShopContent");
        SoubiShopContent s = p.AddComponent<SoubiShopContent>();
        Text[] st = SoubiRow(p.transform, out s.soubiImage, out s.soubiName, out s.zokuseiImage);
        s.hpText = st[0]; s.atkText = st[1]; s.defText = st[2]; s.spText = st[3]; s.luckText = st[4];
        s.valueText = B.Txt("ValueText", p.transform);
        s.buyButton = B.Btn("BuyButton", p.transform, s.BuySoubi);
        sp.soubiShopContentPrefab = UnityPlayer.Prefab(p);

        GameObject q = B.Obj("SoubiKyokaContent");
        SoubiKyokaContent k = q.AddComponent<SoubiKyokaContent>();
        st = SoubiRow(q.transform, out k.soubiImage, out k.soubiName, out k.zokuseiImage);
        k.hpText = st[0]; k.atkText = st[1]; k.defText = st[2]; k.spText = st[3]; k.luckText = st[4];
        k.plusAmount = B.Txt("PlusAmount", q.transform);
        k.valueText = B.Txt("ValueText", q.transform);
        k.buyButton = B.Btn("KyokaButton", q.transform, k.KyokaSoubi);
        sp.soubiKyokaContentPrefab = UnityPlayer.Prefab(q);
        return sp;
    }

    static RareShopPanel BuildRareShopPanel(Transform c)
    {
        GameObject g = Panel("RareShopPanel", c);
        RareShopPanel rp = g.AddComponent<RareShopPanel>();
        // The three arrays are parallel and must stay the same length: entry 3 builds Rare3
        // calling Buy3, labelled "30 points for 20 red", with amount 20.
        UnityAction[] buys = { rp.Buy0, rp.Buy1, rp.Buy2, rp.Buy3, rp.Buy4, rp.Buy5 };
        int[] cost = { 3, 5, 3, 20, 3, 7 };
        string[] what = { "100000 gold", "300000 gold", "3 points", "30 points", "30 blue metal", "100 blue metal" };
        rp.contentList = new RareContent[buys.Length];
        for (int i = 0; i < buys.Length; i++)
        {
            Button b = B.Btn("Rare" + i, g.transform, buys[i]);
            B.Txt("Text", b.transform, what[i] + " for " + cost[i] + " red");
            // The RareContent shares the button's object and holds that button and its cost.
            RareContent rc = b.gameObject.AddComponent<RareContent>();
            rc.button = b;
            rc.amount = cost[i];
            rp.contentList[i] = rc;
        }
        B.Btn("CloseButton", g.transform, rp.SelfClose);
        return rp;
    }

    static DougaPanel BuildDougaPanel(Transform c)
    {
        GameObject g = Panel("DougaPanel", c);
        DougaPanel dp = g.AddComponent<DougaPanel>();
        B.Txt("Text", g.transform, "Watch a video for 10 blue metal?");
        dp.yesButton = B.Btn("YesButton", g.transform, dp.DougaStart);
        dp.noButton = B.Btn("NoButton", g.transform, dp.SelfClose);
        return dp;
    }

    static KaidanPanel BuildKaidanPanel(Transform c)
    {
        GameObject g = Panel("KaidanPanel", c);
        KaidanPanel kp = g.AddComponent<KaidanPanel>();
        kp.contentBG = B.Obj("ContentBG", g.transform).transform;
        // Eight entries, Map1 to Map8, under ContentBG at sibling indices 0 to 7, so "ContentBG/0"
        // picks Map1; each map object is its own button.
        kp.contentList = new KaidanContent[8];
        for (int i = 0; i < 8; i++)
        {
            GameObject m = B.Obj("Map" + (i + 1), kp.contentBG);
            KaidanContent kc = m.AddComponent<KaidanContent>();
            SelfBtn(m, kc.PressButton);
            B.Txt("Text", m.transform, "Map " + (i + 1));
            // Only the NEW label's GameObject is stored.
            kc.newImageObject = B.Txt("NewImage", m.transform, "NEW").gameObject;
            kp.contentList[i] = kc;
        }
        B.Btn("CloseButton", g.transform, kp.SelfClose);
        return kp;
    }

    static ReviewPanel BuildReviewPanel(Transform c)
    {
        GameObject g = Panel("ReviewPanel", c);
        ReviewPanel rp = g.AddComponent<ReviewPanel>();
        B.Txt("Text", g.transform, "Please review the game!");
        rp.reviewButton1 = B.Btn("ReviewButton1", g.transform, rp.PressReviewButton).gameObject;
        rp.reviewButton2 = B.Btn("ReviewButton2", g.transform, rp.PressReviewButton).gameObject;
        rp.closeButton = B.Btn("CloseButton", g.transform, rp.PressCloseButton).gameObject;
        return rp;
    }

    static FriendPanel BuildFriendPanel(Transform c)
    {
        GameObject g = Panel("FriendPanel", c);
        FriendPanel fp = g.AddComponent<FriendPanel>();
        fp.contentBG = B.Obj("ContentBG", g.transform).transform;
        string[] names = { "Mina", "Garo", "Lulu" };
        string[] rare = { "R", "SR", "SSR" };
        int[] value = { 5, 10, 20 };
        fp.contentList = new FriendContent[3];
        for (int i = 0; i < 3; i++)
        {
            // Friend0 to Friend2 are ContentBG's three children, at indices that match their
            // numbers.
            Transform t = B.Obj("Friend" + i, fp.contentBG).transform;
            FriendContent fc = t.gameObject.AddComponent<FriendContent>();
            fc.newImage = B.Txt("NewImage", t, "NEW").gameObject;
            fc.characterImage = Img("CharacterImage", t);
            fc.plusAmountText = B.Txt("PlusAmountText", t);
            fc.rareText = B.Txt("RareText", t, rare[i]);
            // The rarity text gets a looping 1 s clip with no event.
            B.Anim(fc.rareText.gameObject, 1f, null, true);
            fc.kyokaButton = B.Btn("KyokaButton", t, fc.PressKyokaButton);
            fc.valueText = B.Txt("ValueText", t);
            // Every friend gets value rate 10, while value is 5, 10 and 20 by index.
            fc.valueRate = 10;
            // The in-party background and the before-get panel start inactive, as panels.
            fc.usingBG = Panel("UsingBG", t);
            fc.usingText = B.Txt("UsingText", fc.usingBG.transform, "In party").gameObject;
            fc.bar = B.Obj("Bar", t).transform;
            fc.charaNameText = B.Txt("CharaNameText", t, names[i]);
            // Image names run 001, 002 and 003.
            fc.imageName = "00" + (i + 1);
            fc.value = value[i];
            // f is 1, 1.5 and 2 for the three friends; base values are truncated to int and rates
            // are not. For Friend1, f 1.5 gives hp 75, atk 7, def 3, sp 4, luck 4 and rates 7.5,
            // 1.5, 1.5, 0.75, 0.75.
            float f = 1f + 0.5f * i;
            fc.friendStatus = new FriendStatus
            {
                kiso_hp = (int)(50 * f), kiso_atk = (int)(5 * f), kiso_def = (int)(2 * f), kiso_sp = (int)(3 * f), kiso_luck = (int)(3 * f),
                rate_hp = 5 * f, rate_atk = 1 * f, rate_def = 1 * f, rate_sp = 0.5f * f, rate_luck = 0.5f * f,
            };
            fc.callButton = B.Btn("CallButton", t, fc.PressSammonButton);
            fc.beforeGetPanel = Panel("BeforeGetPanel", t);
            B.Txt("Text", fc.beforeGetPanel.transform, "Not in the party yet");
            fp.contentList[i] = fc;
        }
        B.Btn("CloseButton", g.transform, fp.SelfClose);
        return fp;
    }

    static FriendTextBox BuildFriendTextBox(Transform c)
    {
        GameObject g = Panel("FriendTextBox", c);
        FriendTextBox fb = g.AddComponent<FriendTextBox>();
        // As with TextBox, the whole box is a button, with the yes and no buttons as its children.
        SelfBtn(g, fb.PressBoxButton);
        fb.talkText = B.Txt("TalkText", g.transform);
        fb.msgText = B.Txt("MsgText", g.transform);
        fb.kakkoText = B.Txt("KakkoText", g.transform, "「」").gameObject;
        fb.yesButton = B.Btn("YesButton", g.transform, fb.PressYesButton);
        fb.noButton = B.Btn("NoButton", g.transform, fb.PressNoButton);
        fb.valueText = B.Txt("ValueText", g.transform);
        return fb;
    }

    static TenseiPanel BuildTenseiPanel(Transform c)
    {
        GameObject g = Panel("TenseiPanel", c);
        TenseiPanel tp = g.AddComponent<TenseiPanel>();
        // The explanation panel is nested and inactive inside TenseiPanel and has its own
        // CloseButton; the path TenseiPanel/SetumeiPanel/CloseButton tells it apart from
        // TenseiPanel/CloseButton.
        GameObject setumei = Panel("SetumeiPanel", g.transform);
        B.Txt("Text", setumei.transform, "Rebirth: back to level 1 with extra starting points.");
        B.Btn("CloseButton", setumei.transform, tp.CloseSetumei);
        tp.setumeiPanel = setumei;
        tp.yesButton = B.Btn("YesButton", g.transform, tp.PressYesButton);
        B.Btn("SetumeiButton", g.transform, tp.OpenSetumei);
        tp.plusText = B.Txt("PlusText", g.transform);
        B.Btn("CloseButton", g.transform, tp.SelfClose);
        return tp;
    }

    static HeroDeathPanel BuildHeroDeathPanel(Transform c)
    {
        GameObject g = Panel("HeroDeathPanel", c);
        HeroDeathPanel hp = g.AddComponent<HeroDeathPanel>();
        // All three buttons are children of ButtonParent, which is kept as buttonParent; only
        // ContinueButton is stored, as yesButton.
        Transform buttons = B.Obj("ButtonParent", g.transform).transform;
        hp.buttonParent = buttons.gameObject;
        hp.yesButton = B.Btn("ContinueButton", buttons, hp.Continue);
        B.Btn("HomeButton", buttons, hp.TranditionHome);
        B.Btn("KakinButton", buttons, hp.OpenKakinPanel);
        hp.haveCrystalText = B.Txt("HaveCrystalText", g.transform);
        return hp;
    }

    static void BuildMagicRay(Transform c)
    {
        MagicRay mr = B.Add<MagicRay>("MagicRay", c);
        // A layer mask with only bit 8 set, that is, layer 8 alone.
        mr.mask = 1 << 8;
        Button b = B.Btn("MagicButton", mr.transform, mr.PressMagicButton);
        mr.magicButtonObject = b.gameObject;
        // The magic button's own Image is stored on MagicRay.
        mr.buttonImage = b.GetComponent<Image>();
        mr.magicText = B.Txt("MagicText", b.transform, "MAGIC");
        mr.magicButtonEffect = B.Txt("MagicButtonEffect", mr.transform, "Tap an enemy").gameObject;
        // The hint text starts inactive, unlike the other non-panel objects built here.
        mr.magicButtonEffect.SetActive(false);

        // The burst shown on the enemy: a world object kept with the canvas.
        GameObject magic = Panel("MagicEffect", c);
        // The Magic child closes itself through a 0.5 s SelfClose clip; MagicRay keeps the
        // inactive MagicEffect wrapper.
        GameObject inner = B.Obj("Magic", magic.transform);
        inner.AddComponent<Magic>();
        B.Anim(inner, 0.5f, "SelfClose");
        mr.magicObject = magic;
    }

    // ---- world objects ----

    static void BuildHero(Header header)
    {
        GameObject g = B.Obj("Hero");
        g.tag = "Hero";
        Hero hero = g.AddComponent<Hero>();
        TouchPoint tp = g.AddComponent<TouchPoint>();
        // The next-point template is made at the root and passed through UnityPlayer.Prefab, as
        // the other templates are.
        GameObject next = B.Obj("NextPoint");
        next.AddComponent<SpriteRenderer>();
        tp.nextPointPrefab = UnityPlayer.Prefab(next);
        // The hero's own clip loops every 0.2 s, calling Changer; its image child gets a 0.3 s
        // clip with no event.
        B.Anim(g, 0.2f, "Changer", true);
        // The hero's circle is solid with radius 0.3, while the friend's below is a trigger.
        B.Circle(g, 0.3f, false);

        GameObject image = B.Obj("HeroImage", g.transform);
        image.AddComponent<SpriteRenderer>();
        B.Anim(image, 0.3f, null);

        Transform h = header.transform;
        hero.status = new HeroStatus();
        // Find with a plain name searches only the header's direct children, which is where
        // BuildHeader created these objects.
        hero.heroLevelText = h.Find("HeroLevel").GetComponent<Text>();
        hero.heroExpBar = h.Find("ExpBar");
        hero.heroHpBar = h.Find("HpBar");
        hero.heroHpText = h.Find("HeroHp").GetComponent<Text>();
        hero.heroAtkBar = h.Find("AtkBar");
    }

    static void BuildFriend()
    {
        GameObject g = B.Obj("Friend");
        g.tag = "Friend";
        Friend f = g.AddComponent<Friend>();
        // The friend gets the same looping 0.2 s Changer clip as the hero.
        B.Anim(g, 0.2f, "Changer", true);
        B.Circle(g, 0.3f, true);
        B.Obj("NPCImage", g.transform).AddComponent<SpriteRenderer>();
        f.hpBar = B.Obj("HpBar", g.transform).transform;
        f.atkBar = B.Obj("AtkBar", g.transform).transform;
        f.friendStatus = new FriendStatus();
    }

    /// <summary>
    /// Arguments in order: name, element number 0 to 3, value, cost, limit level, then hp, atk,
    /// def, speed and luck; the sprite loads from Soubi/ plus the name. Fire Sword thus has element
    /// 1, value 50, cost 3, limit level 1, hp 10, atk 8, def 0, speed 1, luck 1.
    /// </summary>
    static SoubiStatus Gear(string name, int zokusei, int value, int cost, int limit, int hp, int atk, int def, int speed, int luck)
    {
        return new SoubiStatus
        {
            soubiImage = B.Blank("Soubi/" + name), soubiName = name, zokuseiNum = zokusei,
            value = value, cost = cost, limitLevel = limit,
            defaultHp = hp, defaultAtk = atk, defaultDef = def, defaultSpeed = speed, defaultLuck = luck,
        };
    }

    static void BuildSoubi()
    {
        Soubi s = B.Obj("Soubi").AddComponent<Soubi>();
        // Both lists hold four entries with element numbers 0 to 3 in order and values 0, 50, 300
        // and 1000.
        s.bukiList = new[]
        {
            Gear("Wooden Sword", 0, 0, 3, 1, 5, 3, 0, 0, 0),
            Gear("Fire Sword", 1, 50, 3, 1, 10, 8, 0, 1, 1),
            Gear("Water Sword", 2, 300, 5, 1, 20, 20, 1, 2, 2),
            Gear("Wood Sword", 3, 1000, 10, 5, 40, 45, 2, 3, 4),
        };
        s.bouguList = new[]
        {
            Gear("Cloth", 0, 0, 3, 1, 10, 0, 2, 0, 0),
            Gear("Fire Mail", 1, 50, 3, 1, 20, 0, 5, 0, 1),
            Gear("Water Mail", 2, 300, 5, 1, 40, 1, 12, 1, 2),
            Gear("Wood Mail", 3, 1000, 10, 5, 80, 2, 25, 2, 3),
        };
    }

    static T ItemObj<T>(Transform parent, int number, string name, string disc, int value) where T : ItemScript
    {
        // Each item component sits on its own child object named after the item, with limit level
        // always 1 and the sprite loaded from Item/ plus the name.
        T item = B.Add<T>(name, parent);
        item.itemStatus = new ItemStatus
        {
            itemImage = B.Blank("Item/" + name), itemName = name, itemDisc = disc,
            itemNumber = number, limitLevel = 1, value = value,
        };
        return item;
    }

    static void BuildItems()
    {
        Item item = B.Obj("Item").AddComponent<Item>();
        Transform t = item.transform;
        // itemNumber 0 to 3 matches each item's position in itemList, and the child objects are
        // created in the same order.
        HeelItem heel = ItemObj<HeelItem>(t, 0, "HeelItem", "Heals 50 HP.", 20);
        heel.heelAmount = 50;
        HeelItem full = ItemObj<HeelItem>(t, 1, "FullHeelItem", "Heals all HP.", 100);
        full.heelAmount = -1;
        ItemExp exp = ItemObj<ItemExp>(t, 2, "ItemExp", "Gives 20 experience.", 50);
        exp.expAmount = 20;
        item.itemList = new ItemScript[]
        {
            heel, full, exp,
            ItemObj<MoveItem>(t, 3, "MoveItem", "Takes you back to the village.", 30),
        };
    }
}
