// What Unity's asset folder would hold for the game, with blank art (empty meshes, textures and
// sprites): the prefabs, the materials the scenes share and the Resources assets. Made once
// (Host.Asset) and kept while the engine runs: the game's scripts keep some in static fields.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Builds, in one pass, the blank assets that the scene builders and game scripts use:
    /// materials, unit-cube models carrying the game's components, one character model per store
    /// character good, the fader canvas, the localized sprite and message sources and the Screw
    /// services object. Make hands Build to Host.Asset only while Screw is still null. Build
    /// assigns Screw near its end, so once a build has got that far, later Make calls do nothing.
    /// Scenes reuses Model, Animate and Mat to make its scene-only objects the same way.
    /// </summary>
    public static class Assets
    {
        // The languages of the localized images, messages and share texts (English is the default).
        public static readonly SystemLanguage[] Languages = { SystemLanguage.English, SystemLanguage.French, SystemLanguage.Japanese };
        // The category of each character, in the order of the store catalogue's goods: 0 COMMON,
        // 1 RARE, 2 UNIQUE, 3 UNICORN.
        const string Categories = "13000121111022100100020000200";

        /// <summary>
        /// Prefabs filled by Build; Scenes copies them into the scene scripts' prefab fields and
        /// into the battle pool.
        /// </summary>
        public static GameObject Screw, Fader, Brick, Mark, Item, Shadow, BrokenCube, GiftCoin;
        /// <summary>
        /// Trees follow the season order Spring, Winter, Lava, Sea (indices 0 to 3), the same order
        /// as BrickTextures. Characters keeps the store catalogue order.
        /// </summary>
        public static GameObject[] Trees, Clouds, Characters;
        public static Material BrickMaterial;
        public static Texture2D[] BrickTextures;
        public static LocalizeSource Localized;
        public static LocalizeMessageSource Messages;
        /// <summary>
        /// One mesh shared by every model. Only its two opposite corners are set, so its bounds are
        /// a unit cube centred on the origin, and no triangles are set.
        /// </summary>
        static readonly Mesh Cube = new Mesh { vertices = new[] { -0.5f * Vector3.one, 0.5f * Vector3.one } };

        internal static void Make()
        {
            // Made once per process: Host.Reset keeps assets.
            if (Screw == null)
            {
                Host.Asset(Build);
            }
        }

        /// <summary>
        /// Mark is made before Brick and Shadow before Item, because each is stored in the other's
        /// prefab field. Screw comes after Localized so its Localizer can be given it.
        /// </summary>
        static GameObject Build()
        {
            BrickMaterial = Mat("Brick");
            // One 1x1 texture per season, named like SpringBrick; Scenes pairs index i with season
            // i + 1.
            BrickTextures = Array.ConvertAll(new[] { "Spring", "Winter", "Lava", "Sea" }, s => new Texture2D(1, 1) { name = s + "Brick" });
            Mark = Model(null, "Mark", null, typeof(Mark));
            Mark.GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1);
            Brick = Model(null, "Brick", BrickMaterial, typeof(BoxCollider), typeof(Enemy));
            Brick.GetComponent<Enemy>().prefMark = Mark;
            Shadow = Model(null, "ItemShadow");
            Item = Model(null, "Item", null, typeof(BoxCollider), typeof(ParticleSystem), typeof(Item));
            Item.transform.localScale = 0.5f * Vector3.one;
            Item.GetComponent<Collider>().isTrigger = true;
            Item.GetComponent<ParticleSystem>().loop = false;
            Item.GetComponent<Item>().prefShadow = Shadow;
            BrokenCube = Model(null, "BrokenCube", null, typeof(BrokenCube));
            BrokenCube.transform.localScale = 0.15f * Vector3.one;
            GiftCoin = Model(null, "GiftCoin", null, typeof(GiftCoinCtrl));
            Trees = Array.ConvertAll(new[] { "SpringTree", "WinterTree", "LavaTree", "SeaTree" }, n => Model(null, n));
            Clouds = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                // The i + 1 after the "0" gives names Cloud_01 to Cloud_06, which Scenes registers
                // under Model/Cloud/.
                Clouds[i] = Model(null, "Cloud_0" + (i + 1));
            }
            List<GameObject> characters = new List<GameObject>();
            // Only goods whose ItemId starts with CHARACTER_ become characters. The number already
            // found picks the digit: the third one reads Categories[2], and subtracting '0' turns
            // that digit into the category value. The catalogue must hold no more such goods than
            // Categories has digits.
            foreach (Soomla.Store.VirtualGood good in new StoreAssets().GetGoods())
            {
                if (good.ItemId.StartsWith("CHARACTER_"))
                {
                    GameObject c = Model(null, good.Name, null, typeof(Character));
                    Animate(c, "Jump1", "Jump2", "Dance");
                    c.GetComponent<Character>().ID = good.ItemId;
                    c.GetComponent<Character>().category = (CharacterCategory)(Categories[characters.Count] - '0');
                    characters.Add(c);
                }
            }
            Characters = characters.ToArray();

            Fader = Scenes.Obj(null, "FaderCanvas", typeof(RectTransform), typeof(Canvas), typeof(FaderCanvasCtrl));
            Fader.tag = Tags.FaderCanvas;
            Scenes.Obj(Fader, "Fader", typeof(RectTransform), typeof(ScreenFadeCtrl));

            Localized = ScriptableObject.CreateInstance<LocalizeSource>();
            Localized.name = "LocalizeSource";
            // Two image terms, each with one sprite per language. The width is 200 + 20 times the
            // language's enum value, so a language whose value is 10 gets a 400x60 sprite, and
            // each language's sprite differs in size.
            Localized.terms = Array.ConvertAll(new[] { "PLAY_AGAIN", "TO_GO" }, t => new LocalizedTerm
            {
                name = t,
                items = Array.ConvertAll(Languages, l => new LocalizedItem { language = l, sprite = Sprite.Create(new Texture2D(200 + 20 * (int)l, 60), new Rect(0, 0, 200 + 20 * (int)l, 60), Vector2.zero) }),
            });
            foreach (LocalizedTerm t in Localized.terms)
            {
                // Names each sprite term_language, like PLAY_AGAIN_French; Commands.Screen prints
                // images by these sprite names.
                Array.ForEach(t.items, i => i.sprite.name = t.name + "_" + i.language);
            }
            Messages = ScriptableObject.CreateInstance<LocalizeMessageSource>();
            Messages.name = "LocalizedMessages";
            Messages.messages = new[]
            {
                new LocalizeMessageSource.LocalizedMessage { name = "NOTIFICATION_MESSAGE", messages = Texts(
                    "Your free gift is ready!", "Votre cadeau gratuit est prêt !", "無料ギフトの準備ができました！", (s, l) => new LocalizeMessageSource.Message { text = s, language = l }) },
            };

            Screw = Scenes.Obj(null, "Screw", typeof(KeepAlive), typeof(EventManager), typeof(Billing), typeof(AdsManager), typeof(GameCenter),
                typeof(Bootstrap), typeof(Localizer), typeof(ShareMessage), typeof(GameSound));
            Screw.GetComponent<Localizer>().source = Localized;
            ShareMessage share = Screw.GetComponent<ShareMessage>();
            share.appHashTag = "#HighScore";
            // The {SCORE}, {HASH} and {LINK} placeholders stay in the texts as written, and
            // Android and iOS get the same string.
            share.messages = Texts("I scored {SCORE} in {HASH}! {LINK}", "J'ai marqué {SCORE} points à {HASH} ! {LINK}", "{HASH}で{SCORE}点を取った！ {LINK}",
                (s, l) => new ShareMessage.Message { language = l, androidMessage = s, iOSMessage = s });
            return Screw;
        }

        // One item per language of Languages, from texts in that order.
        static T[] Texts<T>(string english, string french, string japanese, Func<string, SystemLanguage, T> make)
        {
            // Pairs texts with languages by position, so Languages must keep English, French and
            // Japanese at indices 0 to 2.
            return new[] { make(english, Languages[0]), make(french, Languages[1]), make(japanese, Languages[2]) };
        }

        internal static Material Mat(string name)
        {
            return new Material(Shader.Find("Screw/" + name)) { name = name };
        }

        // A blank 3D model (unit cube mesh, its own material unless given one) with the components.
        internal static GameObject Model(GameObject parent, string name, Material material = null, params Type[] types)
        {
            // Without a material, each model gets a fresh one from Mat(name), so only models given
            // one, like bricks with BrickMaterial, share it. The extra components are added after
            // the mesh parts, in the order given.
            GameObject go = Scenes.Obj(parent, name, typeof(MeshFilter), typeof(MeshRenderer));
            go.GetComponent<MeshFilter>().sharedMesh = Cube;
            go.GetComponent<Renderer>().sharedMaterial = material ?? Mat(name);
            Array.ForEach(types, t => go.AddComponent(t));
            return go;
        }

        // An Animation holding a half-second clip per name.
        internal static void Animate(GameObject go, params string[] clips)
        {
            Animation a = go.AddComponent<Animation>();
            foreach (string clip in clips)
            {
                a.AddClip(new AnimationClip { name = clip, length = 0.5f }, clip);
            }
        }
    }
}
