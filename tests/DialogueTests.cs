/*
 * Drives each dialogue, cutscene and note component through a simulated engine by tapping keys,
 * waiting game time and stepping frames. The assertions then check which UI objects are active,
 * what text they show, and whether the hero's movement and shooting are held or restored. Helpers
 * build lines, labels, audio sources and trigger zones, and each test wires the component's fields
 * before its first step. The hero starts away from a zone, and Touch moves it in so that
 * trigger-started dialogues begin on that step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DialogueTests : Host
{
    /// <summary>
    /// Builds one dialogue line; hero marks a line the test expects on NXPSD rather than MEF, and
    /// time is the line's duration in seconds.
    /// </summary>
    static NodeT N(string t, bool hero = false, float time = 0) => new NodeT { Text = t, MainHero = hero, time = time };
    /// <summary>
    /// Returns a label object that starts active by default; pass false for panels that should
    /// appear only once the dialogue runs.
    /// </summary>
    static GameObject L(bool on = true) { GameObject g = Label().gameObject; g.SetActive(on); return g; }
    static string T(GameObject g) => g.GetComponent<Text>().text;
    static AudioSource A() => New<AudioSource>();
    /// <summary>
    /// Builds the component on an object named zone and gives it a Box of size 2, which the hero's
    /// move to the origin reaches in Touch.
    /// </summary>
    static T Zone<T>() where T : Component { var t = New<T>("zone"); Box(t.gameObject, 2); return t; }
    /// <summary>
    /// Puts the hero at the origin and steps once so the zone's contact is handled before the next
    /// assertion.
    /// </summary>
    static void Touch(CH_movement h) { h.transform.position = Vector3.zero; Engine.Step(); }
    /// <summary>
    /// Passes only for a non-empty proper prefix of full, so the text is still being typed.
    /// </summary>
    static void Typing(string full, string t) => Assert.True(t != "" && t != full && full.StartsWith(t));
    /// <summary>
    /// True only when both movement and shooting are on, the state a closed dialogue must hand
    /// back.
    /// </summary>
    static bool Controls(CH_movement h) => h.enabled && h.GetComponent<Ch_Shooting>().enabled;

    [Fact]
    public void CutsceneTypesColouredTextShowsPicturesThenLoadsOnKey()
    {
        // The target scene must be registered before the cutscene can load it by nextscene.
        Engine.AddScene("next", () => { });
        var c = New<cutscenewithpics>();
        var pic = new Sprite();
        c.fieldoftext = L(); c.image = New<Image>().gameObject; c.bute = Obj(); c.loadpan = Off(); c.annotation = Off();
        c.bar = New<Slider>(); c.audioSource = A(); c.nextscene = "next";
        // In the first entry the text between ~ and / is expected to come out wrapped in purple
        // colour tags; the second entry is the only one that carries a picture.
        c.picscenes = new[] { new cutscenewithpics.Picscene { text = "a~b/c" }, new cutscenewithpics.Picscene { imagepic = pic, text = "d" } };
        // While the first line is still typing, the continue button stays hidden.
        Engine.Step();
        Assert.False(c.bute.activeSelf);
        Engine.Wait(0.3f);
        Assert.Equal("a<color=purple>b</color>c", T(c.fieldoftext));
        Assert.True(c.bute.activeSelf);
        // E moves to the second entry, which shows the image object with that entry's sprite.
        Engine.Tap(KeyCode.E);
        Assert.True(c.image.activeSelf);
        Assert.Same(pic, c.image.GetComponent<Image>().sprite);
        Assert.Equal("d", T(c.fieldoftext));
        // After the last entry, four frames later the loading panel and annotation show and the
        // bar reads 0.9.
        Engine.Tap(KeyCode.E);
        Engine.Step(4);
        Assert.True(c.loadpan.activeSelf && c.annotation.activeSelf);
        Assert.Equal(0.9f, c.bar.value);
        // One more E loads nextscene and leaves time running at normal speed.
        Engine.Tap(KeyCode.E);
        Assert.Equal("next", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void DialogHoldsHeroCompletesAdvancesAndCloses()
    {
        CH_movement h = Hero();
        DIALOG d = null;
        // Builds a fresh dialog each time it is called, so the same hero can be held and freed
        // twice.
        void Open()
        {
            d = New<DIALOG>(); d.player = h.gameObject; d.canvas = Obj(); d.MEF = L(); d.NXPSD = L(); d.audioSource = A();
            d.Node = new[] { N("hi"), N("yo", true) };
            Engine.Step();
            // From the first frame the hero can neither move nor shoot, and the canvas is hidden
            // for the dialog.
            Assert.False(h.enabled || h.GetComponent<Ch_Shooting>().enabled || d.canvas.activeSelf);
        }
        // Closing deactivates the dialog, hands control back and shows the canvas again.
        void Closed() => Assert.True(!d.gameObject.activeSelf && Controls(h) && d.canvas.activeSelf);
        Open();
        // One frame in, only the first letter has been typed.
        Assert.Equal("h", T(d.MEF));
        // The first E completes the line instead of advancing.
        Engine.Tap(KeyCode.E);
        Assert.Equal("hi", T(d.MEF));
        // The second E moves to the hero's line on NXPSD, which starts typing from its first
        // letter.
        Engine.Tap(KeyCode.E);
        Assert.Equal("y", T(d.NXPSD));
        // One E completes the last line and the next closes the dialog.
        Engine.Tap(KeyCode.E);
        Engine.Tap(KeyCode.E);
        Closed();
        Open();
        // Escape closes the dialog at once from its first line.
        Engine.Tap(KeyCode.Escape);
        Closed();
    }

    [Fact]
    public void SmallDialogueStartsOnTouchAndHidesOnLastE()
    {
        // The hero starts outside the zone so the dialogue cannot begin before Touch.
        CH_movement h = Hero(5);
        var d = Zone<smalldialogue>();
        d.MEF = L(false); d.NXPSD = L(false); d.ebut = Off(); d.audioSource = A();
        d.Node = new[] { N("ab"), N("cd", true) };
        // Five frames without contact leave all three panels hidden.
        Engine.Step(5);
        Assert.False(d.MEF.activeSelf || d.NXPSD.activeSelf || d.ebut.activeSelf);
        Touch(h);
        Assert.True(d.MEF.activeSelf);
        Assert.Equal("a", T(d.MEF));
        // Three frames finish the two-letter line and reveal the E prompt.
        Engine.Step(3);
        Assert.True(d.ebut.activeSelf && T(d.MEF) == "ab");
        Engine.Tap(KeyCode.E);
        Assert.True(d.NXPSD.activeSelf && !d.MEF.activeSelf && T(d.NXPSD) == "c");
        // After the last E, three more frames hide both speakers and the prompt.
        Engine.Tap(KeyCode.E);
        Engine.Step(3);
        Assert.False(d.MEF.activeSelf || d.NXPSD.activeSelf || d.ebut.activeSelf);
    }

    [Fact]
    public void MatsubaDialogueHoldsHeroThroughCorUntilLastLine()
    {
        CH_movement h = Hero();
        // The hero carries a cor component in this setup, alongside the DIALOG-style hold.
        h.gameObject.AddComponent<cor>();
        var d = New<matsubadiologue>();
        d.player = h.gameObject; d.MEF = L(); d.NXPSD = L(); d.ebut = Obj(); d.audioSource = A();
        d.Node = new[] { N("abcd"), N("ef", true) };
        Engine.Step();
        Assert.False(h.enabled || h.GetComponent<Ch_Shooting>().enabled);
        Typing("abcd", T(d.MEF));
        // The first E completes the partly typed line and shows the E prompt.
        Engine.Tap(KeyCode.E);
        Assert.True(d.ebut.activeSelf && T(d.MEF) == "abcd");
        Engine.Tap(KeyCode.E);
        Assert.True(d.NXPSD.activeSelf && !d.MEF.activeSelf && T(d.NXPSD) == "e");
        // Three frames finish the hero's line, so the E that follows ends the dialogue instead of
        // completing it.
        Engine.Step(3);
        Engine.Tap(KeyCode.E);
        // Ending hides every panel, disables the component and returns control to the hero.
        Assert.False(d.MEF.activeSelf || d.NXPSD.activeSelf || d.ebut.activeSelf || d.enabled);
        Assert.True(Controls(h));
    }

    [Fact]
    public void MonologueTypesLinesInTimeThenGoes()
    {
        CH_movement h = Hero(5);
        var m = Zone<monologue>();
        m.NXPSD = L(false); m.audioSource = A();
        // Each line stays for its own time: 0.5 s for abc, then 0.3 s for c.
        m.Node = new[] { N("abc", time: 0.5f), N("c", time: 0.3f) };
        Touch(h);
        Assert.True(m.NXPSD.activeSelf);
        Typing("abc", T(m.NXPSD));
        // By 0.4 s the first line is fully typed but still showing.
        Engine.Wait(0.4f);
        Assert.Equal("abc", T(m.NXPSD));
        // At 0.5 s the second line replaces it.
        Engine.Wait(0.1f);
        Assert.Equal("c", T(m.NXPSD));
        // Once the second line's 0.3 s is up, the panel hides and the component is destroyed, so
        // Unity's bool conversion gives false.
        Engine.Wait(0.3f);
        Assert.False(m.NXPSD.activeSelf);
        Assert.False(m);
    }

    [Fact]
    public void RadioRingsThenAlternatesLinesAndCloses()
    {
        CH_movement h = Hero(5);
        var r = Zone<radio>();
        r.phone = Off(); r.NXPSD = L(false); r.MEF = L(false); r.mefanim = New<Animator>(); r.audioSource = A();
        // The hero speaks first; each line lasts one second.
        r.Node = new[] { N("hi", true, 1), N("yo", false, 1) };
        Touch(h);
        // The phone stays up for about five seconds after contact, with no lines yet.
        Engine.Wait(4.9f);
        Assert.True(r.phone.activeSelf && !r.MEF.activeSelf);
        // After the phone, MEF shows ... while the hero's first line plays on NXPSD.
        Engine.Wait(0.2f);
        Assert.True(!r.phone.activeSelf && r.MEF.activeSelf && r.NXPSD.activeSelf);
        Assert.True(T(r.MEF) == "..." && T(r.NXPSD) == "hi");
        // One second later NXPSD hides and MEF shows the other speaker's line.
        Engine.Wait(1);
        Assert.True(!r.NXPSD.activeSelf && T(r.MEF) == "yo");
        // After the last line's second, areaend is played on mefanim while MEF is still up.
        Engine.Wait(1);
        Assert.Equal("areaend", r.mefanim.lastPlayed);
        Assert.True(r.MEF.activeSelf);
        // A further second hides both panels, but the object lives one more second before it is
        // destroyed.
        Engine.Wait(1);
        Assert.False(r.MEF.activeSelf || r.NXPSD.activeSelf);
        Assert.True(r);
        Engine.Wait(1);
        Assert.False(r);
    }

    [Fact]
    public void SurrealMonologueSpawnsTypedBubblesOnce()
    {
        CH_movement h = Hero(5);
        var s = Zone<surrealmonologue>();
        GameObject b = Obj("bubble", tag: "bubble");
        b.AddComponent<RectTransform>(); b.AddComponent<Animator>(); b.AddComponent<Text>();
        // Bubbles are copies of this tagged prefab, so counting the tag counts the bubbles on
        // screen.
        s.surrealRef = Engine.Prefab(b);
        s.canvasforparent = Off(); s.NXPSD = Obj(); s.audioSource = A();
        s.Node = new[]
        {
            new Imageparameters { message = "ab", width = 10, height = 20, font = 12, time = 1 },
            new Imageparameters { message = "c", time = 2 }
        };
        // Counting by tag follows bubbles being made and destroyed over time.
        int Count() => Tagged("bubble").Length;
        // Contact shows the parent canvas and creates the first bubble under it, sized and fonted
        // from the first entry.
        Touch(h);
        Assert.True(s.canvasforparent.activeSelf);
        GameObject g = GameObject.FindGameObjectWithTag("bubble");
        Assert.Same(s.canvasforparent.transform, g.transform.parent);
        Assert.Equal(new Vector2(10, 20), g.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(12, g.GetComponent<Text>().fontSize);
        // One frame is enough to type the whole first message.
        Engine.Step();
        Assert.Equal("ab", g.GetComponent<Text>().text);
        // The second bubble appears only after the first entry's time of 1 s has passed.
        Engine.Wait(0.9f);
        Assert.Equal(1, Count());
        Engine.Wait(0.2f);
        Assert.Equal(2, Count());
        // About 5.1 s in, one bubble is left; by 7.1 s both are gone.
        Engine.Wait(4);
        Assert.Equal(1, Count());
        Engine.Wait(2);
        Assert.Equal(0, Count());
        // Leaving and touching the zone again spawns nothing, so the sequence runs once.
        h.transform.position = Vector3.right * 5;
        Engine.Step();
        Touch(h);
        Engine.Wait(1);
        Assert.Equal(0, Count());
    }

    [Fact]
    public void NoteOpensTurnsPagesAndCloses()
    {
        CH_movement h = Hero(5);
        var z = Zone<Zapiska>();
        var lv = New<levels>("pause");
        lv.player = z.player = h.gameObject;
        // The pause menu's levels component is wired in so the note can turn it off while open.
        z.pausemenu = lv.gameObject; z.text2 = L(); z.zapiska = L(false); z.zapiska.AddComponent<RectTransform>();
        z.q = New<Image>(); z.e = New<Image>(); z.animator = New<Animator>(); z.audioSource = A();
        z.Node = new[] { N("p0"), N("p1"), N("p2") };
        Touch(h);
        // E then F opens the note on its first page, with the previous-page arrow q off.
        Engine.Tap(KeyCode.E);
        Engine.Tap(KeyCode.F);
        Assert.True(z.zapiska.activeSelf && T(z.zapiska) == "p0" && z.e.enabled);
        // While open, movement, shooting and the pause menu are all disabled.
        Assert.False(h.enabled || h.GetComponent<Ch_Shooting>().enabled || lv.enabled || z.q.enabled);
        Engine.Tap(KeyCode.E);
        Assert.True(T(z.zapiska) == "p1" && z.q.enabled && z.e.enabled);
        // On the last page the next-page arrow e goes off.
        Engine.Tap(KeyCode.E);
        Assert.True(T(z.zapiska) == "p2" && !z.e.enabled);
        // Q turns back one page.
        Engine.Tap(KeyCode.Q);
        Assert.Equal("p1", T(z.zapiska));
        // F returns control at once, but the note stays visible while it closes.
        Engine.Tap(KeyCode.F);
        Assert.True(Controls(h) && z.zapiska.activeSelf);
        // Within 0.5 s the note hides and the pause menu is enabled again.
        Engine.Wait(0.5f);
        Assert.True(!z.zapiska.activeSelf && lv.enabled);
    }

    [Fact]
    public void DialogeButtonsFollowVariantsAndFlags()
    {
        Engine.AddScene("end", () => { });
        var d = New<Dialoge>();
        d.maintext = Label(); d.but1text = Label(); d.but2text = Label(); d.but3text = Label();
        d.but1 = New<Button>(); d.but2 = New<Button>(); d.but3 = New<Button>();
        d.scrollarea = Obj(); d.scrollarea.AddComponent<RectTransform>(); d.audioSource = A(); d.scn = "end";
        // Only nodes 0 and 12 are filled; a NodeNext left at 0 leads back to node 0.
        d.Node = new NodeText[13];
        d.Node[0] = new NodeText { QuestText = "q00", Variant = new[] {
            new ChildVariantText { VariantText = "p", NodeNext = 12, isPhoto = true },
            new ChildVariantText { VariantText = "k", NodeNext = 12, isKey = true } } };
        d.Node[12] = new NodeText { QuestText = "q12", Variant = new[] {
            new ChildVariantText { VariantText = "e", IsEnd = true },
            new ChildVariantText { VariantText = "x", isKey = true, isK = true },
            new ChildVariantText { VariantText = "y", NodeNext = 12, isP = true } } };
        bool On(Button b) => b.gameObject.activeSelf;
        // One frame types part of the question; two more finish it and fill the buttons.
        Engine.Step();
        Typing("q00", d.maintext.text);
        Engine.Step(2);
        Assert.Equal("q00", d.maintext.text);
        Assert.True(d.but1text.text == "p" && d.but2text.text == "k" && On(d.but2) && !On(d.but3));
        // Choosing k sets key and goes to node 12, where x shows only because key is set and y
        // stays hidden.
        d.but2.onClick.Invoke();
        Assert.True(d.key && On(d.but2) && !On(d.but3) && d.but2text.text == "x");
        // Choosing x clears key and, with no NodeNext, returns to node 0.
        d.but2.onClick.Invoke();
        Assert.False(d.key);
        // Choosing p sets photo, so at node 12 y shows and x does not.
        d.but1.onClick.Invoke();
        Assert.True(d.photo && !On(d.but2) && On(d.but3) && d.but3text.text == "y");
        // Choosing y clears photo; with neither flag, node 12 offers only e.
        d.but3.onClick.Invoke();
        Assert.True(!d.photo && !On(d.but2) && !On(d.but3) && d.but1text.text == "e");
        // e is an end choice, so the next frame loads scn.
        d.but1.onClick.Invoke();
        Engine.Step();
        Assert.Equal("end", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnswerButtonAppendsItsText()
    {
        var k = New<klac>();
        k.answer = Label(); k.txt = Label(); k.txt.text = "7"; k.audioSource = A();
        // Each click appends txt's text to answer, so two clicks of 7 give 77.
        k.On_Click_Button();
        k.On_Click_Button();
        Assert.Equal("77", k.answer.text);
    }
}
