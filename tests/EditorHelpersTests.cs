/*
 * Each test builds its inputs, adds the component with Spawn, lets game time run through the
 * Player, and checks the result. The two string creator tests check that lists of sprites become
 * lists of "folder/spriteName" strings in a second asset. The particle test records positions with
 * keyboard keys. The internet test compares the reported connection state with an offline or
 * online Player.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Parts that run in the editor or that nothing in the game calls yet, run through the engine stand-in.
    public class EditorHelpersTests
    {
        /// <summary>
        /// Builds a 4x4 sprite. Only its name is read back, as the part after the folder in the
        /// string creator results.
        /// </summary>
        static Sprite Named(string name)
        {
            var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            sprite.name = name;
            return sprite;
        }

        // Adds a configured component the way a scene holds it: its fields are set before it wakes.
        static T Spawn<T>(System.Action<T> setup) where T : MonoBehaviour, new()
        {
            var go = new GameObject(typeof(T).Name);
            // Setup runs on the component while its GameObject is inactive; reactivating the
            // object afterwards is what lets it wake with those fields.
            go.SetActive(false);
            setup(go.AddComponent<T>());
            go.SetActive(true);
            // Returns the first T found on the object, which here is the one just added and
            // configured.
            return go.GetComponent<T>();
        }

        [Fact]
        public void StringCreatorFillsTheStringDataFromTheSprites()
        {
            // Each test owns its Player, and the using declaration disposes it when the test ends.
            using var s = new Player();
            var original = ScriptableObject.CreateInstance<_data>();
            original.ModifiableImages = new List<Sprite> { Named("dress0"), Named("dress1") };
            // Null sprites keep their slot and become empty strings, so indexes still line up.
            // Here { veil, null } gives { "Add/veil", "" } and { null, brush } gives { "",
            // "Main/brush" }.
            original.AdditionalImages = new List<Sprite> { Named("veil"), null };
            original.MainButtonImages = new List<Sprite> { null, Named("brush") };
            original.SecondaryButtonImages = new List<Sprite> { Named("icon0") };
            // The non-sprite fields CategoryNo, Decals and Defaults are expected to arrive in data
            // unchanged.
            original.CategoryNo = 2;
            original.Decals = new List<int> { 0, 2 };
            original.Defaults = new List<int> { 1 };
            var data = ScriptableObject.CreateInstance<_data_new_string>();
            Spawn<StringCreator>(c =>
            {
                c.ModifFolder = "Modif";
                c.AddFolder = "Add";
                c.MainButtonFolder = "Main";
                c.SecButtonFolder = "Sec";
                c.OriginalData = original;
                c.data = data;
            });
            // The filled asset is checked only after 0.1 s of game time has run past the
            // component's wake-up.
            s.Run("wait 0.1");
            Assert.Equal(new[] { "Modif/dress0", "Modif/dress1" }, data.ModifiableImages);
            Assert.Equal(new[] { "Add/veil", "" }, data.AdditionalImages);
            Assert.Equal(new[] { "", "Main/brush" }, data.MainButtonImages);
            Assert.Equal(new[] { "Sec/icon0" }, data.SecondaryButtonImages);
            Assert.Equal(2, data.CategoryNo);
            Assert.Equal(new[] { 0, 2 }, data.Decals);
            Assert.Equal(new[] { 1 }, data.Defaults);
        }

        [Fact]
        public void StringCreatorRingFillsEachListWithItsFolder()
        {
            using var s = new Player();
            var original = ScriptableObject.CreateInstance<_data_ring>();
            original.FrontSprites = new List<Sprite> { Named("front") };
            original.BackSprites = new List<Sprite> { Named("back") };
            original.BigStones = new List<Sprite> { Named("big") };
            original.SmallStones = new List<Sprite> { Named("small") };
            original.SecondaryButtons = new List<Sprite> { Named("button") };
            var data = ScriptableObject.CreateInstance<_data_ring_string>();
            // This entry is absent from the result, so SecondaryButtons is expected to be replaced
            // rather than appended to.
            data.SecondaryButtons = new List<string> { "Kept/first" };
            Spawn<StringcreatorRing>(c =>
            {
                c.OriginalData = original;
                c.Newdata = data;
                // One folder, "Shapes", serves both FrontSprites and BackSprites.
                c.FoldernameForma = "Shapes";
                c.FoldernamePietreMici = "Small";
                c.FoldernamePietreMari = "Big";
                c.SecButtonsFolder = "Buttons";
            });
            s.Run("wait 0.1");
            Assert.Equal(new[] { "Shapes/front" }, data.FrontSprites);
            Assert.Equal(new[] { "Shapes/back" }, data.BackSprites);
            Assert.Equal(new[] { "Big/big" }, data.BigStones);
            Assert.Equal(new[] { "Small/small" }, data.SmallStones);
            Assert.Equal(new[] { "Buttons/button" }, data.SecondaryButtons);
        }

        [Fact]
        public void ParticlePositionsAreRecordedWithTheKeyboard()
        {
            using var s = new Player();
            var particles = Spawn<ParticleManager>(p =>
            {
                p.gameObject.AddComponent<ParticleSystem>();
                p.LoadPositions = true;
                p.AdditionalPositions = new List<ParticleManager.SpecificPosition> { new ParticleManager.SpecificPosition() };
            });
            // The one entry set before waking is gone once the component has woken.
            Assert.Empty(particles.AdditionalPositions);
            // Space records nothing while no entry has been opened.
            s.Run("key Space");
            Assert.Empty(particles.AdditionalPositions);

            // KeypadEnter opens an entry. Each later Space appends the local x and y together with
            // the local scale's 0.5 as the third value. Here that gives (1,2,0.5) and then
            // (3,4,0.5), since the scale is not changed between the presses.
            s.Run("key KeypadEnter");
            particles.transform.localPosition = new Vector3(1, 2, 0);
            particles.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            s.Run("key Space");
            particles.transform.localPosition = new Vector3(3, 4, 0);
            s.Run("key Space");
            Assert.Equal(new[] { new Vector3(1, 2, 0.5f), new Vector3(3, 4, 0.5f) }, particles.AdditionalPositions[0].PositionScale);

            // Backspace drops the last recorded point, (3,4,0.5).
            s.Run("key Backspace");
            Assert.Equal(new[] { new Vector3(1, 2, 0.5f) }, particles.AdditionalPositions[0].PositionScale);
            // A second KeypadEnter opens a new entry. A Backspace after it leaves two entries, and
            // the first entry's remaining point is untouched.
            s.Run("key KeypadEnter");
            s.Run("key Backspace");
            Assert.Equal(2, particles.AdditionalPositions.Count);
            Assert.Single(particles.AdditionalPositions[0].PositionScale);
        }

        /// <summary>
        /// An offline Player must report false and an online one true.
        /// </summary>
        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void InternetCheckReportsTheConnection(bool offline, bool expected)
        {
            using var s = new Player(offline);
            // If the callback never fires, reported stays null and both cases fail.
            bool? reported = null;
            var check = Spawn<InternetConnection>(c => { });
            // The coroutine reports through the callback, and the value is read after 0.1 s of
            // game time.
            check.StartCoroutine(check.checkInternetConnection(online => reported = online));
            s.Run("wait 0.1");
            Assert.Equal(expected, reported);
        }
    }
}
